// Stand-in for UnityEngine.UI.Selectable/Navigation/ColorBlock/SpriteState: selection through the EventSystem, navigation by direction.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }

        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        static readonly List<Selectable> s_selectables = new List<Selectable>();
        bool m_interactable = true;
        bool m_selected;

        public static List<Selectable> allSelectables { get { s_selectables.RemoveAll(s => s == null); return s_selectables; } }

        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; }
        public SpriteState spriteState { get; set; }
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        /// <summary>
        /// Turning this off leaves the object selected here, while Unity clears the selection when
        /// the selected object stops being interactable.
        /// </summary>
        public bool interactable { get { return m_interactable; } set { m_interactable = value; } }

        /// <summary>
        /// Unity's check answers false under a CanvasGroup with interactable off and does not ask
        /// isActiveAndEnabled, but this ignores canvas groups and does ask it.
        /// </summary>
        public virtual bool IsInteractable() { return m_interactable && isActiveAndEnabled; }
        protected bool IsHighlighted() { return m_selected; }

        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData) { m_selected = true; }
        public virtual void OnDeselect(BaseEventData eventData) { m_selected = false; }

        // The input module's move: select the neighbour in that direction, if there is an active one.
        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: next = FindSelectableOnLeft(); break;
                case MoveDirection.Right: next = FindSelectableOnRight(); break;
                case MoveDirection.Up: next = FindSelectableOnUp(); break;
                case MoveDirection.Down: next = FindSelectableOnDown(); break;
            }
            if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
        }

        public virtual Selectable FindSelectableOnLeft() { return Neighbour(n => n.selectOnLeft, Vector3.left, Navigation.Mode.Horizontal); }
        public virtual Selectable FindSelectableOnRight() { return Neighbour(n => n.selectOnRight, Vector3.right, Navigation.Mode.Horizontal); }
        public virtual Selectable FindSelectableOnUp() { return Neighbour(n => n.selectOnUp, Vector3.up, Navigation.Mode.Vertical); }
        public virtual Selectable FindSelectableOnDown() { return Neighbour(n => n.selectOnDown, Vector3.down, Navigation.Mode.Vertical); }

        Selectable Neighbour(System.Func<Navigation, Selectable> pick, Vector3 dir, Navigation.Mode axis)
        {
            var nav = navigation;
            if (nav.mode == Navigation.Mode.Explicit) return pick(nav);
            if (nav.mode == Navigation.Mode.Automatic || nav.mode == axis) return FindSelectable(transform.rotation * dir);
            return null;
        }

        // Unity's rule: the nearest interactable selectable ahead in that direction, scored by dot / distance squared.
        public Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            // Unity measures from the point on this object's rect edge in that direction to each
            // other rect's centre, but here both ends are transform positions, so pivots and sizes
            // are ignored.
            Vector3 pos = transform.position;
            float best = float.NegativeInfinity;
            Selectable bestPick = null;
            foreach (var sel in allSelectables)
            {
                if (sel == this || sel == null || !sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None) continue;
                Vector3 vec = sel.transform.position - pos;
                float dot = Vector3.Dot(dir, vec);
                if (dot <= 0f) continue;
                float score = dot / vec.sqrMagnitude;
                if (score > best) { best = score; bestPick = sel; }
            }
            return bestPick;
        }

        protected override void OnEnable() { if (!s_selectables.Contains(this)) s_selectables.Add(this); }
        protected override void OnDisable() { s_selectables.Remove(this); }
    }
}
