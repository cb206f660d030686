// Stand-in for Unity's UI and EventSystems: Text, Image, Slider, Button, ScrollRect, UnityEvent, the
// pointer handler interfaces, and EventSystem.current.IsPointerOverGameObject (what the host says).
// Nothing is drawn; the host prints the texts.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class ScrollRect : MonoBehaviour
	{
		protected virtual void Start() { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}

namespace UnityEngine.Events
{
	/// <summary>Persistent listeners only (target and method name), so a copied object calls its copy.</summary>
	[Serializable]
	public class UnityEvent
	{
		List<Object> m_Targets = new List<Object>();
		List<string> m_Methods = new List<string>();
		/// <summary>Host surface: what the scene file would wire.</summary>
		public void AddPersistentListener(Object target, string methodName) { m_Targets.Add(target); m_Methods.Add(methodName); }
		public void Invoke()
		{
			for (int i = 0; i < m_Targets.Count; i++) if (m_Targets[i]) Engine.Call(m_Targets[i], m_Methods[i]);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

	public class EventSystem
	{
		public static EventSystem current { get; } = new EventSystem();
		/// <summary>Host surface: whether a touch now lies over UI.</summary>
		public bool pointerOverUI;
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
	}
}

namespace UnityEngine.Advertisements { public static class Advertisement { } }
namespace UnityEngine.Analytics { public static class AnalyticsEvent { } }
namespace UnityEngine.Purchasing.Security { public static class CrossPlatformValidator { } }
