/*
 * A test destruction cutscene for the ironing board. DestructionCinematicStart takes control away
 * from the player by re-enabling AlignTransform and disabling ship control, then swaps the visible
 * object sets. DoTestCinematic also makes the bread kinematic and invincible, and it sets the
 * Animator flag that plays the sequence. The other methods hide the bread or the board, set toast
 * coverage and play or stop 3D sounds at given transforms.
 */
using UnityEngine;
using Assets.Scripts.Core;
using ZenriVik;

public class IroningboardDestruction : MonoBehaviour {

    [SerializeField]
    GameObject _breadSlice;

    [SerializeField]
    GameObject[] _cinematicObjectsToHide;

    [SerializeField]
    GameObject[] _cinematicObjectsToShow;

    [SerializeField]
    string _buildupAudio;

    [SerializeField]
    Transform _buildupAudioXform;

    [SerializeField]
    string _epicExplosionAudio;

    [SerializeField]
    Transform _epicExplosionAudioXform;

    [SerializeField]
    GameObject _ironingboard;

    /// <summary>
    /// Set only by AudioBuildUp, so StopAudioBuildUp must run after it.
    /// </summary>
    IAudioHandle buildupHandle;

    [ExposedMethod("DoTestCinematic")]
    public string doTestCinematic = "Test ironingboard Destruction";

    /// <summary>
    /// This is the reverse of the intro hand-off in IntroCinematicComplete. It shows objects before
    /// it hides them, so an object in both lists ends up hidden.
    /// </summary>
    public void DestructionCinematicStart()
    {   
        _breadSlice.GetComponent<AlignTransform>().enabled = true;
        _breadSlice.GetComponent<PlayerShipControlWithRoll>().enabled = false;

        foreach (GameObject go in _cinematicObjectsToShow)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in _cinematicObjectsToHide)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// An animation event to hide bread so the boardbreak is more obvious
    /// </summary>
    public void HideBread()
    {
        _breadSlice.SetActive(false);
    }

    /// <summary>
    /// An animation event to set the bread's toast coverage
    /// </summary>
    public void SetToast()
    {
        LTGame.Instance.Bread.health.coverage = 11.22f;
    }

    /// <summary>
    /// The physics and invincibility changes come first, before the Animator flag starts the
    /// sequence and the control swap happens.
    /// </summary>
    void DoTestCinematic()
    {
        LTGame.Instance.Bread.Model.IsKinematic = true;
        LTGame.Instance.Bread.health.edibility.OnTouchedInvincibilityCheat();
        GetComponent<Animator>().SetBool("IroningboardDed", true);
        DestructionCinematicStart();
    }

    void AudioBuildUp()
    {
        buildupHandle = GameServices.Get<IAudioService>().Play3DSoundAtPosition(_buildupAudio, _buildupAudioXform.position);
    }

    /// <summary>
    /// Called to stop buildup audio from within an animation event if required
    /// </summary>
    void StopAudioBuildUp()
    {
        buildupHandle.StopAndDestroy();
    }

    /// <summary>
    /// No handle is kept, so this sound cannot be stopped from here.
    /// </summary>
    void AudioEpicExplosion()
    {
        GameServices.Get<IAudioService>().Play3DSoundAtPosition(_epicExplosionAudio, _epicExplosionAudioXform.position);
    }

    void HideIroningBoard()
    {
        _ironingboard.SetActive(false);
    }

}
