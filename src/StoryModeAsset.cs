using UnityEngine;
using ZenriVik;

/// <summary>
/// Game mode for story levels
/// </summary>
public class StoryModeAsset : GameModeAsset<StoryLevelAsset>
{
    public override LTGameMode GameMode
    {
        get { return LTGameMode.Story; }
    }
}
