using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the messages waiting to be shown, by queue: "sametime" ones are shown together,
/// "oneattime" ones after each other.
/// </summary>
public static class NotificationManagerNew
{
	private static Dictionary<string, List<NotificationMessage>> queues = new Dictionary<string, List<NotificationMessage>>();

	public static void AddNotificationMessageToQueue(string queueName, NotificationMessage message)
	{
		List<NotificationMessage> queue;
		if(!queues.TryGetValue(queueName, out queue))
		{
			queue = new List<NotificationMessage>();
			queues[queueName] = queue;
		}
		queue.Add(message);
	}
}
