using UnityEngine;

/// <summary>
/// Drives the dolly zoom on this object by the speed of what the rig's play camera follows: none at MinSpeed, full
/// at MaxSpeed. The circuit mode turns it on for the race.
/// </summary>
[RequireComponent(typeof(DollyZoomCameraModifier))]
public class BagelSpeedDolly : MonoBehaviour
{
    public float MinSpeed = 5f;
    public float MaxSpeed = 30f;

    private DollyZoomCameraModifier m_dolly;
    private GameCamera m_rig;

    private void Awake()
    {
        m_dolly = GetComponent<DollyZoomCameraModifier>();
        m_rig = GetComponentInParent<GameCamera>();
    }

    private void Update()
    {
        if (m_rig == null || m_rig.PlayCamera == null || m_rig.PlayCamera.target == null)
        {
            return;
        }
        var body = m_rig.PlayCamera.target.GetComponent<Rigidbody>();
        if (body != null)
        {
            m_dolly.Contribution = Mathf.InverseLerp(MinSpeed, MaxSpeed, body.velocity.magnitude);
        }
    }
}
