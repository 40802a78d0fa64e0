/*
 * Game mode asset for zero gravity levels, reporting LTGameMode.ZeroGravity.
 */
using UnityEngine;
using ZenriVik;

public class ZeroGravityModeAsset: GameModeAsset<ZeroGravityModeLevelAsset>
{
    public override LTGameMode GameMode
    {
        get { return LTGameMode.ZeroGravity; }
    }
}
