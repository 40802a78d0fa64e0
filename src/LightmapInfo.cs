/*
 * Reapplies saved lightmap assignments to this object's child renderers and, when enabled, a saved
 * ambient colour and intensity; it runs in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightmapInfo : MonoBehaviour {

    public SavedLightmapInfo savedLightmapInfo;

    void Awake() {

    }

    void Start() {
        LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
        RestoreLightmapInfo();

        if (savedLightmapInfo != null && savedLightmapInfo.enableAmbientOverride) {
            RenderSettings.ambientLight = savedLightmapInfo.ambientColor;
            RenderSettings.ambientIntensity = savedLightmapInfo.ambientIntensity;
        }
    }

    void Update() {
        // In the editor the ambient override is reapplied every frame, so other changes to these
        // RenderSettings are overwritten while it is on.
        if (Application.isEditor && savedLightmapInfo != null && savedLightmapInfo.enableAmbientOverride) {
            RenderSettings.ambientLight = savedLightmapInfo.ambientColor;
            RenderSettings.ambientIntensity = savedLightmapInfo.ambientIntensity;
        }
    }

    public void RestoreLightmapInfo() {
        if (savedLightmapInfo != null && savedLightmapInfo.renderables != null) {
            foreach (SavedLightmapInfo.Renderable rnd in savedLightmapInfo.renderables) {

                // Entries are matched by child index, and the name check skips entries whose child
                // has been moved or renamed.
                if (rnd.rndIndex < transform.childCount) {
                    Transform child = transform.GetChild(rnd.rndIndex);
                    if (child.name == rnd.rndName) {
                        MeshRenderer mr = child.GetComponent<MeshRenderer>();
                        mr.lightmapIndex = rnd.lmIndex;
                        mr.lightmapScaleOffset = rnd.lmScaleOffset;
                    }
                }
            }
        }
    }

    public void ClearLightmapInfo() {
        MeshRenderer[] mrs = transform.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs) {
            // A lightmap index of -1 means no lightmap, and (1, 1, 0, 0) is an unscaled, unshifted
            // UV transform; clearing the saved entries makes a later RestoreLightmapInfo do
            // nothing.
            mr.lightmapIndex = -1;
            mr.lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        }

        if (savedLightmapInfo != null && savedLightmapInfo.renderables != null) {
            savedLightmapInfo.renderables.Clear();
        }
    }
}
