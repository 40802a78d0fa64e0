/*
 * Drives one checkpoint's visuals on top of the base trigger logic. Activation reveals the plate,
 * spawns an effect and turns lights on; highlighting shows the next-target particles and shadow
 * plate; claiming smashes the plate and fades the lights over one second; deactivation turns
 * lights off and conceals the plate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Edit;

public class CheckpointMarkup : CheckpointMarkupBase {

	public CheckpointPlate Plate;

	public ParticleSystem ActivateCheckpointPrefab;
	public ParticleSystem ActiveParticles;
	public ParticleSystem NextCheckpoint;
	public MeshRenderer ShadowPlate;
	public Light[] Lights;

	[ExposedMethod("HighlightAsNext")]
	public string TestHighlightAsNext = "Highlight as Next";

	public override void Activate ()
	{
		// Setting IsActive through the base keeps the trigger claimable once shown.
		base.Activate();
		NextCheckpoint.Stop(true);
		ShadowPlate.enabled = false;
		this.gameObject.SetActive(true);
		ActiveParticles.Play();

		// Spawns a separate effect copy at the plate; it is not kept or removed here.
		Instantiate(ActivateCheckpointPrefab, Plate.transform.position, Quaternion.identity);

		Plate.Reveal();

		foreach(var light in Lights) {
			light.enabled = true;
		}

	}

	public override void HighlightAsNext ()
	{
		ActiveParticles.Stop();
		NextCheckpoint.Play(true);
		ShadowPlate.enabled = true;
	}

	public override void Claim ()
	{
		// Unity runs coroutines only on active objects, so this needs the checkpoint to be active.
		StartCoroutine(ClaimRoutine ());
	}

	IEnumerator ClaimRoutine ()
	{
		ActiveParticles.Stop();
		Plate.Claim();

		float time = 0;
		float duration = 1;

		// Fades intensity linearly from 1 to 0: at 0.25 s of 1 s, pct is 0.25 and intensity 0.75;
		// Clamp01 stops the last frame going below 0.
		while(time < duration) {
			time += Time.deltaTime;

			var pct = Mathf.Clamp01(time/duration);

			foreach(var light in Lights) {
				light.intensity = 1-pct;
			}

			yield return null;
		}

		foreach(var light in Lights) {
			light.enabled = false;
		}
	}

	public override void Deactivate ()
	{
		base.Deactivate();

		foreach(var light in Lights) {
			light.enabled = false;
		}

		Plate.Conceal();
	}
}
