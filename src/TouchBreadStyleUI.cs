/*
 * Holds two empty scheme selection methods that do nothing.
 */
using UnityEngine;
using ZenriVik.Server.Analytics;

public class TouchBreadStyleUI : MonoBehaviour{
    public void SelectSimpleScheme()
    {
	}
	
	public void SelectManualScheme()
	{
	}
}
