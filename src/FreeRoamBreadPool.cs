/*
 * Holds one inactive child per bread type and activates the requested one, returning its
 * BreadControl. Awake hides every child, so EnableBread must run after Awake. Children are found
 * by fixed names, and unsupported types, missing children or a missing BreadControl all throw.
 */
using ZenriVik;
using UnityEngine;

public class FreeRoamBreadPool : MonoBehaviour
{
    #region Methods
    protected void Awake()
    {
        // Only direct children are deactivated.
        foreach (Transform childTr in transform)
        {
            childTr.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Nothing deactivates an earlier bread, so enabling a second type leaves both active.
    /// </summary>
    public BreadControl EnableBread(BreadTypes bread)
    {
        Transform breadTr = GetTransformOfBread(bread);
        if (breadTr == null)
        {
            throw new System.Exception("Missing FreeRoam bread of type \"" + bread + "\"");
        }

        GameObject breadGO = breadTr.gameObject;
        BreadControl breadCtrl = breadGO.GetComponent<BreadControl>();
        if (breadCtrl == null)
        {
            throw new System.Exception("FreeRoam bread GO of type \"" + bread + "\" doesn't have BreadControl");
        }

        breadGO.SetActive(true);
        return breadCtrl;
    }

    private Transform GetTransformOfBread(BreadTypes bread)
    {
        // Names must match the hierarchy exactly, since Find returns null otherwise; Wholemeal
        // uses the child named "bread".
        switch (bread)
        {
            case BreadTypes.Wholemeal:
                return transform.Find("bread");

            case BreadTypes.Cracker:
                return transform.Find("CrackerbreadControl");

            case BreadTypes.Baguette:
                return transform.Find("BaguetteBreadControl");

            case BreadTypes.Bagel:
                return transform.Find("BagelBreadControl");

            default:
                throw new System.Exception("Trying to get FreeRoam bread of unsupported type \"" + bread + "\"");
        }
    }
    #endregion
}
