/*
 * Fades each non-null Graphic in the serialized list toward one alpha over a duration, ignoring
 * Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GraphicAlphaTweener : MonoBehaviour
{
    [SerializeField]
    private List<Graphic> _graphics;

    public void LerpTo(float alpha, float duration)
    {
        foreach (var graphic in _graphics)
        {
            if (graphic != null)
            {
                graphic.CrossFadeAlpha(alpha, duration, true);
            }
        }
    }
}
