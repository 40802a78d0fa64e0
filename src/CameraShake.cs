using UnityEngine;

/// <summary>
/// Shakes this object about where it rests, by up to shakeAmount each frame; at 0 it is still and back at rest.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeAmount;

    private Vector3 m_restPosition;
    private bool m_shaking;

    private void Update()
    {
        if (shakeAmount > 0f)
        {
            if (!m_shaking)
            {
                m_restPosition = transform.localPosition;
                m_shaking = true;
            }
            transform.localPosition = m_restPosition + Random.insideUnitSphere * shakeAmount;
        }
        else
        {
            StopShaking();
        }
    }

    private void OnDisable()
    {
        StopShaking();
    }

    private void StopShaking()
    {
        if (m_shaking)
        {
            transform.localPosition = m_restPosition;
            m_shaking = false;
        }
    }
}
