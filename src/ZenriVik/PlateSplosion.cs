/*
 * Plays a graded plate explosion. ExplodePlate stores the grade and starts a chain of coroutines:
 * wait, shake the plate along x by that grade's curve, spawn the burst, wait again and scatter the
 * shards. Every timing and force value comes from plateMag, indexed by the grade's integer value,
 * so that index must exist. Start records each fragment's position and turns off its colliders.
 * ResetShards restores that state, the light and the emitters for another run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Utility;
using System;
using Assets.Scripts.Core;

namespace ZenriVik
{
    public class PlateSplosion : MonoBehaviour
    {
        public PlateMag[] plateMag;
        [ExposedMethod("ExplodePlate")]
        public string explodePlate = "Explode Plate";
        [ExposedMethod("ResetShards")]
        public string resetPlate = "Reset Plate";
        [SerializeField]
        private GameObject _fragmentsContainer;
        [SerializeField]
        private GameObject _stopOnSmash;
        [SerializeField]
        private MeshCollider _wpObj;
        [SerializeField]
        private float _lightFadeDuration = 1f;
        [SerializeField]
        private Light _glowLight;

        private float startingLightIntensity;
        private Transform plateTransform;
        private Vector3[] fragmentLoc;
        private Rigidbody[] fragments;
        private Vector3 plateOrigPosition;
        /// <summary>
        /// Selects the plateMag entry for every step of the chain; it starts as F.
        /// </summary>
        private EGrades currentGrade = EGrades.F;     //Grade of the player;

        void Start()
        {
            plateTransform = transform;
            plateOrigPosition = plateTransform.localPosition;
            // Fragments come from the container when it is set; otherwise every rigidbody under
            // this object is used.
            if (_fragmentsContainer != null)
            {
                fragments = _fragmentsContainer.GetComponentsInChildren<Rigidbody>();
            }
            else
            {
                fragments = GetComponentsInChildren<Rigidbody>();
            }

            // Saved world positions let ResetShards put each fragment back.
            fragmentLoc = new Vector3[fragments.Length];
            for (int i = 0; i < fragments.Length; ++i)
            {
                fragmentLoc[i] = fragments[i].transform.position;
                foreach (MeshCollider piece in fragments[i].GetComponentsInChildren<MeshCollider>())
                {
                    // Fragment colliders stay off until ShardsScatter turns them on.
                    piece.enabled = false;
                }
            }
            startingLightIntensity = _glowLight.intensity;
        }

        public void ExplodePlate(EGrades grade, Action callback)
        {
            currentGrade = grade;
            // Every listed grade starts the same chain, and grades differ only through their
            // plateMag entry. A grade not listed here starts nothing and never calls the callback.
            switch (currentGrade)
            {
                case EGrades.APlusPlus:
                    StartCoroutine(WaitForShake(callback));
                    break;
                case EGrades.A:
                    StartCoroutine(WaitForShake(callback));
                    break;
                case EGrades.B:
                    StartCoroutine(WaitForShake(callback));
                    break;
                case EGrades.C:
                    StartCoroutine(WaitForShake(callback));
                    break;
                case EGrades.D:
                    StartCoroutine(WaitForShake(callback));
                    break;
                case EGrades.E:
                    StartCoroutine(WaitForShake(callback));
                    break;
                case EGrades.F:
                    StartCoroutine(WaitForShake(callback));
                    break;
            }
        }

        void ShardsScatter(Action callback)
        {
            // The callback runs first, before any force is applied.
            if (callback != null)
            {
                callback();
            }

            foreach (Rigidbody rb in fragments)
            {
                // A zero explosiveForce is the fail case. Pieces get no force, and their colliders
                // and gravity stay off, but the fail sound plays and shard particles still spawn.
                if (plateMag[(int)currentGrade].explosiveForce != 0)
                {
                    // With a radius of 0, the full force applies regardless of distance from the
                    // plate.
                    rb.AddExplosionForce(plateMag[(int)currentGrade].explosiveForce, plateTransform.position, 0f);
                    foreach (MeshCollider piece in rb.GetComponentsInChildren<MeshCollider>())
                    {
                        piece.enabled = true;
                    }
                    rb.useGravity = true;
                    // Checking for the first fragment makes each sound play once per scatter; with
                    // no fragments, neither sound plays.
                    if (rb == fragments[0])
                    {
                        AudioService.PlayUISound("CircuitLastCheckpointExplosion");
                    }
                }
                else if (rb == fragments[0])
                {
                    AudioService.PlayUISound("CircuitLastCheckpointExplosionFail");
                }
                if (plateMag[(int)currentGrade].explosionShardPartile != null)
                {
                    GameObject shardParticles = Instantiate(plateMag[(int)currentGrade].explosionShardPartile, rb.transform.position, Quaternion.identity);
                    // Parenting makes the shard particles follow each piece.
                    shardParticles.transform.parent = rb.transform;
                }
            }
            StartCoroutine(LightFade());
            foreach (ParticleSystem emitter in _stopOnSmash.GetComponentsInChildren<ParticleSystem>())
            {
                // Stops new particles from being emitted; ones already alive play out.
                emitter.enableEmission = false;
            }
            _wpObj.enabled = false;
        }

        public void ResetShards()
        {
            _wpObj.enabled = true;
            _glowLight.intensity = startingLightIntensity;
            foreach (ParticleSystem emitter in _stopOnSmash.GetComponentsInChildren<ParticleSystem>())
            {
                emitter.enableEmission = true;
            }
            // Uses the position saved when the last shake began.
            plateTransform.localPosition = plateOrigPosition;
            for (int i = 0; i < fragments.Length; ++i)
            {
                // Fragments return to their saved world positions but with identity local
                // rotation. Both velocities are zeroed so the pieces don't keep moving.
                fragments[i].transform.position = fragmentLoc[i];
                foreach (MeshCollider piece in fragments[i].GetComponentsInChildren<MeshCollider>())
                {
                    piece.enabled = false;
                }
                fragments[i].useGravity = false;
                fragments[i].transform.localRotation = Quaternion.identity;
                fragments[i].angularVelocity = Vector3.zero;
                fragments[i].velocity = Vector3.zero;
            }
        }

        IEnumerator WaitForShake(Action callback)
        {
            yield return new WaitForSeconds(plateMag[(int)currentGrade].plateShakeStartDelay);
            StartCoroutine(PlateShake(callback));
        }

        IEnumerator PlateShake(Action callback)
        {
            float timer = 0;
            // The shake is measured from the position at its start, and that position is also
            // stored for ResetShards.
            Vector3 OrigPosition = plateTransform.localPosition;
            plateOrigPosition = OrigPosition;
            // A duration of 0 skips the loop and goes straight to the final pose, so the division
            // below never sees 0.
            while (plateMag[(int)currentGrade].plateShakeDuration > timer)
            {
                // Only x moves, by the curve's value at timer/duration times the multiplier. For
                // example, a curve value of 0.5 with multiplier 0.2 offsets x by 0.1.
                plateTransform.localPosition = new Vector3(OrigPosition.x + plateMag[(int)currentGrade].plateShakeCurve.Evaluate(timer / plateMag[(int)currentGrade].plateShakeDuration) * plateMag[(int)currentGrade].plateShakeMultiplier, OrigPosition.y, OrigPosition.z);
                timer += Time.deltaTime;
                yield return null;
            }
            // The last pose uses the curve's value at 1, so a curve that ends at 0 leaves the
            // plate back in place.
            plateTransform.localPosition = new Vector3(OrigPosition.x + plateMag[(int)currentGrade].plateShakeCurve.Evaluate(1) * plateMag[(int)currentGrade].plateShakeMultiplier, OrigPosition.y, OrigPosition.z);

            if (plateMag[(int)currentGrade].explosionBurst != null)
            {
                Instantiate(plateMag[(int)currentGrade].explosionBurst, plateTransform.position, Quaternion.identity);
            }

            StartCoroutine(ForceDelay(callback));
        }

        IEnumerator LightFade()
        {
            float timer = 0;
            // Each step waits a frame before updating, so intensity reaches 0 after about
            // _lightFadeDuration. The line after the loop sets exactly 0, even when the duration
            // is 0.
            while (timer < _lightFadeDuration)
            {
                yield return null;
                timer += Time.deltaTime;
                _glowLight.intensity = Mathf.Lerp(startingLightIntensity, 0, timer / _lightFadeDuration);
            }
            _glowLight.intensity = 0;
        }

        IEnumerator ForceDelay(Action callback)
        {
            yield return new WaitForSeconds(plateMag[(int)currentGrade].forceDelay);
            ShardsScatter(callback);
        }
    }
}
