/*
 * Chooses, each frame, which tutorial note volume the depth-of-field effect focuses on. Among the
 * volumes that hold the player bread, the one nearest the bread's root body wins if its focus
 * point is roughly on screen; otherwise focus returns to the bread itself.
 */
using System.Collections.Generic;
using ZenriVik;
using UnityEngine;

public class TutorialBread : MonoBehaviour
{
    public BreadModel Model;
    private List<TutorialNoteVolume> _noteVolumes = new List<TutorialNoteVolume>();
    private TutorialNoteVolume _activeNodeVolume;
    public TutorialNoteVolume ActiveNodeVolume
    {
        get
        {
            return _activeNodeVolume;
        }
        set
        {
            _activeNodeVolume = value;
            // Null means no note is active, so focus falls back to the bread's root rigidbody.
            if (value != null)
            {
                LTGame.Instance.DoFTarget.Target = value.DepthOfFieldTarget;
            }
            else
            {
                LTGame.Instance.DoFTarget.Target = Model.RootRigidbody.transform;
            }
        }
    }

    void Start()
    {
        //find all the tutorial node volumes in the scene
        _noteVolumes.AddRange(FindObjectsOfType<TutorialNoteVolume>());
    }

    void Update()
    {
        // Volumes are gathered only once in Start, so volumes created later are never considered.
        var validVolumes = _noteVolumes.FindAll(volume => volume.ContainsPlayerBread);
        if (validVolumes.Count == 0)
        {
            ActiveNodeVolume = null;
            return;
        }
        //sort list by distance
        validVolumes.Sort(delegate(TutorialNoteVolume volume, TutorialNoteVolume noteVolume)
        {
            return volume.transform.position.DistanceTo(Model.RootRigidbody.transform.position).CompareTo(
                noteVolume.transform.position.DistanceTo(Model.RootRigidbody.transform.position));
        });
        //take the nearest volume.
        var nearestVolume = validVolumes[0];
        var position = Camera.main.WorldToViewportPoint(nearestVolume.DepthOfFieldTarget.position);
        // Accepts points up to 0.2 viewport units past each edge, so a target slightly off screen,
        // such as x = 1.1, still counts as visible.
        var viewportPoint = (position.x > -0.2f && position.x < 1.2f && position.y > -0.2f && position.y < 1.2f);
        ActiveNodeVolume = viewportPoint ? nearestVolume : null;
    }
}
