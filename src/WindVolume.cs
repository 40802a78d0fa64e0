/*
 * A trigger volume that gives a wind force to any bread's AirTurbulence while the bread stays
 * inside, and sets that force to zero when it leaves. The wind points along WindDirection's
 * forward axis, swung about the up axis by an angle that eases toward a random target chosen again
 * every few seconds.
 */
using UnityEngine;

public class WindVolume : MonoBehaviour
{
    public Transform WindDirection;
    public float Strength;
    public float MaxFluctuationAngle;
    private float m_fluctuationAngle;
    private float m_desiredFluctuationAngle;
    public float FluctuationFrequency = 0.01f;
    public FloatRange RefreshIntervals = new FloatRange(3.0f, 5.0f);

    public Vector3 Direction
    {
        get
        {
            // Turns local forward by the fluctuation angle about Y, then maps it through
            // WindDirection's transform.
            return WindDirection.transform.TransformDirection(Quaternion.AngleAxis(m_fluctuationAngle, Vector3.up) * Vector3.forward);
        }
    }

    private void SelectNewFluctuationAngle()
    {
        // Random.Range(0, 2) gives 0 or 1, so the argument is -1 or 0 and Mathf.Sign yields -1 or
        // 1. The target then lies between 0 and MaxFluctuationAngle on that side.
        float sign = Mathf.Sign(Random.Range(0, 2) - 1.0f);
        m_desiredFluctuationAngle = Random.Range(0.0f, sign * MaxFluctuationAngle);
        // Reschedules itself by name, so after Start a new target is picked every 3 to 5 seconds
        // by default.
        Invoke("SelectNewFluctuationAngle", Random.Range(RefreshIntervals.Start, RefreshIntervals.End));
    }

    void Awake()
    {
        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().isTrigger = true;
        }

        if (GetComponent<Renderer>())
        {
            GetComponent<Renderer>().enabled = false;
        }
    }

    void Start()
    {
        SelectNewFluctuationAngle();
    }

    void Update()
    {
        // At 60 fps with a frequency of 0.01, each frame closes about 0.00017 of the remaining
        // gap, so the swing is very gradual.
        m_fluctuationAngle = Mathf.LerpAngle(m_fluctuationAngle, m_desiredFluctuationAngle, Time.deltaTime * FluctuationFrequency);
        Debug.DrawRay(transform.position, Direction, Color.cyan);
    }

    private static readonly Vector3 s_force = Vector3.zero;

    void OnTriggerStay(Collider other)
    {
        BreadBody body = BreadBody.Find(other);
        if (body != null)
        {
            AirTurbulence turbulence = body.GetComponent<AirTurbulence>();
            if (turbulence)
            {
                Vector3 force = Direction * Strength;
                turbulence.WindForce = force;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        BreadBody body = BreadBody.Find(other);
        if (body != null)
        {
            AirTurbulence turbulence = body.GetComponent<AirTurbulence>();
            if (turbulence)
            {
                turbulence.WindForce = s_force;
            }
        }
    }
}
