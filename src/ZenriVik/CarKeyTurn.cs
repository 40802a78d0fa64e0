/*
 * Brings a car to life. On Start, the engine loop, exhaust, heat haze, burner colliders and light
 * flicker all switch on at once. TurnIgnition instead plays a key-turn sequence with ignition
 * sounds and then crossfades into the engine loop. Engine sounds are placed at the average
 * position of the burner colliders. AddHeatHaze and AddExhaust change which effects both paths
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;

namespace ZenriVik
{
    public class CarKeyTurn : MonoBehaviour
    {
        [SerializeField] private Transform _carKey;
        [SerializeField] private ParticleSystem _exhaustParticleSystem;
        [SerializeField] private List<ParticleSystem> _heatHazeParticleSystems;
        [SerializeField] private List<Collider> _burners;
        [SerializeField] private LightFLicker _lightFLicker;
        private BreadControl breadCont;
        [SerializeField] private float _keyturnDuration = 1;

        [ExposedMethod("TurnIgnition")]
        public string turnIgnition = "Turn Ignition";

        private void Start()
        {
            // Because this runs on Start, the car is running from the first frame without a key
            // turn.
            TurnCarOn();
        }

        private void Update()
        {
            // The bread controller is cached once the game singleton exists; until then the check
            // repeats every frame.
            if (breadCont == null && LTGame.Instance != null)
            {
                breadCont = LTGame.Instance.Bread;
            }
        }

        private void EnableBurners()
        {
            foreach (Collider collider in _burners)
            {
                collider.enabled = true;
            }
        }

        private void EnableHeatHazes()
        {
            foreach (ParticleSystem particleSystem in _heatHazeParticleSystems)
            {
                particleSystem.gameObject.SetActive(true);
                particleSystem.Play();
            }
        }

        public void TurnIgnition()
        {
            StartCoroutine(KeyTurn());
        }

        private void FlickerLight()
        {
        }

        private void TurnCarOn()
        {
            IAudioService audioService = GameServices.Get<IAudioService>();
            Vector3 soundPosition = GetEngineSoundPosition();
            // Without an audio service the engine sound is skipped, but the effects below still
            // start.
            if (audioService != null)
                audioService.Play3DSoundAtPosition("CarEngineLoop", soundPosition, true);

            _exhaustParticleSystem.Play();
            EnableHeatHazes();
            EnableBurners();

            _lightFLicker.enabled = true;
            _lightFLicker.EnableLight();
        }

        private IEnumerator KeyTurn()
        {
            float timer = 0;
            var audioService = GameServices.Get<IAudioService>();
            Vector3 soundPosition = GetEngineSoundPosition();
            // The one-shot start clip plays first; when it finishes, a looping ignition clip
            // replaces it, and ignitionSfx then refers to that loop.
            IAudioHandle ignitionSfx = audioService != null ? audioService.Play3DSoundAtPosition("CarIgnitionStart", soundPosition) : null;
            // The key turns at 180 degrees per second for _keyturnDuration seconds, so the default
            // of 1 gives about half a turn.
            while (timer < _keyturnDuration)
            {
                //Rotate the key around its X axis.
                _carKey.Rotate(new Vector3(-180 * Time.deltaTime, 0, 0));
                if (ignitionSfx != null && ignitionSfx.IsFinished)
                {
                    ignitionSfx = audioService.Play3DSoundAtPosition("CarIgnitionLoop", soundPosition, true);
                }
                yield return null;
                timer += Time.deltaTime;
            }

            yield return new WaitForSeconds(0.5f);
            IAudioHandle engineSfx = audioService != null ? audioService.Play3DSoundAtPosition("CarEngineLoop", soundPosition, true) : null;
            // The engine loop starts silent so that it can fade in.
            if (engineSfx != null)
                engineSfx.Volume = 0;
            _exhaustParticleSystem.Play();
            EnableHeatHazes();
            EnableBurners();

            _lightFLicker.enabled = true;
            _lightFLicker.EnableLight();

            if (engineSfx == null)
                yield break;

            // Volume rises by the frame time, so the crossfade lasts about one second. The
            // ignition sound falls by the same amount and is stopped once the engine is at full
            // volume.
            while (engineSfx.Volume < 1)
            {
                engineSfx.Volume += Time.deltaTime;
                ignitionSfx.Volume = 1 - engineSfx.Volume;
                yield return null;
            }
            ignitionSfx.StopAndDestroy();
        }

        private Vector3 GetEngineSoundPosition()
        {
            // Sums the burner positions and divides by their count: burners at (0,0,0) and (2,0,0)
            // give (1,0,0).
            return _burners.Aggregate(Vector3.zero, (current, b) => current + b.transform.position)/_burners.Count;
        }

        public void AddHeatHaze(ParticleSystem newParticleSystem)
        {
            // A null argument clears every heat haze instead of adding one.
            if (newParticleSystem != null)
            {
                _heatHazeParticleSystems.Add(newParticleSystem);
            }
            else
            {
                _heatHazeParticleSystems.Clear();
            }
        }

        public void AddExhaust(ParticleSystem newExhaust)
        {
            _exhaustParticleSystem = newExhaust;
        }
    }
}
