// Stand-in for the game engine's UI, event and social modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.SocialPlatforms): only what the scripts call. Taps come from
// the host through EnginePlayer.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class InputField : MonoBehaviour
	{
		string value = string.Empty;
		public Text textComponent;
		public string text
		{
			get { return value; }
			set
			{
				this.value = value ?? string.Empty;
				if (textComponent != null) textComponent.text = this.value;
			}
		}
	}

	public class Button : MonoBehaviour, EventSystems.IPointerClickHandler
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
		public void OnPointerClick(EventSystems.PointerEventData eventData) { onClick.Invoke(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class EventSystem
	{
		public static EventSystem current { get; } = new EventSystem();

		// Reports the object tapped on this frame, if any.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			// The pointer position in eventData is ignored, unlike Unity, which raycasts at that
			// position.
			if (EnginePlayer.tapped != null) raycastResults.Add(new RaycastResult { gameObject = EnginePlayer.tapped });
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	public static class Social
	{
		/// <summary>
		/// Null until set, unlike Unity, which supplies a default platform, so localUser and the
		/// calls below fail here until Active is assigned.
		/// </summary>
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// The phone's other platform; this build never activates it.
	public class GameCenterPlatform { }
}
