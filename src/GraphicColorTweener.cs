/*
 * Tweens the color of one serialized Graphic to a target color with HOTween, linearly and
 * unaffected by Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicColorTweener : MonoBehaviour
{
    [SerializeField]
    private Graphic _graphic;

    public void LerpTo(Color color, float duration)
    {
        // The false argument makes the color an absolute end value, not an offset.
        Holoville.HOTween.TweenParms parameters = new Holoville.HOTween.TweenParms().Prop("color", color, false).Ease(Holoville.HOTween.EaseType.Linear).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
        Holoville.HOTween.HOTween.To(_graphic, duration, parameters);
    }
}
