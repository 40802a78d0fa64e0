/*
 * Drives a chainsaw pull cord. While the bread grips the handle, FloatRange turns the handle's
 * distance from the spring base into a 0..1 stretch. That stretch lengthens and stiffens the
 * spring joint, and pulling past IgnitionStretchPercent powers the chainsaw on.
 */
using ZenriVik;
using UnityEngine;

[System.Serializable]
public class FloatRange
{
	public float Start;
	public float End = 1.0f;

	public FloatRange() {}
	public FloatRange(float start, float end)
	{
		Start = start;
		End = end;
	}

	public float AsPercent(float value)
	{
		// Values outside the range clamp: with Start 0.5 and End 2.5, a distance of 2 gives 0.75
		// and a distance of 3 gives 1.
		return Mathf.Clamp01((value - Start) / (End - Start));
	}
}

public class ChainsawChokeHold : MonoBehaviour
{
	[SerializeField]
	private SpringJoint _spring;

	[SerializeField]
	private Transform _springBase;

	public FloatRange MinMaxGripDistance;

	public float GrabbedMinDistance = 0.5f;
	public float GrabbedMaxDistance = 2.0f;
	public float GrabbedSpring = 100;

	public float NormalMinDistance = 0.1f;
	public float NormalMaxDistance = 1.0f;
	public float NormalSpring = 50;

	public float IgnitionStretchPercent = 0.7f;
	
	private Rigidbody m_rb;
	private Chainsaw m_chainsaw;

	private void Awake()
	{
		m_rb = GetComponent<Rigidbody>();
		m_chainsaw = GetComponentInParent<Chainsaw>();
	}

	private void Update()
	{
		if(LTGame.Instance == null || LTGame.Instance.Bread == null)
		{
			return;
		}

		bool grabbing = LTGame.Instance.Bread.IsGrabbingOn(transform, false);
		float distanceDist = Vector3.Distance(transform.position, _springBase.position);
		float grippping = MinMaxGripDistance.AsPercent(distanceDist);
		
		// Without a grip the spring goes back to its Normal settings, whatever the distance.
		if(!grabbing)
			grippping = 0;

		// At stretch 0.5 the defaults give minDistance 0.3, maxDistance 1.5 and spring 75.
		_spring.minDistance = Mathf.Lerp(NormalMinDistance, GrabbedMinDistance, grippping);
		_spring.maxDistance = Mathf.Lerp(NormalMaxDistance, GrabbedMaxDistance, grippping);
		
		_spring.spring = Mathf.Lerp(NormalSpring, GrabbedSpring, grippping);

		if(m_chainsaw.PoweredOn)
			m_rb.useGravity = true;
		else
		{
			// Before power-on, gravity acts only while the handle is held or moving faster than
			// 0.1, so a released handle comes to rest.
			m_rb.useGravity = grabbing || m_rb.velocity.magnitude > 0.1f;

			// In the range example above, a grabbed stretch of 0.75 exceeds the default 0.7 and
			// starts the chainsaw.
			if(grabbing && grippping > IgnitionStretchPercent)
			{
				m_chainsaw.PowerOn();
			}
		}
	}
}
