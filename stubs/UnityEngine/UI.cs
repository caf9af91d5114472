// Stand-in for the engine's UI components, UI events and event-system interfaces: they keep their
// values and call their listeners, nothing is drawn. Plain replacement so the game scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent<T>
	{
		readonly List<Action<T>> listeners_ = new List<Action<T>>();
		public void AddListener(Action<T> listener) { listeners_.Add(listener); }
		public void Invoke(T value)
		{
			foreach (Action<T> listener in listeners_.ToArray()) listener(value);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }

	public class PointerEventData
	{
		public int pointerId;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		/// <summary>
		/// The stub stores any number, while Unity's Image clamps fillAmount to the range 0 to 1.
		/// </summary>
		public float fillAmount = 1;
	}

	public class Button : Behaviour { }

	public class Slider : Behaviour
	{
		float value_;
		public float minValue = 0, maxValue = 1;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value
		{
			get { return value_; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == value_) return;
				value_ = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ToggleGroup : Behaviour
	{
		[NonSerialized] internal readonly List<Toggle> toggles_ = new List<Toggle>();
	}

	public class Toggle : Behaviour
	{
		bool isOn_;
		ToggleGroup group_;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public ToggleGroup group
		{
			get { return group_; }
			set
			{
				if (group_ != null) group_.toggles_.Remove(this);
				group_ = value;
				if (value != null) value.toggles_.Add(this);
			}
		}

		public bool isOn
		{
			get { return isOn_; }
			set
			{
				if (isOn_ == value) return;
				if (value && group_ != null)
					foreach (Toggle other in group_.toggles_.ToArray())
						if (other != this) other.isOn = false;
				isOn_ = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
