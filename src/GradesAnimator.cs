/*
 * Collects every UITweener under this object once in Awake. On Play it activates the object and
 * starts each enabled tweener with the given delay.
 */
using UnityEngine;

public class GradesAnimator : MonoBehaviour
{
    private UITweener[] m_tweeners;
    [ExposedMethod("Play")]
    public string TestPlay = "Play";

    private void Awake()
    {
        m_tweeners = transform.GetComponentsInChildren<UITweener>();
    }

    public void Play(float delay)
    {
        gameObject.SetActive(true);

        foreach (var tweener in m_tweeners) {
            if (tweener.enabled) {
                tweener.PlayTween(delay);
            }
        }
    }
}
