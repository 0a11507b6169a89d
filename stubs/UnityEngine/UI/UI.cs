// Stand-in for UnityEngine.UI (uGUI widgets: graphics, selectables and their events; no rendering or layout).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual bool raycastTarget { get; set; } = true;
	}
	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string txt = "";
		public virtual string text { get { return txt; } set { txt = value ?? ""; } }
	}

	public class Image : MaskableGraphic
	{
		float fill = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public bool interactable { get; set; } = true;
		// Interactable unless switched off here or by a CanvasGroup above.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>()) if (g.enabled && !g.interactable) return false;
			return true;
		}
		/// <summary>
		/// In this stub a press selects the object whatever pointer button it comes from, but
		/// Unity's Selectable ignores a press that is not the left button.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		ToggleGroup grp;

		public ToggleGroup group
		{
			get { return grp; }
			set
			{
				grp?.toggles.Remove(this);
				grp = value;
				if (grp == null) return;
				if (!grp.toggles.Contains(this)) grp.toggles.Add(this);
				if (on && IsActive()) grp.NotifyToggleOn(this);
			}
		}
		public bool isOn { get { return on; } set { Set(value, true); } }
		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

		// As Unity: in an active group the last toggle on stays on unless allowSwitchOff; turning one on turns the others off.
		void Set(bool value, bool send)
		{
			if (on == value) return;
			on = value;
			if (grp != null && grp.isActiveAndEnabled && IsActive() && (on || (!grp.AnyTogglesOn() && !grp.allowSwitchOff)))
			{
				on = true;
				grp.NotifyToggleOn(this, send);
			}
			if (send) onValueChanged.Invoke(on);
		}
		void Flip() { if (IsActive() && IsInteractable()) isOn = !isOn; }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Flip(); }
		public virtual void OnSubmit(BaseEventData eventData) { Flip(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }
		/// <summary>
		/// This stub accepts a toggle that is not in the group without a check, but Unity's
		/// ToggleGroup throws an ArgumentException for it.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
		}
		public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		float min, max = 1f, val;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get { return min; } set { if (min == value) return; min = value; Set(val, true); } }
		public float maxValue { get { return max; } set { if (max == value) return; max = value; Set(val, true); } }
		public float value { get { return val; } set { Set(value, true); } }
		void Set(float input, bool send)
		{
			float v = Mathf.Clamp(input, min, max);
			if (val == v) return;
			val = v;
			if (send) onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		float val;
		/// <summary>
		/// Setting the value here only clamps it, but Unity's Scrollbar also raises onValueChanged
		/// when the value changes.
		/// </summary>
		public float value { get { return val; } set { val = Mathf.Clamp01(value); } }
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		string txt = "";
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public int characterLimit { get; set; }
		// Setting the text applies characterLimit and fires onValueChanged when it changed.
		public string text
		{
			get { return txt; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == txt) return;
				txt = v;
				onValueChanged.Invoke(txt);
			}
		}
	}

	public abstract class LayoutGroup : UIBehaviour { }
	/// <summary>
	/// This stub lays out no children, but in Unity the grid places its child RectTransforms in
	/// cells.
	/// </summary>
	public class GridLayoutGroup : LayoutGroup { }
	public class GraphicRaycaster : BaseRaycaster { }
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
