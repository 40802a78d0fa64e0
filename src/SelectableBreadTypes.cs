/*
 * Holds a public list of selectable bread types.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectableBreadTypes : MonoBehaviour{
	public List<SelectableBreadType> SelectableBreads;	
}
