/*
 * Game mode asset for demolish levels, reporting LTGameMode.Demolish.
 */
using UnityEngine;
using ZenriVik;

public class DemolishModeAsset: GameModeAsset<DemolishLevelAsset>
{
    public override LTGameMode GameMode
    {
        get { return LTGameMode.Demolish; }
    }
}
