/*
 * Game mode asset for circuit levels, reporting LTGameMode.Circuit.
 */
using UnityEngine;
using ZenriVik;

public class CircuitModeAsset: GameModeAsset<CircuitModeLevelAsset>
{
    public override LTGameMode GameMode
    {
        get { return LTGameMode.Circuit; }
    }
}
