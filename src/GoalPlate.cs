/*
 * When any collider enters this trigger, the plate wins a point-to-point game, or in other modes
 * tells the game logic that something was presented on it.
 */
using ZenriVik;
using UnityEngine;

public class GoalPlate : MonoBehaviour
{
    [SerializeField]
    private GameObject _victoryParticle;

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (LTGame.Instance.CurrentMode == LTGameMode.PointToPoint)
        {
            var playState = LTGame.Instance.GameLogic.PointToPointPlayState as PointToPointPlayState;
            playState.OnGameWon();
            // Deactivating the plate stops further trigger calls, so the win is reported once.
            gameObject.SetActive(false);
        }
        else
        {
            LTGame.Instance.GameLogic.SendSignal(new PresentedOnPlateSignal());
        }
    }
}
