using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Each frame, activates the objects listed for the current control-scheme preference and
/// deactivates those listed under other schemes, skipping null entries.
/// </summary>
public class ToggleActiveGoByControlScheme : MonoBehaviour {

    [SerializeField]
	private List<ControlSchemeEntry> Entries = new List<ControlSchemeEntry>();

    [System.Serializable]
    public class ControlSchemeEntry
    {
        public ZenriVik.ControlSchemes Scheme;
        public List<GameObject> GOs = new List<GameObject>();
    }

	protected void Update() {
        var scheme = ZenriVik.Preferences.ControlScheme;

        foreach (var entry in this.Entries)
        {
            // An object listed under several entries ends up in the state set by the last entry
            // that lists it.
            var inScheme = scheme == entry.Scheme;

            foreach (var go in entry.GOs.Where(go => go != null))
            {
                go.SetActive(inScheme);
            }
        }
	}
}
