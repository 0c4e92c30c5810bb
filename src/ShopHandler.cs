/*
 * Keeps shop state in PlayerPrefs. An int of 1 under an element ID marks it as bought, the
 * "current_" strings hold the selection and "triangles" holds the currency. SelectElement switches
 * to an owned item, buys an affordable one, or plays the wall sound. SetElementsStatus then
 * redraws every ShopElement from those prefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopHandler : MonoBehaviour
{
	public static Dictionary<string, Color> avColors;
	public static Dictionary<string, Sprite> avShapes;

	void Awake ()
	{
		// The dictionaries are recreated on each Awake and filled by each ShopElement's Start.
		avColors = new Dictionary<string, Color> ();
		avShapes = new Dictionary<string, Sprite> ();
	}

	void Start ()
	{
		if (PlayerPrefs.GetInt ("white") == 0) {	// white and golden ball is not in prefs but appear, however they are always available, so
			PlayerPrefs.SetInt ("white", 1);		// will need to add value
			PlayerPrefs.SetString ("current_color", "white");
		}
		// GetInt returns 0 for a missing key, so on a first run "ball" is marked owned and
		// selected.
		if (PlayerPrefs.GetInt ("ball") == 0) {
			PlayerPrefs.SetInt ("ball", 1);
			PlayerPrefs.SetString ("current_shape", "ball");
		}
	}

	public static void SelectElement (ShopElement elementClicked)
	{
		if (elementClicked.isBought) { // if element is bought, update the prefs (probably player wants to change the color or the shape)
			// The element's type forms the key: type "color" with ID "white" stores current_color
			// = white.
			PlayerPrefs.SetString ("current_" + elementClicked.type, elementClicked.ID);
			SetElementsStatus ();
			SoundHandler._instance.PlayOneShot (SoundHandler._instance.plat);
		} else if (elementClicked.price <= PlayerPrefs.GetInt ("triangles")) { // if element costs not more then player has, he can buy it
			PlayerPrefs.SetInt ("triangles", PlayerPrefs.GetInt ("triangles") - elementClicked.price);
			PlayerPrefs.SetInt (elementClicked.ID, 1);
			PlayerPrefs.SetString ("current_" + elementClicked.type, elementClicked.ID);
			SoundHandler._instance.PlayOneShot (SoundHandler._instance.gem);
			SetElementsStatus ();
		} else {
			SoundHandler._instance.PlayOneShot (SoundHandler._instance.wall);
		}
	}

	public static void SetElementsStatus ()
	{
		MenuHandle.UpdateTextView (GameObject.Find ("trianglesViewShop").transform.GetComponentInChildren<Text> (), PlayerPrefs.GetInt ("triangles"));
		string currentShape = PlayerPrefs.GetString ("current_shape");
		string currentColor = PlayerPrefs.GetString ("current_color");
		string currentGolden = PlayerPrefs.GetString ("current_golden");
		foreach (ShopElement element in FindObjectsOfType<ShopElement>()) {
			int prefValue = PlayerPrefs.GetInt (element.ID);
			// Bought items lose their price text and highlight.
			if (prefValue == 1) {
				element.isBought = true;
				element.transform.FindChild ("price").GetComponent<Text> ().text = string.Empty;
				element.transform.FindChild ("price").GetComponent<Text> ().color = Color.black;
				element.transform.FindChild ("highlight").gameObject.SetActive (false);
			}
			// This runs after the bought check, so a selected item ends up highlighted with white
			// text.
			if (currentColor == element.ID || currentShape == element.ID || currentGolden == element.ID) {
				element.transform.FindChild ("price").GetComponent<Text> ().text = string.Empty;
				element.transform.FindChild ("price").GetComponent<Text> ().color = Color.white;
				element.transform.FindChild ("highlight").gameObject.SetActive (true);
			}
		}
	}
}
