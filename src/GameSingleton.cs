/*
 * Keeps a persistent object that runs two second-based timers held in static fields. One counts
 * down to a free time bonus and saves the remaining seconds under "timeToBonus"; when it hits zero
 * it marks the bonus ready and enables the TimeBonus button. CollectTimeBonus awards a random
 * number of triangles and restarts that countdown. The other counts down the rewarded-video
 * cooldown that GameHandler sets and checks. It also caches and shows a Chartboost startup
 * interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameSingleton : MonoBehaviour {

	public static GameSingleton _instance;

	public static int timeToBonus;
    public static int timeToRewVid;
    /// <summary>
    /// While false, the Timer loop keeps running; setting it true ends the coroutine after its
    /// current pass.
    /// </summary>
    public static bool isTimerDisabled;
    public static bool canGetBonus;
    public Text timeBonusText;
	public Text bonusValText;

    /// <summary>
    /// Seconds between free bonuses (300 is five minutes) and the cooldown after a watched video.
    /// </summary>
    public static int timeBonusDelay = 300;
    public static int rewVidDelay = 120;

    public delegate void Del();
	
	/// <summary>
	/// Creates the object on first call and keeps it across scene loads with DontDestroyOnLoad.
	/// </summary>
	public static GameSingleton Instance(){

		if (_instance == null) {
			GameObject go = new GameObject("singleton");
			go.AddComponent<GameSingleton>();
			_instance = go.GetComponent<GameSingleton>();
			DontDestroyOnLoad(go);
		}
        return _instance;
		
	}
	
	void Awake(){
		// A missing key reads as 0, so on first run the bonus becomes ready on the first tick.
		timeToBonus = PlayerPrefs.GetInt("timeToBonus", 0);
    }

    void Start()
    {
        isTimerDisabled = false;
        StartCoroutine(ShowCrossPromo());
		// Both timers run on the singleton's own object, so scene changes do not stop them.
		Instance().StartCoroutine("Timer");
        Instance().StartCoroutine("TimerRewVid");
	}

	IEnumerator ShowCrossPromo(){
		
		Debug.Log("zaczynam CB coroutine");
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Startup); 
		// Polls every half second until the interstitial is cached.
		while(!ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Startup))
			yield return new WaitForSeconds(0.5f);    
		
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Startup);
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Startup);
	
	}
	
	public IEnumerator Timer(){
		while(!isTimerDisabled){
			// Decrements before waiting. From 2 it shows 1, waits a second, then reaches 0 and
			// marks the bonus ready without yielding.
			timeToBonus--;
            
			if(timeToBonus <= 0){
				isTimerDisabled = true;
                canGetBonus = true;
                UpdateTimeBonusStatus();
                // The button is touched only if the current scene contains it.
                if (GameObject.Find("TimeBonus") != null)
                {
                    GameObject.Find("TimeBonus").transform.GetComponent<Animator>().enabled = true;
                    GameObject.Find("TimeBonus").GetComponentInChildren<Button>().interactable = true;
                }
			} else {
                UpdateTimeBonusStatus();
				PlayerPrefs.SetInt("timeToBonus", timeToBonus);
                yield return new WaitForSeconds(1f);
			}
			
        }
	}

	public void CollectTimeBonus()
	{
		SoundHandler._instance.PlayOneShot(SoundHandler._instance.bonus);
		timeBonusText = GameObject.Find ("timeBonusText").GetComponent<Text>();
		// Between 20 and 64 triangles, with the same number of particles emitted.
		int val = Random.Range(20,65);
		timeBonusText.transform.parent.GetComponent<Animator>().enabled = false;
		timeBonusText.transform.parent.GetComponentInChildren<Button>().interactable = false;
		timeBonusText.transform.parent.GetComponent<ParticleSystem>().Emit(val);
        PlayerPrefs.SetInt("triangles", PlayerPrefs.GetInt("triangles") + val);
        bonusValText = timeBonusText.transform.parent.FindChild("bonusValText").GetComponent<Text>();
        bonusValText.text = "+" + val ;
        bonusValText.transform.GetComponent<PopUpEffect>().StartCoroutine("SimplePopUp");

        // The "+val" label pops down after one second.
        MyTools.Instance().InvokeWithParams(delegate()
		                                    {
            bonusValText.GetComponent<PopUpEffect>().StartCoroutine("SimplePopDown");
		},1.0f);
        PlayerPrefs.Save();
		Debug.Log(val);
		// Re-arms the countdown at timeBonusDelay and starts Timer again, since the previous run
		// has ended.
		isTimerDisabled = false;
        canGetBonus = false;
		timeToBonus = timeBonusDelay; 
		PlayerPrefs.SetInt("timeToBonus", timeToBonus);
        PlayerPrefs.Save();
		Instance().StartCoroutine("Timer");
        if (TriangleCollect.triangleView != null) TriangleCollect.triangleView.text = PlayerPrefs.GetInt("triangles", 0) + "";
        // Collecting a bonus leaves at least 60 seconds before a rewarded video can be offered.
        if (timeToRewVid < 60)
            timeToRewVid = 60;
	}


    public void UpdateTimeBonusStatus()
    {
        // Only scene 1 has the text, which is reached through GameHandler._instance.
        if (Application.loadedLevel == 1)
        {
			UpdateTimeBonusStatus(GameHandler._instance.timeBonusText);
        }
    }
    public static void UpdateTimeBonusStatus(Text timeBonusText)
    {
        if (canGetBonus)
        {
            timeBonusText.text = "FREE";
        }
        else
        {
            // A toMin with min 1 and sec 5 is shown as "1:05"; seconds below 10 get a leading
            // zero.
            MyTools.toMin mins = MyTools.ConvertToMinutes(timeToBonus);

            if (mins.sec < 10)
            {
                timeBonusText.text = mins.min + ":0" + mins.sec;
            }
            else
            {
                timeBonusText.text = mins.min + ":" + mins.sec;
            }
            
        }
    }

    /// <summary>
    /// Does the same work as Timer's zero branch, for an end panel opened after the countdown
    /// finished.
    /// </summary>
    public void EnableTimeBonus()
    {
        if (timeToBonus <= 0)
        {
            
            isTimerDisabled = true;
            canGetBonus = true;
            UpdateTimeBonusStatus();

            GameObject.Find("TimeBonus").transform.GetComponent<Animator>().enabled = true;
            GameObject.Find("TimeBonus").GetComponentInChildren<Button>().interactable = true;
           
        }
    }

    public IEnumerator TimerRewVid()
    {
        // Counts timeToRewVid down by one each second and never below 0.
        timeToRewVid = 0;
        while (true) {
            if (timeToRewVid > 0)
            {
                timeToRewVid--;
            }
            
            yield return new WaitForSeconds(1f);

        }
    }
}
