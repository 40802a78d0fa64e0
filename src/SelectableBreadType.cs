/*
 * Describes one selectable bread: its type, the mode that unlocks it and its camera node. Its Lock
 * switch swaps every child renderer to a lock material and back.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectableBreadType : MonoBehaviour{
	[SerializeField] private LTGameMode _unlockMode;
	[SerializeField] private ZenriVik.BreadTypes _breadType;
	public CameraCircuitNode Camera;
	public SelectableUIElement Selectable;
	
	[SerializeField] private string _breadNameText;
	
	[SerializeField] private Material _lockMaterial;
	
	private Dictionary<Renderer, Material[]> _originalMaterials = new Dictionary<Renderer, Material[]>();
	
	public LTGameMode	UnlockMode{	get	{ return _unlockMode; } }
	public ZenriVik.BreadTypes BreadType{ get{ return _breadType; } }

	public bool Lock
	{	set	{
			// With no lock material set, Lock does nothing.
			if(_lockMaterial != null)
			{
				var renderers = GetComponentsInChildren<Renderer>();
				foreach(var render in renderers)
				{
					if(!value)
					{
						Material[] original;
						// Unlocking restores the saved materials and forgets them, and renderers
						// that were never locked are left as they are.
						if(_originalMaterials.TryGetValue(render, out original))
						{
							render.sharedMaterials = original;
							_originalMaterials.Remove(render);
						}
						continue;
					}
					// Originals are saved only once, so locking twice still restores the real
					// materials.
					if(!_originalMaterials.ContainsKey(render))
						_originalMaterials[render] = render.sharedMaterials;
					if(render.materials.Length > 0)
					{
						var mats = new Material[render.materials.Length];
						for (int i = 0; i < render.materials.Length; i++)
						{
							 mats[i] = _lockMaterial;
						}					
						render.materials = mats;					
					}
				}
			}
		}
	}
}
