/*
 * Points the player's camera at a bread. Outside free-roam mode, Start copies the custom camera's
 * POV onto the bread's play camera at once and again half a second later.
 * SetCameraTargetToFreeRoamBread takes a bread of the selected type from the pool and makes it the
 * current level's bread.
 */
using ZenriVik.Progression;
using UnityEngine;
using Engine;

public class PlayableBread : MonoBehaviour {

	[HideInInspector]
	public BreadTypeAsset BreadType;

	public BreadControl Bread;
	public CameraBase CustomCamera;
	public FreeRoamBreadPool BreadPool;

    private BreadControl _bread;


    [ExposedMethod("SetPOV")]
	public string TestSetPOV = "Set Player Camera POV";

    public void SetCameraTargetToFreeRoamBread()
    {
        EnsureFreeRoamBreadInitialized();

        ZenriVik.LTGame.Instance.CurrentLevel.Bread = Bread;
    }

	#region FreeRoamInstantiation
	public void EnsureFreeRoamBreadInitialized ()
    {
		if(BreadPool != null)
        {
			var bread = BreadPool.EnableBread (GameManager.Instance._selectedFreeRoamBreadType);
			Bread = bread;
        }
    }
	#endregion

    // Use this for initialization
    void Start()
    {
		//dont do anything if we are FreeRoaming
        if (ZenriVik.LTGame.Instance.SceneManager.LoadedLTGameMode == LTGameMode.FreeRoam)
            return;

        if (Bread != null && CustomCamera != null)
        {
			SetPOV ();
			// Invoke looks the method up by its name, so renaming SetPOV breaks this call.
			Invoke ("SetPOV", 0.5f);
        }
    }

	public void SetPOV()
	{
		Bread.Camera.PlayCamera.POV = CustomCamera.POV.Clone();
	}		
}
