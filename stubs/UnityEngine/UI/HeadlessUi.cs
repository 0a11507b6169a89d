// Stand-in for the player's touch input on uGUI: the host's click/drag/type/show helpers, sent as Unity's input module would.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class HeadlessUi
	{
		static PointerEventData held;

		static T First<T>(GameObject go) { return go.GetComponents<T>().FirstOrDefault(); }
		static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }

		// Short UI state of one object, e.g. `text="Lv 3" isOn=True value=0.5 fill=0.25 interactable=False alpha=0`.
		public static string Describe(GameObject go)
		{
			List<string> s = new List<string>();
			Text t = First<Text>(go);
			if (t != null) s.Add("text=\"" + t.text + "\"");
			InputField i = First<InputField>(go);
			if (i != null) s.Add("input=\"" + i.text + "\"");
			Toggle tg = First<Toggle>(go);
			if (tg != null) s.Add("isOn=" + tg.isOn);
			Slider sl = First<Slider>(go);
			if (sl != null) s.Add("value=" + F(sl.value));
			Image im = First<Image>(go);
			if (im != null && im.fillAmount != 1f) s.Add("fill=" + F(im.fillAmount));
			Selectable se = First<Selectable>(go);
			if (se != null && !se.IsInteractable()) s.Add("interactable=False");
			CanvasGroup cg = First<CanvasGroup>(go);
			if (cg != null) s.Add("alpha=" + F(cg.alpha));
			return string.Join(" ", s);
		}

		// A touch can reach the object: it is active, no CanvasGroup above blocks raycasts, and the nearest GraphicRaycaster is on.
		internal static bool Reachable(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool rayFound = false;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.blocksRaycasts)) return false;
				GraphicRaycaster r = rayFound ? null : First<GraphicRaycaster>(t.gameObject);
				if (r != null) { if (!r.enabled) return false; rayFound = true; }
			}
			return true;
		}

		// A touch lands on the object through its raycast-target Graphics (hidden ones too: the headless scenes lay out
		// no art, so which one lies under the finger is not known). Where it holds Graphics and every one has raycasts
		// off (a skill stick's thumb while the skill cools down), no touch reaches it; with no Graphic it is touched as before.
		static bool Touchable(GameObject go)
		{
			Graphic[] g = go.GetComponentsInChildren<Graphic>(true);
			return g.Length == 0 || g.Any(x => x.raycastTarget);
		}

		// The screen point lies in the object's RectTransform box centred on its world position (100x100 without one).
		internal static bool Contains(Transform t, Vector2 p)
		{
			Vector2 size = t is RectTransform rt ? rt.sizeDelta : new Vector2(100f, 100f);
			Vector3 c = t.position, sc = t.lossyScale;
			return Mathf.Abs(p.x - c.x) <= Mathf.Abs(size.x * sc.x) / 2f && Mathf.Abs(p.y - c.y) <= Mathf.Abs(size.y * sc.y) / 2f;
		}

		static bool Each<T>(GameObject go, PointerEventData d, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
		{
			bool any = false;
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) any |= ExecuteEvents.Execute(t.gameObject, d, f);
			return any;
		}

		// Touch down on the object: pointer enter (the object and its parents), then pointer down to the nearest handler.
		static PointerEventData Press(GameObject go)
		{
			Vector2 pos = go.transform.position;
			RaycastResult hit = new RaycastResult { gameObject = go };
			PointerEventData d = new PointerEventData(EventSystem.current)
			{
				position = pos, pointerCurrentRaycast = hit, eligibleForClick = true
			};
			Each(go, d, ExecuteEvents.pointerEnterHandler);
			d.pointerPress = ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
			return d;
		}

		// Touch up: pointer up, click (when not dragged and the press handler also takes clicks), drop, end drag, pointer exit.
		static void Lift(PointerEventData d)
		{
			GameObject go = d.pointerCurrentRaycast.gameObject;
			if (d.pointerPress != null) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
			if (d.eligibleForClick && d.pointerPress != null && d.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go))
				ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
			if (d.dragging)
			{
				ExecuteEvents.ExecuteHierarchy(go, d, ExecuteEvents.dropHandler);
				if (d.pointerDrag != null) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler);
			}
			Each(go, d, ExecuteEvents.pointerExitHandler);
			d.pointerPress = d.pointerDrag = null;
			d.dragging = false;
		}

		static bool Handled(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponents<Component>().Any(c => c is IEventSystemHandler && (!(c is Behaviour b) || b.isActiveAndEnabled))) return true;
			return false;
		}

		// Tap on the object (enter, down, up, click, exit). False if it is unreachable or nothing on it or above takes pointer events.
		public static bool Click(GameObject go)
		{
			Release();
			if (!Reachable(go) || !Touchable(go)) return false;
			bool any = Handled(go);
			Lift(Press(go));
			return any;
		}

		// Press on the object, begin drag, drag by delta, then lift (end drag) unless hold; a held drag continues on the next
		// Drag of the same object and ends with Release (or any Click/Drag of another object).
		public static bool Drag(GameObject go, Vector2 delta, bool hold = false)
		{
			if (held == null || held.pointerCurrentRaycast.gameObject != go)
			{
				Release();
				if (!Reachable(go) || !Touchable(go)) return false;
				held = Press(go);
			}
			PointerEventData d = held;
			bool any = d.pointerDrag != null;
			d.position += delta;
			if (!d.dragging && d.pointerDrag != null)
			{
				ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler);
				d.dragging = true;
				d.eligibleForClick = false;
				if (d.pointerPress != d.pointerDrag)
				{
					if (d.pointerPress != null) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
					d.pointerPress = null;
				}
			}
			if (d.dragging) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
			if (!hold) Release();
			return any;
		}

		// Lifts a held drag.
		public static void Release()
		{
			if (held == null) return;
			PointerEventData d = held;
			held = null;
			Lift(d);
		}

		// Types into the object's InputField: sets text (onValueChanged if changed), then onEndEdit. False if none or not interactable.
		public static bool Type(GameObject go, string text)
		{
			InputField f = go != null ? First<InputField>(go) : null;
			if (f == null || !f.IsActive() || !f.IsInteractable()) return false;
			f.text = text;
			f.onEndEdit.Invoke(f.text);
			return true;
		}

		public static void Reset() { held = null; }
	}
}
