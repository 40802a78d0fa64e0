// Stand-in for UnityEngine.EventSystems.BaseInputModule/StandaloneInputModule: keyboard navigation only (move, submit).
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
        public abstract void Process();
    }

    /// <summary>
    /// Unity's default input settings: the "Horizontal"/"Vertical" axes (arrow keys, WASD) send a move to the selected
    /// object when pressed and again after a 0.5 s hold, ten a second; "Submit" (Return, keypad Enter, Space) sends submit.
    /// </summary>
    public class StandaloneInputModule : BaseInputModule
    {
        public float inputActionsPerSecond { get; set; } = 10f;
        public float repeatDelay { get; set; } = 0.5f;

        Vector2 m_lastMove;
        float m_nextMoveTime;
        int m_repeats;

        public override void Process()
        {
            var selected = eventSystem.currentSelectedGameObject;
            if (selected == null) { m_lastMove = Vector2.zero; return; }
            if (!SendMoveEvent(selected) && SubmitPressed())
                ExecuteEvents.Execute(selected, new BaseEventData(eventSystem), ExecuteEvents.submitHandler);
        }

        static bool SubmitPressed()
        {
            return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space);
        }

        bool SendMoveEvent(GameObject selected)
        {
            var move = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            if (move == Vector2.zero) { m_lastMove = move; m_repeats = 0; return false; }
            bool changed = move != m_lastMove;
            m_lastMove = move;
            float now = Time.unscaledTime;
            if (!changed && now < m_nextMoveTime) return false;
            m_repeats = changed ? 0 : m_repeats + 1;
            m_nextMoveTime = now + (m_repeats == 0 ? repeatDelay : 1f / inputActionsPerSecond);

            var data = new AxisEventData(eventSystem) { moveVector = move };
            data.moveDir = Mathf.Abs(move.x) > Mathf.Abs(move.y)
                ? (move.x > 0f ? MoveDirection.Right : MoveDirection.Left)
                : (move.y > 0f ? MoveDirection.Up : MoveDirection.Down);
            ExecuteEvents.Execute(selected, data, ExecuteEvents.moveHandler);
            return true;
        }
    }
}
