using System;
using UnityEngine;

namespace ZenriVik
{
    /// <summary>
    /// Game mode for point-to-point levels
    /// </summary>
    [Serializable]
    public class PointToPointModeAsset : GameModeAsset<PointToPointModeLevelAsset>
    {
        public override LTGameMode GameMode
        {
            get { return LTGameMode.PointToPoint; }
        }
    }
}
