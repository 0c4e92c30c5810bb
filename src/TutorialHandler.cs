/*
 * Shows tutorial instructions, swaps the text on input and at the end, and loads the main game.
 * The static failed flag lasts across scene loads, so a retry shows a retry message once and then
 * clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandler : MonoBehaviour
{
	public int tutPhase;
	public Text tutText;
	public static bool failed;
	public GameObject startBut;

	// Use this for initialization
	void Start ()
	{
		tutPhase = 1;
		if (failed) {
			tutText.text = "Adjust your aim and try again! Touch and hold to start";
			failed = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Replaces the text on each press while the phase is 1.
		if (Input.GetButtonDown ("Fire1") && tutPhase == 1) {
			tutText.text = "Great! Now move your finger down and left to draw the slingshot, then let go to launch! Collect the gems to unlock other bonus items in the store!";
		}
	}

	public void ShowEnd(){
		tutText.text = "Perfect, you finished the tutorial. You’re ready to start a real game now!";
		startBut.SetActive (true);
		startBut.GetComponent<PopUpEffect> ().StartCoroutine ("SimplePopUp");
	}

	public void StartGame(){
		// Loads the scene at build index 1.
		Application.LoadLevel (1);
	}
}
