using UnityEngine;

/// <summary>
/// The level intro overlay: the backdrop behind the intro note and the level name shown on the way into a level.
/// </summary>
public class LevelIntroUI : MonoBehaviour
{
    public LevelIntroBackdrop NoteBackdrop;
    public LevelNameIndicator LevelNameIndicator;

    public void Clear()
    {
        NoteBackdrop.LerpTo(0f, 0f);
        LevelNameIndicator.Hide(true);
    }
}
