/*
 * Holds top and bottom particle emitter groups for a spread type. Start collects every particle
 * system under each emitter root, then deactivates both roots, so nothing plays until something
 * emits. The two debug methods, named for the inspector, reactivate each system and emit a burst.
 */
using UnityEngine;

public class SpreadParticle : MonoBehaviour
{
    public Spread Spread;

    public ParticleSystem TopEmitter;
    public ParticleSystem BottomEmitter;
    [HideInInspector]
    public ParticleSystem[] Top;
    [HideInInspector]
    public ParticleSystem[] Bottom;
    [SerializeField]
    private int _debugParticlesAmount;
    public float _emissionMultiplier = 1;

    [ExposedMethod("DebugEmitParticlesTop")]
    public string debugEmitParticlesTop = "Debug Emit Particles Top";
    [ExposedMethod("DebugEmitParticlesBottom")]
    public string debugEmitParticlesBottom = "Debug Emit Particles Bottom";

    void Start()
    {
        // Collection runs before the roots are disabled, because GetComponentsInChildren skips
        // inactive objects by default. The roots' own systems are included.
        Top = TopEmitter.GetComponentsInChildren<ParticleSystem>();
        Bottom = BottomEmitter.GetComponentsInChildren<ParticleSystem>();
        TopEmitter.gameObject.SetActive(false);
        BottomEmitter.gameObject.SetActive(false);
    }

    void DebugEmitParticlesTop()
    {
        foreach (ParticleSystem particle in Top)
        {
            particle.gameObject.SetActive(true);
            // Burst size is rounded up; for example, multiplier 1.5 and amount 5 give 8 particles
            // per system.
            particle.Emit(Mathf.CeilToInt(_emissionMultiplier * _debugParticlesAmount));
        }
    }

    void DebugEmitParticlesBottom()
    {
        foreach (ParticleSystem particle in Bottom)
        {
            particle.gameObject.SetActive(true);
            particle.Emit(Mathf.CeilToInt(_emissionMultiplier * _debugParticlesAmount));
        }
    }

}
