/*
 * Game mode asset for tutorial levels, reporting LTGameMode.Tutorial.
 */
using UnityEngine;
using ZenriVik;

public class TutorialModeAsset : GameModeAsset<TutorialLevelAsset>
{
    public override LTGameMode GameMode
    {
        get { return LTGameMode.Tutorial; }
    }
}
