/*
 * Game mode asset whose levels are CheeseLevelAsset, reporting LTGameMode.CheeseHunt.
 */
using UnityEngine;
using ZenriVik;

namespace ZenriVik
{
    [System.Serializable]
    public class CheeseModeAsset : GameModeAsset<CheeseLevelAsset>
    {
        public override LTGameMode GameMode
        {
            get { return LTGameMode.CheeseHunt; }
        }
    }
}
