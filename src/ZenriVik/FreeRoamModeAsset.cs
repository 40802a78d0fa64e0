/*
 * Game mode asset whose levels are FreeRoamLevelAsset, reporting LTGameMode.FreeRoam.
 */
using UnityEngine;
using ZenriVik;

namespace ZenriVik
{
    [System.Serializable]
    public class FreeRoamModeAsset : GameModeAsset<FreeRoamLevelAsset>
    {
        public override LTGameMode GameMode
        {
            get { return LTGameMode.FreeRoam; }
        }
    }
}
