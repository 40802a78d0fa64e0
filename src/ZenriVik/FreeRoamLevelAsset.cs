/*
 * Level asset for free roam, adding nothing to LevelAsset.
 */
using System;
using UnityEngine;
using ZenriVik;

namespace ZenriVik
{
    [Serializable]
    public class FreeRoamLevelAsset : LevelAsset
    {
    }
}
