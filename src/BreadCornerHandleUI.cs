/*
 * Links one handle widget to a bread corner. Assigning Corner points the required AlignWithCamera
 * at that corner's centre, and Update runs the aligner only while a corner is set. UI returns the
 * first non-null label in the cached set, and CacheActiveLabels narrows that set to active
 * children.
 */
using UnityEngine;

[RequireComponent(typeof(AlignWithCamera))]
public class BreadCornerHandleUI : MonoBehaviour
{
	public BreadCorners ExpectedCornerType;
	public Transform Base;

	private BreadCornerLabel[] labels;
	private AlignWithCamera m_aligner;
	
	private BreadControl.BreadCorner m_corner;
	private System.Collections.Generic.List<BreadCornerLabel> _labels;

	public BreadCornerLabel UI
	{
		get
		{
			foreach(var label in labels)
			{				
				if(label != null)
				{
					return label;
				}
			}
			return null;
		}
	}

	public BreadControl.BreadCorner Corner
	{
		get{ return m_corner; }
		set {
			// The aligner is only fetched in Awake, so Corner must not be assigned before Awake
			// has run.
			if (value == null)
			{
				m_aligner.TargetTM = null;
			}

			m_corner = value;
			if (value != null)
			{
				m_aligner.TargetTM = m_corner.cornerCenter;
			}		
		}
	}

	void Update()
	{
		m_aligner.enabled = Corner != null;
	}
	
	private void Awake()
	{
		this.gameObject.EnsureComponent<AlignWithCamera>(ref m_aligner);
		m_aligner.enabled = false;

		labels = transform.GetComponentsInChildren<BreadCornerLabel>(true);

		// Every child label, inactive ones included, takes this handle's ExpectedCornerType.
		foreach (var label in labels)
		{
			label.Corner = this.ExpectedCornerType;
		}
	}
	
	public void CacheActiveLabels()
	{
		labels = transform.GetComponentsInChildren<BreadCornerLabel>(false);
	}
}
