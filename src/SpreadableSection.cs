/*
 * Tracks which spreads have reached each face of one bread section and plays the matching particle
 * effects. SpawnParticlesFromPools registers pooled particle objects. CheckSectionForSpread picks
 * a face from the spreader's position, emits particles and records the spread, and ResetSpreads
 * forgets all recorded spreads. The face lists are created in Start, so the checks and resets need
 * Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpreadableSection : MonoBehaviour
{
    private List<Spread> _topSpreads;
    private List<Spread> _bottomSpreads;

    [SerializeField]
    private Transform _particleSpawnPoint;

    [SerializeField]
    private List<SpreadParticle> spreadParticles;

    public void SpawnParticlesFromPools(ParticlePool pool)
    {
        GameObject go = pool.SpawnParticle(_particleSpawnPoint.position);
        go.transform.rotation = _particleSpawnPoint.rotation;
        go.transform.parent = transform;
        go.name = pool.SpreadType.ToString();
        // Later emits only find particle objects added here or assigned in the Inspector.
        spreadParticles.Add(go.GetComponent<SpreadParticle>());
    }

    private bool CheckListForSpread(List<Spread> spreadList, Spread spread)
    {
        if (!spreadList.Contains(spread))
        {
            AddSpread(spreadList, spread);
            return true;
        }
        return false;
    }

    private void AddSpread(List<Spread> spreadList, Spread spread)
    {
        spreadList.Add(spread);
    }

    public bool CheckSectionForSpread(Transform spreader, Spread spread, int amount)
    {
        Vector3 direction = (transform.position - spreader.position).normalized;

        // This is negative when the spreader lies above the section along its up axis, which
        // selects the top face.
        float dot = Vector3.Dot(direction, transform.up);

        List<Spread> spreadList = dot < 0 ? _topSpreads : _bottomSpreads;

        EmitSpreadParticle(spread, dot < 0, amount);

        // Returns true only the first time a spread reaches this face; repeats return false,
        // although particles are still emitted each time.
        return CheckListForSpread(spreadList, spread);
    }

    public void EmitSpreadParticle(Spread spread, bool top, int amount)
    {
        foreach (var particle in spreadParticles)
        {
            if (particle.Spread == spread)
            {
                if (top)
                {
                    foreach (var p in particle.Top)
                    {
                        p.gameObject.SetActive(true);
                        // The count rounds up: an amount of 3 with a multiplier of 0.5 emits 2
                        // particles.
                        p.Emit(Mathf.CeilToInt(amount * particle._emissionMultiplier));
                    }
                }
                else
                {
                    foreach (var p in particle.Bottom)
                    {
                        p.gameObject.SetActive(true);
                        p.Emit(Mathf.CeilToInt(amount * particle._emissionMultiplier));
                    }
                }
            }
        }
    }

    public void ResetSpreads()
    {
        _topSpreads.Clear();
        _bottomSpreads.Clear();
    }

    private void Start()
    {
        _topSpreads = new List<Spread>();
        _bottomSpreads = new List<Spread>();
    }
}
