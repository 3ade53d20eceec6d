// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.EventSystems): components keep their state and listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
    public enum MoveDirection { Left, Up, Right, Down }
    public class BaseEventData
    {
        protected EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public bool used { get; private set; }
        public void Use() => used = true;
    }
    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<ISelectHandler> selectHandler => (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler => (h, e) => h.OnDeselect(e);
        public static EventFunction<ISubmitHandler> submitHandler => (h, e) => h.OnSubmit(e);
        public static EventFunction<ICancelHandler> cancelHandler => (h, e) => h.OnCancel(e);
        public static EventFunction<IMoveHandler> moveHandler => (h, e) => h.OnMove((AxisEventData)e);
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            var hs = target.GetComponents<T>().Where(h => h is Behaviour b && b.isActiveAndEnabled).ToArray();
            foreach (var h in hs) functor(h, eventData);
            return hs.Length > 0;
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public abstract void Process();
    }
    public class StandaloneInputModule : BaseInputModule
    {
        // Navigation from the Input axes/buttons: a move on the axis's push, repeated while held.
        Vector2 lastMove; float nextMove;
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";
        public float repeatDelay { get; set; } = 0.5f;
        public float inputActionsPerSecond { get; set; } = 10;
        GameObject Selected => eventSystem?.currentSelectedGameObject;
        /// <summary>
        /// Unlike Unity's StandaloneInputModule, which goes on to process mouse and touch events,
        /// this Process handles only the selected object's update, move, submit and cancel.
        /// </summary>
        public override void Process()
        {
            bool used = SendUpdateEventToSelectedObject();
            if (eventSystem.sendNavigationEvents)
            {
                if (!used) used |= SendMoveEventToSelectedObject();
                if (!used) SendSubmitEventToSelectedObject();
            }
        }
        protected bool SendUpdateEventToSelectedObject()
        {
            if (Selected == null) return false;
            var data = new BaseEventData(eventSystem);
            // Handlers are called straight off the components, disabled ones included, whereas
            // Unity sends this through ExecuteEvents, which skips components that are not active
            // and enabled.
            foreach (var h in Selected.GetComponents<IUpdateSelectedHandler>()) h.OnUpdateSelected(data);
            return data.used;
        }
        protected bool SendMoveEventToSelectedObject()
        {
            var v = new Vector2(Input.GetAxisRaw(horizontalAxis), Input.GetAxisRaw(verticalAxis));
            if (Input.GetButton(horizontalAxis) && v.x == 0) v.x = 1;
            if (Input.GetButton(verticalAxis) && v.y == 0) v.y = 1;
            bool fresh = v != lastMove; lastMove = v;
            if (v == Vector2.zero || (!fresh && Time.unscaledTime < nextMove)) return false;
            nextMove = Time.unscaledTime + (fresh ? repeatDelay : 1 / inputActionsPerSecond);
            var data = new AxisEventData(eventSystem) { moveVector = v, moveDir = Mathf.Abs(v.x) > Mathf.Abs(v.y) ? (v.x > 0 ? MoveDirection.Right : MoveDirection.Left) : (v.y > 0 ? MoveDirection.Up : MoveDirection.Down) };
            ExecuteEvents.Execute(Selected, data, ExecuteEvents.moveHandler);
            return data.used;
        }
        protected bool SendSubmitEventToSelectedObject()
        {
            if (Selected == null) return false;
            var data = new BaseEventData(eventSystem);
            if (Input.GetButtonDown(submitButton)) ExecuteEvents.Execute(Selected, data, ExecuteEvents.submitHandler);
            if (Input.GetButtonDown(cancelButton)) ExecuteEvents.Execute(Selected, data, ExecuteEvents.cancelHandler);
            return data.used;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject selected;
        public bool sendNavigationEvents { get; set; } = true;
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject => selected;
        public bool alreadySelecting { get; private set; }
        protected virtual void OnEnable() { if (current == null) current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }
        protected virtual void Start() { if (selected == null && firstSelectedGameObject != null) SetSelectedGameObject(firstSelectedGameObject); }
        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject obj, BaseEventData pointer)
        {
            if (alreadySelecting || obj == selected) return;
            alreadySelecting = true;
            ExecuteEvents.Execute(selected, pointer, ExecuteEvents.deselectHandler);
            selected = obj;
            ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            alreadySelecting = false;
        }
        protected virtual void Update() { if (current == this) GetComponent<BaseInputModule>()?.Process(); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }
    public abstract class MaskableGraphic : Graphic
    {
    }
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => _override ?? sprite; set => _override = value; }
        Sprite _override;
    }
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public struct Navigation
    {
        /// <summary>
        /// Unity's Mode also has Horizontal = 1 and Vertical = 2, of which Automatic is the union;
        /// they are absent here, so automatic navigation searches whichever direction is asked.
        /// </summary>
        [Flags] public enum Mode { None = 0, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler, IMoveHandler
    {
        /// <summary>
        /// The live list itself is exposed here, while Unity's allSelectablesArray returns a fresh
        /// copy, so a caller that adds or removes entries changes what Find searches.
        /// </summary>
        public static readonly List<Selectable> allSelectablesArray = new List<Selectable>();
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Graphic targetGraphic { get; set; }
        protected virtual void Awake() { if (targetGraphic == null) targetGraphic = GetComponent<Graphic>(); }
        protected virtual void OnEnable() { allSelectablesArray.Add(this); }
        protected virtual void OnDisable() { allSelectablesArray.Remove(this); }
        public virtual bool IsInteractable() => interactable && isActiveAndEnabled;
        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnMove(AxisEventData eventData)
        {
            var next = eventData.moveDir switch { MoveDirection.Up => FindSelectableOnUp(), MoveDirection.Down => FindSelectableOnDown(), MoveDirection.Left => FindSelectableOnLeft(), MoveDirection.Right => FindSelectableOnRight(), _ => null };
            if (next != null) { next.Select(); eventData.Use(); }
        }
        /// <summary>
        /// Unity scores candidates from the edges of each rect and honours Horizontal and Vertical
        /// modes; this stub measures only between transform positions and picks the smallest
        /// squared distance divided by the forward component.
        /// </summary>
        Selectable Find(Vector3 dir, Selectable explicitTarget)
        {
            if (navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
            if (navigation.mode == Navigation.Mode.None) return null;
            Selectable best = null; float bestScore = float.MaxValue;
            foreach (var s in allSelectablesArray)
            {
                if (s == this || !s.IsInteractable() || s.navigation.mode == Navigation.Mode.None) continue;
                var d = s.transform.position - transform.position; var dot = Vector3.Dot(dir, d);
                if (dot <= 0) continue;
                var score = d.sqrMagnitude / dot;
                if (score < bestScore) { bestScore = score; best = s; }
            }
            return best;
        }
        public virtual Selectable FindSelectableOnUp() => Find(Vector3.up, navigation.selectOnUp);
        public virtual Selectable FindSelectableOnDown() => Find(Vector3.down, navigation.selectOnDown);
        public virtual Selectable FindSelectableOnLeft() => Find(Vector3.left, navigation.selectOnLeft);
        public virtual Selectable FindSelectableOnRight() => Find(Vector3.right, navigation.selectOnRight);
    }

    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        void Press() { if (IsInteractable()) onClick.Invoke(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, ISubmitHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool _on;
        public bool isOn { get => _on; set => Set(value, true); }
        void Set(bool value, bool notify)
        {
            if (_on == value) return;
            _on = value;
            if (notify) onValueChanged.Invoke(value);
        }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsInteractable()) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Unity's Slider.Direction also has BottomToTop, which is missing here.
        /// </summary>
        public enum Direction { LeftToRight, RightToLeft, TopToBottom }
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public Direction direction { get; set; }
        /// <summary>
        /// With no public minValue, maxValue or wholeNumbers as Unity's Slider has, the range stays
        /// 0 to 1 and rounding never turns on, so OnMove steps by 0.1.
        /// </summary>
        float _min, _max = 1, _value;
        bool _whole;
        public float value { get => _value; set => Set(value, true); }
        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, Mathf.Min(_min, _max), Mathf.Max(_min, _max));
            if (_whole) v = Mathf.Round(v);
            if (v == _value) return;
            _value = v;
            if (notify) onValueChanged.Invoke(v);
        }
        public override void OnMove(AxisEventData eventData)
        {
            if (!IsInteractable()) { base.OnMove(eventData); return; }
            float step = _whole ? 1 : (_max - _min) * 0.1f;
            bool horizontal = direction == Direction.LeftToRight || direction == Direction.RightToLeft;
            bool reverse = direction == Direction.RightToLeft || direction == Direction.TopToBottom;
            var dir = eventData.moveDir;
            if (horizontal && (dir == MoveDirection.Left || dir == MoveDirection.Right)) value += (dir == MoveDirection.Right ^ reverse) ? step : -step;
            else if (!horizontal && (dir == MoveDirection.Up || dir == MoveDirection.Down)) value += (dir == MoveDirection.Up ^ reverse) ? step : -step;
            else base.OnMove(eventData);
        }
    }

}

