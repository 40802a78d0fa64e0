/*
 * Asset pairing a display name and bread type with its BreadControl prefab.
 */
using System;
using ZenriVik;
using UnityEngine;

[Serializable]
public class BreadTypeAsset: ScriptableObject
{
    public string Name;

    public BreadTypes Type;

    public BreadControl Prefab;
}
