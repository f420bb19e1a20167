using UnityEngine;

/// <summary>
/// The map's world pages side by side on one strip (this object, a child of the map screen): a
/// page is shown by moving the strip, and the map screen is told of every change of page.
/// </summary>
public class MapSlider : MonoBehaviour
{
	public int slideCount = 4;
	public float slideWidth = 480f;
	public float slideDuration = 0.5f;
	
	private MapScreenLogic mapScreenLogic;
	private Vector3 firstSlidePosition;
	private int currentSlide = 0;
	
	void Awake()
	{
		mapScreenLogic = transform.parent.GetComponent<MapScreenLogic>();
		firstSlidePosition = transform.localPosition;
	}
	
	/// <summary>
	/// Jumps straight to the page (kept within the pages there are).
	/// </summary>
	public void ChangeSlideForce(int slide)
	{
		int lastSlide = currentSlide;
		currentSlide = Mathf.Clamp(slide, 0, slideCount - 1);
		transform.localPosition = GetSlidePosition(currentSlide);
		mapScreenLogic.SlideChanged(currentSlide, lastSlide);
	}
	
	/// <summary>
	/// Slides on to the next page; on the last page it stays.
	/// </summary>
	public void ChangeSlideToRight()
	{
		ChangeSlideBy(1);
	}
	
	/// <summary>
	/// Slides back to the previous page; on the first page it stays.
	/// </summary>
	public void ChangeSlideToLeft()
	{
		ChangeSlideBy(-1);
	}
	
	private void ChangeSlideBy(int step)
	{
		int lastSlide = currentSlide;
		currentSlide = Mathf.Clamp(currentSlide + step, 0, slideCount - 1);
		if(currentSlide == lastSlide)
		{
			return;
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", GetSlidePosition(currentSlide), "time", slideDuration, "islocal", true, "easeType", iTween.EaseType.easeOutCubic));
		mapScreenLogic.SlideChanged(currentSlide, lastSlide);
	}
	
	/// <summary>
	/// Puts the current page in view again.
	/// </summary>
	public void ShowCurrentSlide()
	{
		transform.localPosition = GetSlidePosition(currentSlide);
	}
	
	private Vector3 GetSlidePosition(int slide)
	{
		return firstSlidePosition - new Vector3(slide * slideWidth, 0, 0);
	}
}
