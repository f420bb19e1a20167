using UnityEngine;

/// <summary>
/// A message shown on screen for visibleTime seconds: its text, where it appears, whether it
/// sits on the screen (isScreenPosition) or at a place in the level, its priority and the name
/// of the sound it plays.
/// </summary>
public class NotificationMessage
{
	public enum MessagePriority
	{
		Normal,
		High
	}

	public string text;
	public float visibleTime;
	public Vector3 position;
	public bool isScreenPosition;
	public MessagePriority priority;
	public string soundName;

	public NotificationMessage(string text, float visibleTime, Vector3 position, bool isScreenPosition, string soundName)
		: this(text, visibleTime, position, isScreenPosition, MessagePriority.Normal, soundName)
	{
	}

	public NotificationMessage(string text, float visibleTime, Vector3 position, bool isScreenPosition, NotificationMessage.MessagePriority priority, string soundName)
	{
		this.text = text;
		this.visibleTime = visibleTime;
		this.position = position;
		this.isScreenPosition = isScreenPosition;
		this.priority = priority;
		this.soundName = soundName;
	}
}
