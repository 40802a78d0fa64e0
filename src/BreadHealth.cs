/*
 * Tracks how toasted a bread slice is by reading per-section toast states from the
 * DynamicBreadTexture on the same object, grouped as eight top and eight bottom sections. Side
 * "state" values average each section clamped to 0..1, while side "coverage" values cap each
 * section at 0.7 so a side counts as fully covered once every section reaches 0.7. Update watches
 * the combined percentage and raises Toasted once when it climbs to 100. Until Start fetches the
 * texture, every section reads 0. Enabling and disabling the component switches the edibility's
 * invincibility off and on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BreadHealth : MonoBehaviour
{
	public const float MinimumCoverageToEndLevel = 0.7f;

	public bool IsToasted;

	private DynamicBreadTexture _texture;

	private float m_previousCoverage;

	private BreadEdibility m_edibility = new BreadEdibility();

	private static readonly DynamicBreadTexture.BreadSection[] TopSections = new DynamicBreadTexture.BreadSection[8]
	{
		DynamicBreadTexture.BreadSection.TBL,
		DynamicBreadTexture.BreadSection.TBR,
		DynamicBreadTexture.BreadSection.TLL,
		DynamicBreadTexture.BreadSection.TLR,
		DynamicBreadTexture.BreadSection.TTL,
		DynamicBreadTexture.BreadSection.TTR,
		DynamicBreadTexture.BreadSection.TUL,
		DynamicBreadTexture.BreadSection.TUR
	};

	private static readonly DynamicBreadTexture.BreadSection[] BottomSections = new DynamicBreadTexture.BreadSection[8]
	{
		DynamicBreadTexture.BreadSection.BBL,
		DynamicBreadTexture.BreadSection.BBR,
		DynamicBreadTexture.BreadSection.BLL,
		DynamicBreadTexture.BreadSection.BLR,
		DynamicBreadTexture.BreadSection.BTL,
		DynamicBreadTexture.BreadSection.BTR,
		DynamicBreadTexture.BreadSection.BUL,
		DynamicBreadTexture.BreadSection.BUR
	};

	public event Action Toasted;

	public BreadEdibility edibility
	{
		get
		{
			return m_edibility;
		}
		set
		{
			m_edibility = value;
		}
	}

	public float toastCoverageTop
	{
		get
		{
			return GetSectionsCoverage(TopSections);
		}
	}

	public float toastCoverageBottom
	{
		get
		{
			return GetSectionsCoverage(BottomSections);
		}
	}

	public float toastStateTop
	{
		get
		{
			return GetSectionsState(TopSections);
		}
	}

	public float toastStateBottom
	{
		get
		{
			return GetSectionsState(BottomSections);
		}
	}

	public float coverage
	{
		get
		{
			// Mean of the two sides' clamped averages, as a percentage; for example, top 1.0 and
			// bottom 0.5 give 75.
			return 100f * (toastStateTop + toastStateBottom) / 2f;
		}
		set
		{
			_texture.SetCoverage(value);
		}
	}

	public bool HasMinimumCoverageToFinishLevel
	{
		get
		{
			return HasMinimumCoverageToFinishLevelOnTop && HasMinimumCoverageToFinishLevelOnBottom;
		}
	}

	public bool HasMinimumCoverageToFinishLevelOnTop
	{
		get
		{
			return HasMinimumCoverageOnSide(true);
		}
	}

	public bool HasMinimumCoverageToFinishLevelOnBottom
	{
		get
		{
			return HasMinimumCoverageOnSide(false);
		}
	}

	public float DeliciousnessFromJamAndButter
	{
		get
		{
			if (_texture == null)
			{
				return 0f;
			}
			return _texture.DeliciousnessFromJamAndButter;
		}
	}

	public bool IsInvincible
	{
		get
		{
			return edibility.IsInvincible;
		}
	}

	public float ToastQuality
	{
		get
		{
			float qualitySum = 0f;
			DynamicBreadTexture.BreadSection[][] sides = new DynamicBreadTexture.BreadSection[2][] { TopSections, BottomSections };
			foreach (DynamicBreadTexture.BreadSection[] sideSections in sides)
			{
				foreach (DynamicBreadTexture.BreadSection section in sideSections)
				{
					// Clamped because states above 1.0 give negative quality, which would
					// otherwise pull the average down.
					float value = Mathf.Clamp01(GetToastQualityForSection(section));
					qualitySum += value;
				}
			}
			// Averages over all sixteen sections, so a fully ideal slice scores 1.
			return qualitySum / (float)(TopSections.Length + BottomSections.Length);
		}
	}

	private bool HasMinimumCoverageOnSide(bool top)
	{
		// A side passes when its clamped average reaches 0.7; for example, four sections at 1.0
		// and four at 0.5 average 0.75 and pass.
		return GetSectionsState((!top) ? BottomSections : TopSections) >= MinimumCoverageToEndLevel;
	}

	private void OnEnable()
	{
		// The slice is vulnerable only while this component is enabled.
		edibility.IsInvincible = false;
	}

	private void OnDisable()
	{
		edibility.IsInvincible = true;
	}

	private void Update()
	{
		// IsToasted is never reset in this class, so Toasted fires at most once. The rise check
		// means a value already sitting at 100 that did not increase this frame does not trigger
		// it.
		if (!IsToasted && coverage > m_previousCoverage && coverage >= 100f)
		{
			IsToasted = true;
			if (this.Toasted != null)
			{
				this.Toasted();
			}
		}
		// Stored for the next frame's rise comparison.
		m_previousCoverage = coverage;
	}

	protected void Start()
	{
		_texture = GetComponent<DynamicBreadTexture>();
	}

	private float GetSectionsState(DynamicBreadTexture.BreadSection[] sections)
	{
		// Each state is clamped and divided by the count, so the sum is the mean; a section at 1.5
		// counts as 1.
		return sections.Sum((DynamicBreadTexture.BreadSection section) => Mathf.Clamp01(GetToastStateForSection(section)) / (float)sections.Length);
	}

	private float GetSectionsCoverage(DynamicBreadTexture.BreadSection[] sections)
	{
		// Each section is capped at 0.7 and the total is divided by 0.7 × count; seven sections at
		// 0.7 or more and one at 0.35 give 5.25 / 5.6 ≈ 0.94.
		return sections.Sum((DynamicBreadTexture.BreadSection section) => Mathf.Min(0.7f, GetToastStateForSection(section))) / (0.7f * (float)sections.Length);
	}

	/// <summary>
	/// The List overloads compute the same values as the array versions.
	/// </summary>
	private float GetSectionsState(List<DynamicBreadTexture.BreadSection> sections)
	{
		return sections.Sum((DynamicBreadTexture.BreadSection section) => Mathf.Clamp01(GetToastStateForSection(section)) / (float)sections.Count);
	}

	private float GetSectionsCoverage(List<DynamicBreadTexture.BreadSection> sections)
	{
		return sections.Sum((DynamicBreadTexture.BreadSection section) => Mathf.Min(0.7f, GetToastStateForSection(section))) / (0.7f * (float)sections.Count);
	}

	public float GetToastStateForSection(DynamicBreadTexture.BreadSection section)
	{
		// Before Start assigns the texture, states read 0.
		if (_texture == null)
		{
			return 0f;
		}
		return _texture.GetToastStateForSection(section);
	}

	public float GetToastQualityForSection(DynamicBreadTexture.BreadSection section)
	{
		float toastStateForSection = GetToastStateForSection(section);
		// Quality ramps linearly from 0 up to 1 below 0.69, holds at 1 in the 0.69–0.71 band, then
		// falls linearly to 0 at 1.0. For example, 0.345 and 0.855 both give 0.5.
		if (toastStateForSection < 0.69f)
		{
			return toastStateForSection / 0.69f;
		}
		if (toastStateForSection > 0.71f)
		{
			return 1f - (toastStateForSection - 0.71f) / (1f - 0.710000038f);
		}
		return 1f;
	}
}
