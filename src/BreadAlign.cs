/*
 * Makes this object follow the bread's root rigidbody. Awake adds an AlignTransform for position
 * and rotation, and each frame sets its target, or null when the game, bread or rigidbody is
 * absent.
 */
using UnityEngine;

public class BreadAlign : MonoBehaviour
{

    private AlignTransform m_alignTransform;

    void Awake()
    {
        m_alignTransform = gameObject.AddComponent<AlignTransform>();
        m_alignTransform.Position.Enabled = true;
        m_alignTransform.Rotation.Enabled = true;
    }


	void Update ()
    {
        m_alignTransform.TargetTM = (ZenriVik.LTGame.Instance && ZenriVik.LTGame.Instance.Bread && ZenriVik.LTGame.Instance.Bread.rootRb) ?ZenriVik.LTGame.Instance.Bread.rootRb.transform : null;
	}
}
