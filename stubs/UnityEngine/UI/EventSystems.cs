// Stand-in for UnityEngine.EventSystems (event data, handler interfaces, ExecuteEvents, EventSystem, EventTrigger).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public enum EventTriggerType
	{
		PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Select, BeginDrag, EndDrag, Submit
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped in this stub, whereas Unity's BaseEventData keeps
		/// it and reads the current input module and the selected object through it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		/// <summary>
		/// Only Left exists here; Unity's InputButton also has Right and Middle.
		/// </summary>
		public enum InputButton { Left }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public bool eligibleForClick { get; set; }
		public Vector2 position { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public abstract class BaseRaycaster : UIBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem cur;
		// Headless: an EventSystem object is made on first use when the scene has none.
		public static EventSystem current
		{
			get { if (cur == null) cur = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>(); return cur; }
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			// This stub only sends OnSelect to the new object and records nothing, so a null
			// selection does nothing. Unity's EventSystem also stores the object as
			// currentSelectedGameObject and sends OnDeselect to the object that was selected
			// before.
			if (selected != null) ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
		}

		// Every active raycast-target Graphic whose RectTransform box (around its world position) holds the point,
		// topmost (last in hierarchy order) first; objects under a CanvasGroup with blocksRaycasts off are skipped.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			Graphic[] all = FindObjectsOfType<Graphic>();
			for (int i = all.Length - 1; i >= 0; i--)
			{
				Graphic g = all[i];
				if (!g.raycastTarget || !g.IsActive() || !HeadlessUi.Reachable(g.gameObject) || !HeadlessUi.Contains(g.transform, eventData.position)) continue;
				raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
			}
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if (data != null && !(data is T)) throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
			return data as T;
		}
		static PointerEventData P(BaseEventData d) { return ValidateEventData<PointerEventData>(d); }

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(P(d));
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(P(d));
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(P(d));
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(P(d));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(P(d));
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(P(d));
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(P(d));
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(P(d));
		public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(P(d));
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
		public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

		static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			if (go == null || !go.activeInHierarchy) return new List<T>();
			return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
		}

		// Calls the function on every active, enabled handler of T on the object; true if there was one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> hs = Handlers<T>(target);
			foreach (T h in hs)
			{
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return hs.Count > 0;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject h = GetEventHandler<T>(root);
			if (h != null) Execute(h, eventData, callbackFunction);
			return h;
		}
	}

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, ISelectHandler, ISubmitHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }

		List<Entry> list;
		public List<Entry> triggers { get { return list ?? (list = new List<Entry>()); } }

		void Fire(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in triggers.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { Fire(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Fire(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Fire(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Fire(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Fire(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Fire(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Fire(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Fire(EventTriggerType.EndDrag, eventData); }
		public virtual void OnDrop(PointerEventData eventData) { Fire(EventTriggerType.Drop, eventData); }
		public virtual void OnSelect(BaseEventData eventData) { Fire(EventTriggerType.Select, eventData); }
		public virtual void OnSubmit(BaseEventData eventData) { Fire(EventTriggerType.Submit, eventData); }
	}
}
