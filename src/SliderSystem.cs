/*
 * Drives a horizontal swipe carousel of this object's children. Start sorts the children and
 * centres the middle one. Update drags the whole parent with the mouse, and on release steps the
 * selection by one and tweens to it. When the tween completes, TransitionComplete snaps the parent
 * back to the middle child and renumbers every label from globalSelector, so the list looks
 * endless while the objects never run out.
 */
using UnityEngine;
using System.Collections;

public class SliderSystem : MonoBehaviour
{

	/*Copy that prevent from pushing over ³15 pixels*/
	const int DELTA_BOUND = 15;

	/*Storing currentItems data*/

	private int 	currentSelection;
	private Vector3 	lastPoint;
	private Vector3 	startPoint;
	private Vector3 	mouseStart;
	private Vector3 	mouseDelta;

	private bool 	isButtonDown;

	/*Global variable to store currentItem not only children*/
	private int 	globalSelector ;

	private ArrayList	listItems;

	private bool isInfinitive = true;

	/// <summary>
	/// Labels and globalSelector wrap modulo this count, giving values 0 to 7.
	/// </summary>
	private int itemCount = 8 ;

	void Start ()
	{

		int childCount = transform.GetChildCount ();

		listItems = new ArrayList();

		for (int i=0; i<childCount; i++) {
			listItems.Add (transform.GetChild (i));
		}

		listItems.Sort (new StructComparer());

		globalSelector = 0;

		if (isInfinitive) {

			// Middle child by integer division; for example, 5 children give index 2.
			currentSelection = childCount/2;
			
			float moveTo = -((Transform)listItems [currentSelection]).localPosition.x;
			
			Vector3 newPos = new Vector3 (moveTo,transform.position.y,transform.position.z);
			
			transform.position = newPos ;
		}
		/*Center first picture*/
		TransitionComplete () ;

	}

	void Update ()
	{

		if (Input.GetMouseButtonDown (0)) {
			isButtonDown = true;

			lastPoint =  Input.mousePosition ;
			mouseStart = lastPoint ;
			mouseDelta = Vector3.zero;


			// The parent x that puts the selected item at the centre is the negated local position
			// of that item.
			startPoint = - ((Transform)listItems [currentSelection]).localPosition ;

		}

		if (isButtonDown) {

			Vector3 delta = Input.mousePosition - lastPoint;
		
			/* If delta is 0 we lost information of previos speeds so we save current cases to mouseDelta*/
			if(delta.x != 0f){
				mouseDelta = delta ;
			} 

			delta.y = 0;				

			// Turns the pixel delta into a world offset by subtracting the world point of screen x
			// 0 from that of screen x delta.x, both at the same depth.
			Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, -Camera.main.transform.position.z));       
			transform.position += Camera.main.ScreenToWorldPoint (new Vector3 (delta.x, 0, -Camera.main.transform.position.z)) - pos;

			lastPoint = Input.mousePosition;
		}

		if (Input.GetMouseButtonUp (0)) {
			isButtonDown = false;

			// A quick last flick over 15 pixels or a long drag moves the selection; with an
			// 800-pixel-wide screen, that means more than 200 pixels leftward, or more than 266
			// rightward.
			if (mouseDelta.x < - DELTA_BOUND || (mouseStart.x - lastPoint.x) > (Screen.width / 4)) {
				if (currentSelection < transform.GetChildCount () - 1) {

					currentSelection ++;

					globalSelector ++ ;

					// Target x assumes items 12 world units apart; for example, selection 3 gives
					// -36.
					startPoint.x = -currentSelection * 12;
				}
			} 
			else if (mouseDelta.x > DELTA_BOUND || (lastPoint.x - mouseStart.x) > (Screen.width / 3)) {
				if (currentSelection >= 1) {
					currentSelection--;

					globalSelector -- ;

					startPoint.x = -currentSelection * 12;
				}
			} 

			// iTween calls TransitionComplete by name when the move ends.
			iTween.MoveTo (gameObject, iTween.Hash ("x", startPoint.x, "easeType", "easeOutBounce", "speed", DELTA_BOUND, "oncomplete", "TransitionComplete"));

		}

		// Keeps globalSelector in 0 to 7; for example, -1 becomes 7 and 8 becomes 0.
		if (globalSelector < 0) {
			globalSelector = itemCount + globalSelector ;
		}

		if (globalSelector >= itemCount) {
			globalSelector  = globalSelector - itemCount ;
		}
 
	}

	/*Called when transition is done */
	void TransitionComplete ()
	{	
		currentSelection = transform.GetChildCount () / 2;

		float moveTo = -((Transform)listItems [currentSelection]).localPosition.x ;
		
		Vector3 newPos = new Vector3 (moveTo,transform.position.y,transform.position.z);
		
		transform.position = newPos ;

		for (int i=0; i<transform.GetChildCount(); i++) {

			// With 5 children and globalSelector 0, the labels read 6, 7, 0, 1 and 2, which puts
			// globalSelector on the middle child.
			int labelNumber = globalSelector - 2 + i;

			if (labelNumber > itemCount-1) {
				labelNumber -=itemCount;
			}
			
			if (labelNumber < 0) {
				labelNumber = itemCount + labelNumber ;
			}

			// Each item's first child must carry a TextMesh, or this line throws.
			TextMesh label = ((Transform)listItems[i]).GetChild(0).gameObject.GetComponent<TextMesh>();
			label.text = labelNumber.ToString() ;
		}

	}

}
