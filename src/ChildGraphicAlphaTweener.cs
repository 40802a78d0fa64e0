/*
 * Fades every Graphic on RootGO, and on each object EnumerateChildren visits under it, toward one
 * alpha using CrossFadeAlpha with the timescale ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildGraphicAlphaTweener : MonoBehaviour
{
    public GameObject RootGO;

    public void LerpTo(float alpha, float duration)
    {
        Graphic[] graphics = RootGO.GetComponents<Graphic>();
        foreach (Graphic graphic in graphics)
        {
            if (graphic != null)
            {
                graphic.CrossFadeAlpha(alpha, duration, true);
            }
        }
        RootGO.EnumerateChildren((go) =>
        {
            Graphic[] childGraphics = go.GetComponents<Graphic>();
            foreach (Graphic graphic in childGraphics)
            {
                if (graphic != null)
                {
                    graphic.CrossFadeAlpha(alpha, duration, true);
                }
            }

            // An unchecked Toggle's graphic is snapped to alpha 0 at once, so the fade does not
            // show it.
            if (go.GetComponent<Toggle>() != null && !go.GetComponent<Toggle>().isOn)
            {
                go.GetComponent<Toggle>().graphic.CrossFadeAlpha(0f, 0, true);
            }
        }, true);
    }
}
