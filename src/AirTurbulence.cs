/*
 * Sits beside a BreadBody and blows on it: each fixed step the wind force that a WindVolume last set
 * pushes the body's rigidbody (zero once the bread has left the volume).
 */
using UnityEngine;

public class AirTurbulence : MonoBehaviour
{
    private Rigidbody m_body;

    public Vector3 WindForce { get; set; }

    void Awake()
    {
        m_body = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (m_body != null && WindForce != Vector3.zero)
        {
            m_body.AddForce(WindForce);
        }
    }
}
