using UnityEngine;
using ZenriVik;

/// <summary>
/// Pickup points that are throughout the level to reach the player's score requirements.
/// </summary>
public class PickupScore : MonoBehaviour
{
    /// <summary>
    /// Score value to add when picked up by player.
    /// </summary>
    [SerializeField]
    private float _scoreValue;

    // The object has already been given to the player
    // This prevents the score from adding more than once during the animation
    private bool m_consumed = false;

    /// <summary>
    /// Method to add the score to the player's current score.
    /// Updates the numeric display on the player HUD.
    /// </summary>
    public void AddScore()
    {
        if (m_consumed)
        {
            return;
        }
        
        ZenriVik.LTGame.Instance.Score.AddDeliciousness(_scoreValue);
        
        m_consumed = true;
    }
}
