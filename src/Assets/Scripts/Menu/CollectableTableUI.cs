/*
 * Finds all CollectableEntryUI entries under this object, paints them in the uncollected colour,
 * and recolours one by index once collected.
 */
using UnityEngine;

namespace Assets.Scripts.Menu
{
    public class CollectableTableUI : MonoBehaviour
    {
        public Color UncollectedColor;
        public Color CollectedColor;

        [ExposedMethod("MarkCollected")]
        public string TestCollect = "Collect Entry";

        private CollectableEntryUI[] m_entries;

        /// <summary>
        /// entry indexes the children in GetComponentsInChildren order; an out-of-range index
        /// throws.
        /// </summary>
        public void MarkCollected(int entry)
        {
            m_entries[entry].Color = CollectedColor;
        }

        private void Awake()
        {
            m_entries = GetComponentsInChildren<CollectableEntryUI>();
        }

        private void Start()
        {
            foreach(CollectableEntryUI entry in m_entries)
            {
                entry.Color = UncollectedColor;
            }
        }
    }
}
