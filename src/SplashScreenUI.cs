/*
 * Makes its masking screen fully opaque at Start and fades it out over 0.2 seconds on Dismiss.
 */
using UnityEngine;

public class SplashScreenUI : MonoBehaviour
{
    public LoadingScreenUI MaskingUI;

    void OnEnable()
    {   

    }

    public void Start()
    {
        MaskingUI.Opacity = 1;
    }

    public void Dismiss()
    {
        MaskingUI.FadeOut(0.2f);
    }
}
