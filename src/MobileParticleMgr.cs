/*
 * Limits particle effects on mobile. Every frame it sorts the spreader effects by distance to the
 * bread's root body and keeps at most three of them running within five units. Other effects start
 * disabled, and a few are switched back on by name depending on the level's venue. Init rebuilds
 * both lists from the scene after a level loads, and GetInstance returns the instance stored in
 * Awake.
 */
using System;
using System.Collections.Generic;
using ZenriVik;
using UnityEngine;
using Random = UnityEngine.Random;

public class MobileParticleMgr : MonoBehaviour
{
    /// <summary>
    /// Systems whose object carries a Spreader component; these are the only ones LateUpdate
    /// toggles by distance.
    /// </summary>
    public List<ParticleSystem> spreaderSystems = new List<ParticleSystem>();
    public List<ParticleSystem> particleSystems = new List<ParticleSystem>();
    
    private int maxActiveSystems;
    private float activationDist;

    private static MobileParticleMgr mobileParticleMgr;

    /// <summary>
    /// During play this returns whatever Awake stored, which is null before Awake runs; only
    /// outside play mode does it search the scene.
    /// </summary>
    public static MobileParticleMgr GetInstance()
    {
        if (mobileParticleMgr == null && !Application.isPlaying) 
        {
            mobileParticleMgr = FindObjectOfType<MobileParticleMgr>();
        }
        return mobileParticleMgr;
    }
    

    private void Awake()
    {
        mobileParticleMgr = this;
        
        maxActiveSystems = 3;
        activationDist = 5;

        // Everything starts off. LateUpdate then switches spreaders on each frame, and other
        // systems stay off unless the venue check below enables them.
        foreach (var system in spreaderSystems)
        {
            system.gameObject.SetActive(false);
        }
        
        foreach (var system in particleSystems)
        {
            system.gameObject.SetActive(false);
        }
        
        // Handle venue specific particle effects
        if(LTGame.Instance != null && LTGame.Instance.CurrentLevel != null)
        {
            if(LTGame.Instance.CurrentLevel.Venue == LTVenue.Desert)
            {
                // Enable all dessert heat haze particles
                foreach (var system in particleSystems)
                {
                    if (system.name == "HeatHaze")
                    {
                        system.gameObject.SetActive(true);
                    }
                    else if(system.name == "HeatHaze2" &&  system.transform.parent.name == "HeatHaze")
                    {
                        system.gameObject.SetActive(true);
                    }
                }
            }
            else if(LTGame.Instance.CurrentLevel.Venue == LTVenue.Lounge && MobileDeviceQuality.IsHighEnd())
            {
                // Enable lounge heat particles
                foreach (var system in particleSystems)
                {
                    if (system.name == "Heat_Particle")
                    {
                        system.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    // Called to identify particle systems in scene after level loaded
    public void Init()
    {
        // Clearing first keeps the previous level's systems out of the lists, and each found
        // system lands in exactly one list.
        spreaderSystems.Clear();
        particleSystems.Clear();
        ParticleSystem[] allSystems = FindObjectsOfType<ParticleSystem>();

        foreach (ParticleSystem system in allSystems)
        {
            if (system != null)
            {
                Spreader sprd = system.gameObject.GetComponent<Spreader>();

                if (sprd != null)
                {
                    spreaderSystems.Add(system);
                }
                else
                {
                    particleSystems.Add(system);
                }
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
	
    public void LateUpdate()
    {
        if (LTGame.Instance != null && LTGame.Instance.Bread != null){
            Vector3 breadPos = LTGame.Instance.Bread.rootRb.transform.position;

            // Sorting nearest first makes the activation cap below keep the closest effects.
            spreaderSystems.Sort(delegate(ParticleSystem a, ParticleSystem b)
            {
                float distToA = a.transform.position.DistanceTo(breadPos);
                float distToB = b.transform.position.DistanceTo(breadPos);
                return distToA.CompareTo(distToB);
            });

            int sysActive = 0;
            foreach (ParticleSystem system in spreaderSystems)
            {
                float distToPlayer = system.transform.position.DistanceTo(breadPos);

                if (distToPlayer < activationDist)
                {
                    // The post-increment counts this system before the comparison. With distances
                    // 1, 2, 3, 4 and 6, the first three turn on, the one at 4 turns off as the
                    // fourth in range, and the one at 6 is off for being out of range.
                    bool activate = sysActive++ < maxActiveSystems;
                    
                    system.gameObject.SetActive(activate);
                }
                else
                {
                    system.gameObject.SetActive(false);
                }
            }
        }
    }
}
