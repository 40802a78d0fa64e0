/*
 * Lets callers read or set the colour of the Image on the same object, which is looked up in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Menu
{
    public class CollectableEntryUI : MonoBehaviour
    {
        private Image m_backgroundImage;

        /// <summary>
        /// Using this before Awake has run throws, as the image is not yet found.
        /// </summary>
        public Color Color
        {
            get
            {
                return m_backgroundImage.color;
            }
            set
            {
                m_backgroundImage.color = value;
            }
        }

        private void Awake()
        {
            m_backgroundImage = GetComponent<Image>();
        }
    }
}
