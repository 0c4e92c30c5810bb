/*
 * Grows or shrinks its object's scale in framesNumber equal steps, one per WaitForEndOfFrame. In
 * modes 2 and 3 it also slides the RectTransform's anchored position. Start chooses the animation
 * from popUpMode only when playOnCreate is set, and PlatformHandle starts SimplePopUp by name.
 */
using UnityEngine;
using System.Collections;

public class PopUpEffect : MonoBehaviour
{
	public float framesNumber;
	public float scaleToX;
	public float scaleToY;
	public float delay;
	public bool playOnCreate;
	public int popUpMode;
	
	// 1 - scale standard
	// 2 - pop from up
	// 3 - pop to down
	
	public Vector2 upPosition;
	public Vector2 downPosition;

	void Start ()
	{
		if (playOnCreate) {
			switch (popUpMode) {
			case 1:
				StartCoroutine (SimplePopUp ());
				break;
			case 2:
				StartCoroutine (PopFromUp ());
				break;
			case 3:
				StartCoroutine (PopToDown ());
				break;
			}
		}
	}

	public IEnumerator PopFromUp ()
	{
		// Scale starts from zero, and each step adds scaleTo divided by framesNumber. With 10
		// frames and scaleToX 1, x grows 0.1 per frame.
		transform.localScale = new Vector3 (0, 0, 1);
		GetComponent<RectTransform> ().anchoredPosition = upPosition;
		yield return new WaitForSeconds (delay);

		for (int i = 0; i < framesNumber; i++) {
			transform.localScale += new Vector3 (scaleToX / framesNumber, scaleToY / framesNumber, 0);
			// The step of 100 lets the position move up to 100 units toward the origin each frame.
			GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform> ().anchoredPosition, new Vector2 (0, 0), 100f);
			yield return new WaitForEndOfFrame ();
		}
	}

	public IEnumerator PopToDown ()
	{
		yield return new WaitForSeconds (delay);
		for (int i = 0; i < framesNumber; i++) {
			// This subtracts from the current scale, so the object ends at zero only if it starts
			// at scaleTo.
			transform.localScale -= new Vector3 (scaleToX / framesNumber, scaleToY / framesNumber, 0);
			GetComponent<RectTransform> ().anchoredPosition = Vector2.MoveTowards (GetComponent<RectTransform> ().anchoredPosition, downPosition, 100f);
			yield return new WaitForEndOfFrame ();
		}
	}

	public IEnumerator SimplePopUp ()
	{
		transform.localScale = new Vector3 (0, 0, 1);
		for (int i = 0; i < framesNumber; i++) {
			transform.localScale += new Vector3 (scaleToX / framesNumber, scaleToY / framesNumber, 0);
			yield return new WaitForEndOfFrame ();
		}
	}

	public IEnumerator SimplePopDown ()
	{
		// Scale is reset to 1 first, so the object shrinks to zero only when scaleToX and scaleToY
		// are 1.
		transform.localScale = new Vector3 (1, 1, 1);
		for (int i = 0; i < framesNumber; i++) {
			transform.localScale -= new Vector3 (scaleToX / framesNumber, scaleToY / framesNumber, 0);
			yield return new WaitForEndOfFrame ();
		}
	}
}
