/*
 * Makes a collectible triangle that adds its worth to a static running total when a 2D trigger
 * touches it, then flies toward the screen's top-right corner and is destroyed a second later. At
 * start it may become golden, which swaps its sprite and raises its worth to a stored value. The
 * total and its text label are static, so every triangle adds to the same count and label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TriangleCollect : MonoBehaviour
{
	public bool hit;
	public bool missed;
	public static int trianglesCollected;

	public int val;
	public int goldVal;

	public static Text triangleView;

	public Sprite goldenTriangle;
	// Use this for initialization
	void Start ()
	{
		val = 1;
		// Reads the golden value from a stored string that defaults to "1"; Convert.ToInt32 throws
		// if the stored string is not numeric.
		goldVal = System.Convert.ToInt32 (PlayerPrefs.GetString ("current_golden", "1"));
		if (GameObject.Find ("triangleView") != null) {
			triangleView = GameObject.Find ("triangleView").GetComponentInChildren<Text> ();
		}

		// With the default golden value of 1 no triangle turns golden, so each one is worth 1.
		if (RollForGolden () && goldVal > 1) {
			val = goldVal;
			GetComponent<SpriteRenderer> ().sprite = goldenTriangle;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (hit) {
			// The target is the screen's top-right corner in world space, shifted one unit left
			// and one up. Each frame it covers 10% of the remaining distance.
			transform.position = Vector2.Lerp (transform.position, Camera.main.ScreenToWorldPoint (new Vector2 (Screen.width, Screen.height)) - new Vector3 (1, -1, 0), 0.1f);
		} else if (missed) {
			transform.position = Vector2.Lerp (transform.position, new Vector2 (transform.position.x, -13), 0.05f); 
		}
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		trianglesCollected+=val;
		// Disabling the collider makes it count only once during the one-second delay before
		// destruction.
		GetComponent<Collider2D> ().enabled = false;
		if (triangleView != null) {
			triangleView.text = trianglesCollected + "";
		}


		hit = true;
		transform.parent.GetComponent<PlatformHandle> ().gemActivated = true;
		SoundHandler._instance.PlayOneShot (SoundHandler._instance.gem);
		Destroy (gameObject, 1f);
	}

	bool RollForGolden(){
		int rate = 50;
		// Integer Range excludes 100, so result is 0–99 and values below 50 give a 50% chance.
		int result = UnityEngine.Random.Range (0, 100);
		if (result < rate) {
			return true;
		} else {
			return false;
		}
	}

}
