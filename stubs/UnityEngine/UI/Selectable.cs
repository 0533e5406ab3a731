// Engine stand-in: uGUI selectables (Selectable, Button, Toggle, ToggleGroup, Dropdown).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor;
		public Color disabledColor;
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, ISelectHandler
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };

		/// <summary>
		/// Only the field counts, unlike Unity, which also honours parent CanvasGroups.
		/// </summary>
		public virtual bool IsInteractable()
		{
			return interactable;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}

		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] private ToggleGroup m_Group;
		[SerializeField] private bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			// Turning off the only toggle that is on in a group leaves none on, unlike Unity,
			// which keeps it on when the group disallows switching off.
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (value && m_Group != null && IsActive())
					m_Group.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				ToggleGroup old = m_Group;
				if (old != null)
					old.UnregisterToggle(this);
				m_Group = value;
				if (value != null && IsActive())
				{
					value.RegisterToggle(this);
					if (value != old && m_IsOn)
						value.NotifyToggleOn(this);
				}
			}
		}

		protected override void OnEnable()
		{
			if (m_Group != null)
				m_Group.RegisterToggle(this);
		}

		protected override void OnDisable()
		{
			if (m_Group != null)
				m_Group.UnregisterToggle(this);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
				return;
			if (!m_IsOn || m_Group == null || m_Group.allowSwitchOff)
				isOn = !m_IsOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		private List<Toggle> toggles = new List<Toggle>();

		public void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
				toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}

		/// <summary>
		/// A toggle outside the group is not rejected, unlike Unity, which throws
		/// ArgumentException.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle)
					t.isOn = false;
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		public DropdownEvent onValueChanged = new DropdownEvent();
		[SerializeField] private int m_Value;

		public int value
		{
			get { return m_Value; }
			// Unlike Unity, the value is not clamped to the option count and nothing is redrawn.
			set
			{
				if (m_Value == value)
					return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
