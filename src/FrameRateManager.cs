#region Namespaces

using System.Collections;
using UnityEngine;

#endregion

/// <summary>
/// Sets the application's target frame rate after a one second delay.
/// </summary>
public class FrameRateManager : MonoBehaviour
{
    #region Fields & Properties
    public int frameRate = 60;
    #endregion

    #region Methods
    private void Start()
    {
        StartCoroutine(changeFramerate());
    }

    private IEnumerator changeFramerate()
    {
        yield return new WaitForSeconds(1);
        Application.targetFrameRate = frameRate;
    }
    #endregion
}
