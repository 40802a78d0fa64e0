/*
 * Each frame, also in edit mode, sets the scene's fog mode from the current quality level, and
 * every level from 0 to 5 picks linear fog.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FogQualitySettings : MonoBehaviour {

    private FogMode fogM;
	// Use this for initialization
	void Start () {
        fogM = RenderSettings.fogMode;
	}
	
	// Update is called once per frame
	void Update () {

        int level = QualitySettings.GetQualityLevel();
        // A level outside 0 to 5 keeps the last chosen mode, or the scene's starting mode if none
        // was chosen yet.
        switch (level)
        {
            case 0:
                fogM = FogMode.Linear;
                break;

            case 1:
                fogM = FogMode.Linear;
                break;

            case 2:
                fogM = FogMode.Linear;
                break;

            case 3:
                fogM = FogMode.Linear;
                break;

            case 4:
                fogM = FogMode.Linear;
                break;

            case 5:
                fogM = FogMode.Linear;
                break;
        }

        RenderSettings.fogMode = fogM;
	}
}
