// Stand-in for the Unity engine's UI controls (UnityEngine.UI): Selectable.interactable, Button.onClick,
// Toggle (isOn raises onValueChanged when it changes; a ToggleGroup on the toggle's parent, or set as its
// group, turns the group's other toggles off first), InputField (text, onEndEdit) and Slider (value
// clamped to minValue..maxValue). A pointer click presses an interactable Button or flips a Toggle.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) onClick.Invoke(); }
	}

	public class ToggleGroup : UIBehaviour { }

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		ToggleGroup m_Group;
		public ToggleGroup group
		{
			get => m_Group ? m_Group : transform.parent ? transform.parent.GetComponent<ToggleGroup>() : null;
			set => m_Group = value;
		}

		bool m_IsOn;
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				var g = group;
				if (value && g)
					foreach (var t in g.transform.root.GetComponentsInChildren<Toggle>(true))
						if (t != this && t.group == g) t.isOn = false;
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable && !(isOn && group)) isOn = !isOn; }
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		string m_Text = "";
		public string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	public class Slider : Selectable
	{
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1;
		float m_Value;
		public float value { get => m_Value; set => m_Value = Math.Max(minValue, Math.Min(maxValue, value)); }
	}
}
