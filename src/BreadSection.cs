/*
 * Represents one physical section of a bread slice. Trigger and collision callbacks remember the
 * BreadTextureEffector and Hurter currently touching it. Each frame it raycasts down for ground
 * and, while an effector is present, accumulates burn strength over time. The burn is applied to
 * the dynamic texture each time the accumulated amount exceeds 1, picking the top or bottom face
 * from the effector's direction relative to the section's up. Burn-type effectors also fade a
 * sizzling sound in and emit smoke, and the sound fades out once no effector remains.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class BreadSection : MonoBehaviour
{
	public BreadTextureEffector textureEffector;

	public Hurter hurter;

	public BreadHealth breadHealth;

	public Collider collider;

	public new Rigidbody rigidbody;

	public DynamicBreadTexture dynamicBurnTexture;

	public DynamicBreadTexture.BreadSectionBasic section;

	public ParticleSystem smokeParticles;

	public float particleEmissionRate;

	public LayerMask everythingButBread;

	public bool faceDown;

	public bool grounded;

	public float groundCheckDistance;

	public Vector3 hitSurfaceNormal;

	private IAudioHandle _burningSfx;

	private float burnAmount;

	private BreadBody m_body;

	public BreadBody Body
	{
		get
		{
			return m_body;
		}
		set
		{
			m_body = value;
		}
	}

	public bool IsHurting
	{
		get
		{
			return hurter != null;
		}
	}

	public void Awake()
	{
		if (smokeParticles != null)
		{
			// Smoke stays hidden until the first burn step activates it.
			smokeParticles.gameObject.SetActive(false);
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if ((bool)other.GetComponent<BreadTextureEffector>())
		{
			textureEffector = other.GetComponent<BreadTextureEffector>();
		}
		if ((bool)other.GetComponent<Hurter>())
		{
			hurter = other.GetComponent<Hurter>();
		}
	}

	public void OnTriggerExit(Collider other)
	{
		BreadTextureEffector leftEffector = other.GetComponent<BreadTextureEffector>();
		// Only leaving the stored effector clears it, so exiting some other effector keeps the
		// current one.
		if (leftEffector != null && textureEffector == leftEffector)
		{
			textureEffector = null;
		}
		Hurter leftHurter = other.GetComponent<Hurter>();
		if (leftHurter != null && hurter == leftHurter)
		{
			hurter = null;
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		if ((bool)collision.collider.GetComponent<BreadTextureEffector>())
		{
			textureEffector = collision.collider.GetComponent<BreadTextureEffector>();
			// The first contact's normal is written onto the effector component itself, not onto
			// this section.
			if (textureEffector.useNormalDirection)
			{
				textureEffector.burnDir = collision.contacts[0].normal;
			}
		}
		if ((bool)collision.collider.GetComponent<Hurter>())
		{
			hurter = collision.collider.GetComponent<Hurter>();
		}
	}

	public void OnCollisionExit(Collision collision)
	{
		BreadTextureEffector leftEffector = collision.collider.GetComponent<BreadTextureEffector>();
		if (leftEffector != null && textureEffector == leftEffector)
		{
			textureEffector = null;
		}
		Hurter leftHurter = collision.collider.GetComponent<Hurter>();
		if (leftHurter != null && hurter == leftHurter)
		{
			hurter = null;
		}
	}

	protected virtual void EvaluateIsGrounded()
	{
		RaycastHit hitInfo;
		if (Physics.Raycast(base.transform.position, Engine.Constants.Vector3.Down, out hitInfo, groundCheckDistance, everythingButBread))
		{
			// faceDown is only ever set true in this class; a miss clears grounded alone.
			faceDown = true;
			grounded = true;
			hitSurfaceNormal = hitInfo.normal;
		}
		else
		{
			grounded = false;
		}
	}

	protected void Update()
	{
		EvaluateIsGrounded();
		if (textureEffector != null && dynamicBurnTexture != null)
		{
			// For example, burnStrength 2 at a 0.02 s frame adds 0.04 per frame, so the 26th frame
			// (1.04) triggers a burn step.
			burnAmount += textureEffector.burnStrength * Time.deltaTime;
			if (_burningSfx != null && _burningSfx.Active && textureEffector.type == DynamicBreadTexture.Type.Burn)
			{
				// Fades in at 3 per second, capped at 1.
				_burningSfx.Volume = Mathf.Min(1f, _burningSfx.Volume + Time.deltaTime * 3f);
			}
			if (burnAmount > 1f)
			{
				if (textureEffector.type == DynamicBreadTexture.Type.Burn)
				{
					if (_burningSfx == null || !_burningSfx.Active)
					{
						// A new sound starts at zero volume plus one frame's ramp, so it fades in
						// rather than popping.
						GameServices.Try(delegate(IAudioService x)
						{
							_burningSfx = x.Play3DSoundFollowingTransform("BreadBurning", base.transform);
							_burningSfx.Volume = 0f;
							_burningSfx.Volume += Time.deltaTime * 3f;
						});
					}
					if (smokeParticles != null)
					{
						smokeParticles.gameObject.SetActive(true);
						// Emits particles in proportion to the burn; 1.04 × 50 emits 52.
						smokeParticles.Emit(Mathf.FloorToInt(burnAmount * particleEmissionRate));
					}
				}
				if (textureEffector.bothSides)
				{
					dynamicBurnTexture.Burn(section, burnAmount, textureEffector);
				}
				else
				{
					// A positive dot, meaning the effector points along the section's up, selects
					// the top-face section; zero or negative selects the bottom.
					float burnAlongUp = Vector3.Dot(textureEffector.burnDirection, base.transform.up);
					DynamicBreadTexture.BreadSection sectionType;
					switch (section)
					{
					case DynamicBreadTexture.BreadSectionBasic.BL:
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TBL : DynamicBreadTexture.BreadSection.BBL);
						break;
					case DynamicBreadTexture.BreadSectionBasic.BR:
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TBR : DynamicBreadTexture.BreadSection.BBR);
						break;
					case DynamicBreadTexture.BreadSectionBasic.LL:
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TLL : DynamicBreadTexture.BreadSection.BLL);
						break;
					case DynamicBreadTexture.BreadSectionBasic.LR:
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TLR : DynamicBreadTexture.BreadSection.BLR);
						break;
					case DynamicBreadTexture.BreadSectionBasic.TL:
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TTL : DynamicBreadTexture.BreadSection.BTL);
						break;
					case DynamicBreadTexture.BreadSectionBasic.TR:
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TTR : DynamicBreadTexture.BreadSection.BTR);
						break;
					case DynamicBreadTexture.BreadSectionBasic.UL:
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TUL : DynamicBreadTexture.BreadSection.BUL);
						break;
					default:
						// Covers UR and any other value.
						sectionType = ((burnAlongUp > 0f) ? DynamicBreadTexture.BreadSection.TUR : DynamicBreadTexture.BreadSection.BUR);
						break;
					}
					dynamicBurnTexture.Burn(sectionType, burnAmount, textureEffector);
				}
				// Keeps only the fractional remainder; 1.04 leaves 0.04 to carry into later
				// frames.
				burnAmount -= Mathf.Floor(burnAmount);
			}
		}
		else if (_burningSfx != null && _burningSfx.Active)
		{
			// Fades out at 1 per second, never below 0.
			_burningSfx.Volume = Mathf.Max(0f, _burningSfx.Volume - Time.deltaTime);
		}
	}
}
