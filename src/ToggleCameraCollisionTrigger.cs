/// <summary>
/// When a bread enters, sets its camera's OrbitCameraCollision modifier active per
/// EnableObstructionAvoidance, only if the play camera is an IntelligentCameraVertical and that
/// modifier is found.
/// </summary>
public class ToggleCameraCollisionTrigger : BreadTriggerVolume {
	public bool EnableObstructionAvoidance;

	protected override void OnBreadEnter (BreadControl bread)
	{
		base.OnBreadEnter (bread);

		var playCamera = bread.Camera.PlayCamera as IntelligentCameraVertical;

		OrbitCameraCollision obstructionAvoidance;
		if(playCamera != null && bread.Camera.FindModifier(out obstructionAvoidance)) {
			obstructionAvoidance.IsActive = EnableObstructionAvoidance;
		}

	}
}
