/*
 * Adjusts shadows and particle budgets once a scene starts. It configures the first enabled
 * directional light, or strips its shadows on one problem device, and swaps the shader on
 * shadow-only materials of combined static meshes. It also turns off static shadow casting in
 * tutorials and caps particle counts in the epilogue scene on weaker phones. Static meshes must be
 * registered through AddStaticMeshes before Start runs, because Start reads that list only once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZenriVik;
using Light = UnityEngine.Light;

public class MobileShadowMgr : MonoBehaviour 
{
    public List<MeshRenderer> staticMeshes = new List<MeshRenderer>();
    public List<Renderer> dynamicMeshes = new List<Renderer>();

    public bool disableShadows = false;
    public bool isTutorial = false;

    private static MobileShadowMgr mobileShadowMgr;
    
    public static MobileShadowMgr GetInstance()
    {
        if (mobileShadowMgr == null && !Application.isPlaying) 
        {
            mobileShadowMgr = FindObjectOfType<MobileShadowMgr>();
        }
        return mobileShadowMgr;
    }

    void Awake() 
    {
     mobileShadowMgr = this;   
    }

	void Start () 
    {
        // Some devices have unique problems with shadows so disable all together
        if (SystemInfo.deviceModel == "samsung SM-G920F"){
            disableShadows = true;

        }

        // Setup directional light
        Light[] lights = FindObjectsOfType<Light>();
        foreach (Light light in lights)
        {
            // Only lights whose render mode is ForcePixel or Auto qualify; NotImportant (vertex)
            // lights are skipped.
            bool staticLight = light.renderMode == LightRenderMode.ForcePixel || light.renderMode == LightRenderMode.Auto;

            if (light.type == LightType.Directional)
            {
                if (staticLight && light.enabled)
                {
                    if (disableShadows)
                    {
                        light.shadows = LightShadows.None;
                    }
                    else
                    {
                        // Set this here so parent scripts can be shared across levels
                        light.transform.eulerAngles = new Vector3(68, 60, 0);
                        light.shadows = LightShadows.Hard;
                        light.shadowStrength = 0.7f;
                        light.shadowBias = 0.05f;
                        light.shadowNormalBias = 0.4f;
                    }
                    
                    // Stops after the first qualifying light, so any further directional lights
                    // keep their scene settings.
                    break;
                }    
            }
        }
        
        // Force shadow shader onto static meshes
        Shader shader = Shader.Find("PrivoLor/Mobile-Hidden");

        foreach (MeshRenderer meshRend in staticMeshes)
        {
            if (meshRend != null && meshRend.name.StartsWith("Combined"))
            {
                // sharedMaterials edits the material assets, so every renderer using these
                // materials gets the swapped shader, not just this one.
                foreach (var mat in meshRend.sharedMaterials)
                {
                    if (mat.shader.name.Contains("Shadow Only Reverse")){
                        mat.shader = shader;
                    }
                }
            }
        }

        // Hide static shadow casters when in tutorial
        if (isTutorial){
            // This runs after the shader swap, so tutorial meshes keep the new shader but cast no
            // shadows.
            foreach (MeshRenderer meshRend in staticMeshes)
            {
                if (meshRend != null){
                    meshRend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;    
                }
            }    
        }


        // Hack for Bonus 7 end game particles
        bool bonus7 = GameObject.Find("SCENE: iab_epilogue") != null;
        if (bonus7){
            SetupEpilogue();
        }
    }

    private void SetupEpilogue()
    {
        if (!MobileDeviceQuality.IsHighEnd()){
            // High-end devices are left untouched; low-end devices get a cap of 100 particles per
            // system, and all others get 500.
            int maxParticles = MobileDeviceQuality.IsLowEnd() ? 100 : 500;

            GameObject rain = GameObject.Find("RainGroup");

            if (rain != null){
                // Once RainGroup exists, the cap applies to every active particle system in the
                // scene, not only the rain.
                ParticleSystem[] sys = FindObjectsOfType<ParticleSystem>();

                foreach (ParticleSystem particleSys in sys)
                {
                    if (particleSys != null){
                        particleSys.maxParticles = maxParticles;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Renderers under both the _Dynamic Objects child and the Level object are appended without
    /// checking for repeats, so overlapping hierarchies or repeated calls add duplicates.
    /// </summary>
    void AddDynamicMeshes()
    {
        // Get dynamic meshes
        Transform dynGroup = transform.Find("_Dynamic Objects");
        if (dynGroup != null)
        {
            Renderer[] meshes = dynGroup.GetComponentsInChildren<Renderer>();
            foreach (Renderer mesh in meshes)
            {
                dynamicMeshes.Add(mesh);
            }
        }

        Level level = FindObjectOfType<Level>();
        if (level != null)
        {
            Renderer[] rends = level.GetComponentsInChildren<Renderer>();
            
            foreach (Renderer rend in rends)
            {
                dynamicMeshes.Add(rend);
            }
        }    
    }

    public void AddStaticMeshes(MeshRenderer[] meshes)
    {
        foreach (MeshRenderer mesh in meshes)
        {
            // Null entries are skipped, but a mesh passed again is added again.
            if (mesh != null){
                staticMeshes.Add(mesh);
            }
        }
    }
}
