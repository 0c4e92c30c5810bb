/*
 * Runs a launch pad that the ball object kulka lands in and is fired from. When kulka enters the
 * trigger, this platform becomes the single activePlat: walls are switched off, the ball's gravity
 * is raised, the camera is eased toward the ball and the next platform is requested once. While
 * the platform is active, Update reads input. A Fire1 press records a start point, touch moves
 * stretch and turn the pad through MakeForce and MakeRot, and a touch end calls Shoot. Shoot
 * pushes the ball along the pad's facing with a force scaled by the stretch, then removes the
 * platform. The static fields padOn, controlDis, platsCount and activePlat are shared by every
 * instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlatformHandle : MonoBehaviour
{
	private Vector2 movement;
	private Vector2 movOld;
	private float moveMagn;
	private float turnSpeed = 0.1f;
	private bool shootPerf;
	private static bool padOn;
	private static bool controlDis;
	/// <summary>
	/// Start adds 0.5 for a platMode 2 platform and 1 otherwise, so two mode 2 platforms count as
	/// one. The total is copied into platScore on activation.
	/// </summary>
	public static float platsCount = 0;
	public static float platScore;
	public float ballSize;
	private Vector3 forceToApply;
	public static GameObject cameraGO;
	public static GameObject platView;
	private static GameObject kulka;
	private GameObject arrow;
	public static PlatformHandle activePlat;
	public bool isCounted;
	public bool firstContact = false;
	public bool gemActivated = false;
	public int platMode;
	public GameObject[] walls;
	private Vector2 currentPosition;
	public GameObject platDestroyParticle_PF;
	public float defX = 1;
	public float defY = 0.8f;
	private Transform ringL, ringR, ringLAnchor, ringRAnchor;
	private PolygonCollider2D polCol;
	private SpriteRenderer arrSR, platSR;
	public delegate void Del ();
	private static Del yt;

	void Awake ()
	{
		// Each platform's Awake clears this shared flag, which turns input back on for all
		// platforms.
		controlDis = false;
		// The parent must have a child named "rings" with at least two children; the left and
		// right rings are taken by index 0 and 1.
		ringL = transform.parent.FindChild ("rings").GetChild (0);
		ringR = transform.parent.FindChild ("rings").GetChild (1);
		ringLAnchor = transform.FindChild ("ringLAnchor");
		ringRAnchor = transform.FindChild ("ringRAnchor");
		walls = GameObject.FindGameObjectsWithTag ("wall");
		if (GameObject.Find ("platView") != null) {
			platView = GameObject.Find ("platView");
		}
		kulka = GameObject.Find ("kulka");
		cameraGO = GameObject.Find ("Main Camera");
		arrow = transform.FindChild ("arrow").gameObject;
		polCol = GetComponent<PolygonCollider2D>();
		arrSR = arrow.GetComponent<SpriteRenderer> ();
		platSR = GetComponent<SpriteRenderer> ();
	}

	void Start ()
	{
		GetComponent<PopUpEffect> ().StartCoroutine ("SimplePopUp");
		if (platMode == 2) {
			platsCount += 0.5f;
		} else {
			platsCount++;
		}
		Color tempColor = GetComponent<SpriteRenderer> ().color;
		// Opacity follows the starting height: a y scale of 1 gives alpha 0.5.
		tempColor.a = transform.localScale.y / 2;
		platSR.color = tempColor;
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (!gemActivated) { // jak wyłączone, to uploadujem po dotknięciu platformy, inaczej po wykryciu triggerem (żeby nie bylo podwójneho licznika jakby się trafiło w oba naraz)
			// Any collision, at most once because of gemActivated, disables the triangle's
			// collider, marks it missed and destroys it one second later.
			Transform triangle = transform.FindChild ("triangle");
			triangle.GetComponent<Collider2D> ().enabled = false;
			Destroy (triangle.gameObject, 1);
			triangle.GetComponent<TriangleCollect> ().missed = true;
			gemActivated = true;
		}
	}

	void OnTriggerEnter2D (Collider2D coll)
	{
		// Checking activePlat keeps a platform that is already active from activating again while
		// the ball stays inside it.
		if ((coll.gameObject == kulka) && (activePlat != this)) {
			// activating platform
			foreach (GameObject wall in walls) {
				// The walls stay off while the ball sits on the pad. The delegate scheduled in
				// Shoot turns every tagged wall back on.
				wall.GetComponent<Collider2D> ().enabled = false;
			}
			transform.FindChild ("slower").gameObject.SetActive (true);
			// Gravity is 25 while the ball rests on the pad and goes back to 2.5 in Shoot.
			kulka.GetComponent<Rigidbody2D> ().gravityScale = 25;
			platScore = platsCount;
			if (Application.loadedLevel == 2 && platScore == 2) {
				Debug.Log ("koniec tut");
				FindObjectOfType<GameHandler> ().gameEnded = true;
				FindObjectOfType<TutorialHandler> ().ShowEnd ();
				controlDis = true;
				FindObjectOfType<TutorialHandler> ().tutPhase = 2;
			}
			padOn = true;
			// The aiming arrow is shown only while the score is 3 or less.
			if (platScore <= 3) {
				arrow.gameObject.SetActive (true);
			}
			activePlat = this;
			StartCoroutine (MoveCam ());
			if (platView != null) {
				platView.GetComponentInChildren<Text> ().text = (platScore + string.Empty);
			}
			// isCounted makes each platform request a following platform only once, and no request
			// is made after the game has ended.
			if (!isCounted && !(FindObjectOfType<GameHandler> ().gameEnded)) {
				GameHandler._instance.CreateNextPlatform ();
			}
			isCounted = true;
			firstContact = true;
			GameHandler.trail.enabled = false;
			SoundHandler._instance.PlayOneShot (SoundHandler._instance.plat);
			// Ball scale is ballSize times 0.4, so a ballSize of 2 gives 0.8.
			kulka.transform.localScale = new Vector2 (ballSize * 0.40f, ballSize * 0.40f);
			if (platMode == 2) {
				// A mode 2 platform destroys every sibling group under its grandparent, leaving a
				// particle that lasts 0.5 s in each place. Only its own group survives.
				foreach (Transform plat in transform.parent.parent) {
					if (plat != transform.parent) {
						GameObject particle = Instantiate (platDestroyParticle_PF, plat.position, plat.rotation) as GameObject;
						Destroy (particle, 0.5f);
						Destroy (plat.gameObject);
					}
				}
			}
		}
	}

	void Update ()
	{
		if (!controlDis) {
			if (shootPerf) {
				if (transform.lossyScale.y != 0) {
					// After a shot the y scale drops by 0.15 per frame and the rings by 0.1 per
					// frame. A y scale of 2 reaches zero in about 14 frames.
					transform.localScale = new Vector2 (defX, Mathf.MoveTowards (transform.localScale.y, 0, 0.15f));
					ringL.localScale = Vector2.MoveTowards (ringL.localScale, Vector2.zero, 0.1f);
					ringR.localScale = Vector2.MoveTowards (ringR.localScale, Vector2.zero, 0.1f);
				}
			}
			if (padOn) {
				if (activePlat == this) {
					if (Input.GetButtonDown ("Fire1")) {
						// The press point is moved 1 unit up in world space. Later touch drags are
						// measured from it.
						currentPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition) + new Vector3 (0, 1, 0);
					} else if (Input.touchCount > 0) {
						Touch myTouch = Input.GetTouch (0);
						if (myTouch.phase == TouchPhase.Moved) {
							Vector2 pos = Camera.main.ScreenToWorldPoint (myTouch.position);
							// The raw length of the drag drives the stretch and the opacity. Only
							// after it is normalized does the drag drive the rotation.
							movement = pos - currentPosition;

							moveMagn = movement.magnitude;
							movOld = movement;
							MakeForce ();
							movement.Normalize ();
							MakeRot ();
						} else if (myTouch.phase == TouchPhase.Ended) {
							Shoot ();
						}
					}
				}
			}
		}
	}

	void MakeRot ()
	{
		// 90 degrees is added to the drag angle before an eased turn of 10% per moved touch.
		float angle = Mathf.Atan2 (movement.y, movement.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0, 0, angle + 90), turnSpeed);
	}

	public static float forceMultiplier = 1700;
	public static float maxY = 4f;

	void MakeForce ()
	{
		// The drag length is clamped to maxY (4), so the target y scale is at most 2. Each call
		// moves 5% of the way toward it: a 6 unit drag is clamped to 4 and heads for a scale of 2.
		if (moveMagn > maxY) {
			moveMagn = maxY;
		}
		transform.localScale = new Vector3 (defX, Mathf.Lerp (transform.localScale.y, moveMagn / 2, 0.05f), 0);
		// Both rings are pinned to their anchor points on every stretch.
		ringL.position = ringLAnchor.position;
		ringR.position = ringRAnchor.position;
		Color platColor = platSR.color;
		Color arrColor = arrSR.color;
		platColor.a = movement.magnitude;
		arrColor.a = movement.magnitude;
		platSR.color = platColor;
		arrSR.color = arrColor;
	}

	void Shoot ()
	{
		transform.FindChild ("slower").gameObject.SetActive (false);
		kulka.GetComponent<Rigidbody2D> ().gravityScale = 2.5f;
		GetComponent<PolygonCollider2D> ().enabled = false;
		GetComponent<CircleCollider2D> ().enabled = false;
		padOn = false;
		shootPerf = true;
		// The push direction is the unit vector at the pad's z angle plus 90 degrees. Its strength
		// is forceMultiplier times half the y scale, so a y scale of 2 pushes with 1700.
		float myX = Mathf.Cos ((transform.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad);
		float myY = Mathf.Sin ((transform.rotation.eulerAngles.z + 90) * Mathf.Deg2Rad);
		GameHandler.kulka.AddForce (new Vector2 (myX * forceMultiplier * transform.localScale.y / 2, myY * forceMultiplier * transform.localScale.y / 2));
		GameHandler.trail.enabled = true;
		// Clearing activePlat lets the next platform activate when the ball reaches it.
		activePlat = null;
		MyTools.Instance ().InvokeWithParams (new Del (
		delegate {
			foreach (GameObject wall in GameObject.FindGameObjectsWithTag ("wall")) {
				wall.GetComponent<Collider2D> ().enabled = true;
			}
		})
		, 0.1f);
		// The whole group (the grandparent) is destroyed in mode 2 and only the parent otherwise,
		// one second after the shot.
		if (platMode == 2) {
			Destroy (transform.parent.parent.gameObject, 1);
		} else {
			Destroy (transform.parent.gameObject, 1);
		}
	}

	static IEnumerator MoveCam ()
	{
		// For 50 steps, each yielding WaitForSeconds(0), the camera's y moves 10% toward 3 units
		// above the ball, with x held at 0 and z at -10.
		for (int i = 0; i < 50; i++) {
			if (cameraGO.transform.position.y != kulka.transform.position.y) {
				cameraGO.transform.position = new Vector3 (0, Mathf.Lerp (cameraGO.transform.position.y, kulka.transform.position.y + 3, 0.1f), -10);
			}
			yield return new WaitForSeconds (0);
		}
	}
}
