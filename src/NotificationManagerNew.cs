using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the messages on screen, each for its visibleTime seconds, from two queues: the
/// "sametime" ones all at once (each leaves when its own time is up), the "oneattime" ones after
/// each other. A message of high priority goes before the normal ones still waiting. A message
/// plays its sound when it appears. The manager puts itself into the level with the first message.
/// </summary>
public class NotificationManagerNew : MonoBehaviour
{
	private const string sameTimeQueue = "sametime";
	private const string oneAtTimeQueue = "oneattime";

	/// <summary>Size in pixels of a message's label, centred on its point.</summary>
	private const float labelWidth = 300.0f;
	private const float labelHeight = 30.0f;

	private static NotificationManagerNew instance;
	private static Dictionary<string, List<NotificationMessage>> queues = new Dictionary<string, List<NotificationMessage>>();

	/// <summary>The messages on screen and the seconds each has left.</summary>
	private List<NotificationMessage> shown = new List<NotificationMessage>();
	private List<float> timeLeft = new List<float>();
	private NotificationMessage oneAtTimeShown;

	public static void AddNotificationMessageToQueue(string queueName, NotificationMessage message)
	{
		if (instance == null)
		{
			new GameObject("NotificationManager").AddComponent<NotificationManagerNew>();
		}
		List<NotificationMessage> queue;
		if (!queues.TryGetValue(queueName, out queue))
		{
			queue = new List<NotificationMessage>();
			queues[queueName] = queue;
		}
		if (message.priority == NotificationMessage.MessagePriority.High)
		{
			int firstNormal = 0;
			while (firstNormal < queue.Count && queue[firstNormal].priority == NotificationMessage.MessagePriority.High)
			{
				firstNormal++;
			}
			queue.Insert(firstNormal, message);
		}
		else
		{
			queue.Add(message);
		}
	}

	void Awake()
	{
		// Messages of a level that is gone are not shown in the next one.
		instance = this;
		queues.Clear();
	}

	void Update()
	{
		for (int i = shown.Count - 1; i >= 0; i--)
		{
			timeLeft[i] -= Time.deltaTime;
			if (timeLeft[i] <= 0.0f)
			{
				if (shown[i] == oneAtTimeShown)
				{
					oneAtTimeShown = null;
				}
				shown.RemoveAt(i);
				timeLeft.RemoveAt(i);
			}
		}

		List<NotificationMessage> queue;
		if (queues.TryGetValue(sameTimeQueue, out queue))
		{
			while (queue.Count > 0)
			{
				Show(queue[0]);
				queue.RemoveAt(0);
			}
		}
		if (oneAtTimeShown == null && queues.TryGetValue(oneAtTimeQueue, out queue) && queue.Count > 0)
		{
			oneAtTimeShown = queue[0];
			queue.RemoveAt(0);
			Show(oneAtTimeShown);
		}
	}

	private void Show(NotificationMessage message)
	{
		shown.Add(message);
		timeLeft.Add(message.visibleTime);
		if (!string.IsNullOrEmpty(message.soundName))
		{
			AudioClip clip = (AudioClip)Resources.Load("Sounds/" + message.soundName, typeof(AudioClip));
			AudioSource.PlayClipAtPoint(clip, Vector3.zero, GameSettings.audioEffectVolume);
		}
	}

	void OnGUI()
	{
		foreach (NotificationMessage message in shown)
		{
			Vector2 point = ScreenPoint(message);
			GUI.Label(new Rect(point.x - labelWidth * 0.5f, point.y - labelHeight * 0.5f, labelWidth, labelHeight), message.text);
		}
	}

	/// <summary>
	/// Where the message sits in GUI pixels (from the top left): a screen position is given in
	/// percent of the screen; a level position is where the main camera sees it.
	/// </summary>
	private Vector2 ScreenPoint(NotificationMessage message)
	{
		if (message.isScreenPosition)
		{
			return new Vector2(message.position.x * 0.01f * Screen.width, message.position.y * 0.01f * Screen.height);
		}
		Camera camera = Camera.main;
		if (camera == null)
		{
			return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		}
		Vector3 screen = camera.WorldToScreenPoint(message.position);
		return new Vector2(screen.x, Screen.height - screen.y);
	}
}
