using UnityEngine;

/// <summary>
/// Tells a quick swipe of one finger: a touch that ends within maxSwipeTime seconds of its start,
/// at least minSwipeDistance pixels away, gives the direction it mostly moved in (screen y grows
/// upward, so a swipe down ends lower).
/// </summary>
public static class SwipeDetector
{
	public enum SwipeDirection
	{
		None,
		Up,
		Down,
		Left,
		Right
	}

	public static float minSwipeDistance = 50.0f;
	public static float maxSwipeTime = 0.5f;

	private static Vector2 startPosition;
	private static float startTime;
	private static int fingerId = -1;

	/// <summary>
	/// Call once a frame; returns the swipe that ended this frame, or None.
	/// </summary>
	public static SwipeDirection CheckSwipe()
	{
		if(Input.touchCount != 1)
		{
			fingerId = -1;
			return SwipeDirection.None;
		}
		Touch touch = Input.touches[0];
		if(touch.phase == TouchPhase.Began)
		{
			fingerId = touch.fingerId;
			startPosition = touch.position;
			startTime = Time.realtimeSinceStartup;
			return SwipeDirection.None;
		}
		if(touch.phase != TouchPhase.Ended || touch.fingerId != fingerId)
		{
			return SwipeDirection.None;
		}
		fingerId = -1;
		Vector2 move = touch.position - startPosition;
		if(Time.realtimeSinceStartup - startTime > maxSwipeTime || move.magnitude < minSwipeDistance)
		{
			return SwipeDirection.None;
		}
		if(Mathf.Abs(move.y) >= Mathf.Abs(move.x))
		{
			return move.y < 0.0f ? SwipeDirection.Down : SwipeDirection.Up;
		}
		return move.x < 0.0f ? SwipeDirection.Left : SwipeDirection.Right;
	}
}
