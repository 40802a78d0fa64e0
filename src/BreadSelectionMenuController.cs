using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The breads that can be chosen beside the calendar, and the one chosen.
/// </summary>
public class BreadSelectionMenuController : MonoBehaviour
{
	public List<SelectableBreadType> Breads = new List<SelectableBreadType>();

	public SelectableBreadType Selected { get; set; }
}
