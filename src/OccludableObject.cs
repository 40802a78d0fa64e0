/*
 * Swaps an object's materials for see-through copies while IsOccluded is set. Update writes
 * Opacity into the alpha of every occluded material, then assigns either those copies or the
 * materials saved in Awake. Setting TransparentShader builds the copies and must happen after
 * Awake, because it reads the renderer.
 */
using UnityEngine;
using System.Collections;

public class OccludableObject : MonoBehaviour
{
	#region Fields
	public Material[] OccludedMaterials;

	public float Opacity = 0.5f;
	public bool m_isOccluded;

	#endregion

	#region Variables
	Material[] m_defaultMaterials;
	Renderer m_renderer;
	Color m_originalColor;
	Material m_transparentMaterial;
	#endregion

	#region Accessors
	public Renderer Renderer
	{
		get { return m_renderer; }
	}

	public bool IsOccluded
	{ 
		get { return m_isOccluded; }

		set 
		{ 
			if(m_isOccluded != value)
			{
				m_isOccluded = value;
			}
		}
	}

	public Shader TransparentShader
	{
		set 
		{ 
			OccludedMaterials = new Material[m_renderer.materials.Length];
			for(int index=0; index<m_renderer.materials.Length; index++)
			{
				var mat = m_renderer.materials[index];
				// Each copy is an instance of the renderer's material with the given shader, one
				// for each material slot.
				var occludedMat = (Material) Instantiate(mat);
				occludedMat.shader = value;
				OccludedMaterials[index] = occludedMat;
			}			
		}
	}	
	#endregion

	#region Unity lifecycle
	 void Awake () 
	{
		m_renderer = GetComponent<Renderer>();
		m_defaultMaterials = m_renderer.materials;
	}
	#endregion

	#region Public methods
	void RestoreOpacity()
	{
		StopCoroutine("RestoreOpacityRoutine");
		StartCoroutine(RestoreOpacityRoutine(0.5f));
	}
	#endregion

	#region Unity lifecycle
	IEnumerator RestoreOpacityRoutine(float desiredOpacity)
	{
		// Waits one second before the fade starts.
		yield return new WaitForSeconds(1f);
		while(Opacity != desiredOpacity)
		{
			// Each frame moves Opacity a fraction deltaTime/10 of the remaining gap; at 60 fps
			// that is about 0.17% of the gap per frame.
			// Once a step no longer changes Opacity, it is set to the target so the loop ends.
			float next = Mathf.Lerp(Opacity, desiredOpacity, Time.deltaTime/10f);
			if(next == Opacity && Time.deltaTime > 0f)
				next = desiredOpacity;
			Opacity = next;
			yield return null;
		}

		m_isOccluded = false;
	}
	
	 void Update () 
	{
		if(IsOccluded)
		{
			// OccludedMaterials must be filled, by TransparentShader or in the inspector, before
			// IsOccluded is set.
			foreach(var mat in OccludedMaterials)
			{
				var col = mat.color;
				col.a = Opacity;
				mat.color = col;
			}
		}

		// Assigned every frame, including when not occluded, so clearing IsOccluded restores the
		// original materials on the next frame.
		m_renderer.materials = IsOccluded ? OccludedMaterials : m_defaultMaterials;
	}
	#endregion
}
