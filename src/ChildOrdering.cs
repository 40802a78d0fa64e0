/*
 * Holds an inspector list of child transforms; the class is marked Obsolete and has no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Obsolete("This class solved an issue in unity which has since been resolved.")]
public class ChildOrdering : MonoBehaviour 
{
    public List<Transform> OrderedChildTransforms;
}
