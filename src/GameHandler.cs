/*
 * Runs one play session of the game scene or the tutorial scene. Awake starts the Heyzap
 * interstitial and rewarded-video ads with their listeners, finds the camera and the ball, and
 * seeds the platform list. CreateNextPlatform keeps stacking platforms above the last one in
 * plats. Update calls EndGame once the ball falls out of view. In scene 1, EndGame reports and
 * saves the score, counts games toward the next interstitial and fills the end panel; in scene 2
 * it reloads the tutorial. State is kept in PlayerPrefs keys and shared with GameSingleton's
 * static timers and flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GameHandler : MonoBehaviour {

	public GameObject platform_PF;		
	public GameObject platform2_PF;		
	public List<GameObject> plats;		
	/// <summary>
	/// Set in Awake from the scene object named "kulka"; Update and Start read it through this
	/// static field.
	/// </summary>
	public static Rigidbody2D kulka;	
    /// <summary>
    /// Assigned in the constructor; GameSingleton.UpdateTimeBonusStatus reaches timeBonusText
    /// through it.
    /// </summary>
    public static GameHandler _instance;
   
	GameObject cameraGO;
	public bool gameEnded = false;		
    public static TrailRenderer trail;
    public Text timeBonusText;

    /// <summary>
    /// Number of ended games, counted under "adCount", before EndGame shows an interstitial. With
    /// 8, the eighth game end since the last reset shows one.
    /// </summary>
    public static int showAdFreq = 8;

    public Texture2D icon;

    public GameObject sharePanel;
    public GameObject watchVid;
    public GameObject earnedVid;
    public static int vidReward;
    #region ad
    /// <summary>
    /// Set by interListener when an interstitial appears and reset in each Awake. While set,
    /// EndGame does not offer a rewarded video in that scene.
    /// </summary>
    private static bool interShown = false;

    /// <summary>
    /// On "show" the saved game counter drops to 0, so the next interstitial needs showAdFreq more
    /// game ends.
    /// </summary>
    HZInterstitialAd.AdDisplayListener interListener = new HZInterstitialAd.AdDisplayListener(delegate(string adState, string adTag) {
        if (adState.Equals("show"))
        {
            Debug.Log("pokazalem z heyzapa");
            PlayerPrefs.SetInt("adCount", 0);
            interShown = true;
        }
    });

    /// <summary>
    /// A field initializer cannot use this, so the completion branch finds the GameHandler with
    /// FindObjectOfType. It also sets GameSingleton.timeToRewVid to rewVidDelay, which starts the
    /// cooldown that TimerRewVid counts down.
    /// </summary>
    HZIncentivizedAd.AdDisplayListener rewVidListener = new HZIncentivizedAd.AdDisplayListener(delegate(string adState, string adTag)
    {
        if (adState.Equals("show"))
        {
            Debug.Log("pokazalem rewVid z heyzapa");
        }
        if (adState.Equals("incentivized_result_complete"))
        {
            // The integer Random.Range excludes its upper bound, so the reward is 20 to 64
            // triangles.
            vidReward = UnityEngine.Random.Range(20, 65);
            PlayerPrefs.SetInt("triangles", PlayerPrefs.GetInt("triangles") + vidReward);
            TriangleCollect.triangleView.text = PlayerPrefs.GetInt("triangles",0) + "";
            GameObject.FindObjectOfType<GameHandler>().watchVid.SetActive(false);
            GameObject.FindObjectOfType<GameHandler>().earnedVid.SetActive(true);
            GameObject.FindObjectOfType<GameHandler>().earnedVid.GetComponentInChildren<Text>().text = "You earned "+vidReward;
            PlayerPrefs.SetInt("adCount", 0);
            GameSingleton.timeToRewVid = GameSingleton.rewVidDelay;
            
        }
    });
    #endregion

    private GameHandler()
    {
        _instance = this;
    }

	void Awake ()
	{
		Application.targetFrameRate = 50;
        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        interShown = false;

        HZInterstitialAd.setDisplayListener(interListener);
        HZIncentivizedAd.setDisplayListener(rewVidListener);
        // A fetch is requested only when no ad is already cached for the "default" tag.
        if(!HZInterstitialAd.isAvailable("default")){
            HZInterstitialAd.fetch("default");
        }
        if (!HZIncentivizedAd.isAvailable("default"))
        {
            HZIncentivizedAd.fetch("default");
        }
        cameraGO = GameObject.Find( "Main Camera" );
        kulka = GameObject.Find( "kulka" ).GetComponent<Rigidbody2D>();
        PlatformHandle.platsCount = 0;
		// If the list is empty, it is seeded with the platform already in the scene, so
		// CreateNextPlatform always has a last element to measure height from.
		if( plats.Count == 0 )
		{
			plats.Add(FindObjectOfType<PlatformHandle>().gameObject );
		}


        // With no shop data, the saved shape and color are forced to "ball" and "white", so the
        // trail lookup below gets those names.
        if (ShopHandler.avShapes == null)
        {
            PlayerPrefs.SetString("current_shape", "ball");
            PlayerPrefs.SetString("current_color", "white");
        }

        // The trail used is the child of "trails" whose name matches the saved color.
        trail = kulka.transform.FindChild("trails").FindChild(PlayerPrefs.GetString("current_color")).GetComponent<TrailRenderer>() ;
        trail.sortingLayerName = "Default";
        trail.sortingOrder = 4;
        // Loads the saved total; EndGame writes trianglesCollected back under the same key.
        TriangleCollect.trianglesCollected = PlayerPrefs.GetInt("triangles", 0);
	}

    void Start()
    {
        // The tutorial scene (index 2) does not show the triangle counter.
        if (Application.loadedLevel != 2)
        {
            GameObject triangleView = GameObject.Find("triangleView");
            triangleView.GetComponentInChildren<Text>().text = TriangleCollect.trianglesCollected + "";
        }

        kulka.GetComponent<KulkaHandle>().SetShapeAndColor();
        SoundHandler.UpdateAudioWithTag("sound");
        SoundHandler.UpdateAudioWithTag("music");

    }
	/// <summary>
	/// Adds one platform on top of the current stack and appends it to plats, so the next call
	/// stacks above it.
	/// </summary>
	public void CreateNextPlatform()
	{
		int curPlatType = 0;
			
		// Until PlatformHandle.platsCount exceeds 5, only type 1 is made; after that Range(1,3)
		// picks type 1 or 2.
		if( PlatformHandle.platsCount > 5 )
		{
			curPlatType = UnityEngine.Random.Range(1,3);

		}else
		{
			curPlatType = 1;
		}
			
		// Vertical distance above the previous platform's y, between 4 and 6 units.
		float platGap = UnityEngine.Random.Range (4.0f,6.0f);

		//tworzenie platform o ściany równej szerokości z skokami i bez
		if( curPlatType == 1 )
		{	
			float platPos = UnityEngine.Random.Range (-2.8f,1.5f);

			GameObject curPlat = ((GameObject)Instantiate( platform_PF, new Vector2( platPos, plats[plats.Count-1].transform.position.y + platGap),
			                                              new Quaternion(0,0,0,0) ));
            // In the tutorial every new platform is placed at (2.5, 2.5), overriding the random
            // position.
            if (Application.loadedLevel == 2)
            {
                curPlat.transform.position = new Vector3(2.5f, 2.5f);
            }
			plats.Add(curPlat);

		//tworzenie platform z komorami we wnetrzu
		}else if( curPlatType == 2 )
		{
			float leftWall = UnityEngine.Random.Range(-3.0f,3.0f);

			float rightWall = 0.0f;

			// Keeps the two walls at least 3 units apart. For example, leftWall -1 gives rightWall
			// between 2 and 3, and leftWall 1 gives rightWall between -3 and -2.
			if( leftWall < 0.0f )
			{
				rightWall =  UnityEngine.Random.Range(leftWall+3, 3.0f );
			}else
			{
				rightWall = UnityEngine.Random.Range(-3.0f,leftWall - 3 );
			}

			GameObject curPlat = ((GameObject)Instantiate( platform2_PF, new Vector2( 0, plats[plats.Count-1].transform.position.y + platGap),
			                                              new Quaternion(0,0,0,0) ));

			// Only the x of children 0 and 1 changes; each keeps the y it has in the prefab.
			curPlat.transform.GetChild(0).position = new Vector3( leftWall, curPlat.transform.GetChild(0).transform.position.y );
			curPlat.transform.GetChild(1).position = new Vector3( rightWall, curPlat.transform.GetChild(1).transform.position.y );
			plats.Add(curPlat);
		}
	}


	void Update ()
	{
		// gameEnded makes EndGame run only once per fall in scene 1.
		if( !gameEnded )
		{
			//end game condition
			if( kulka.transform.position.y < cameraGO.transform.position.y - 6 ){

				EndGame(); 
			}
		}
	}
    /// <summary>
    /// failed is static, so its value is still there for the reloaded tutorial scene.
    /// </summary>
    void ReloadTut() {

        Application.LoadLevel(Application.loadedLevel);
        TutorialHandler.failed = true;
    }

    void EndGame()
    {
        if (Application.loadedLevel == 1)
        {
            if (Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.ReportScore((long)PlatformHandle.platScore, "YOUR_LEADERBOARD_ID", null);
            }

            // Creates the counter on first use, then adds one for this game end.
            int currentAdCount = 0;
            if (!PlayerPrefs.HasKey("adCount"))
            {
                currentAdCount = 0;
                PlayerPrefs.SetInt("adCount", currentAdCount);
            }
            else
            {
                currentAdCount = PlayerPrefs.GetInt("adCount");
            }
            currentAdCount++;
            PlayerPrefs.SetInt("adCount", currentAdCount);
            // No interstitial is shown when "purchad" is saved as 1.
            if (currentAdCount >= showAdFreq && PlayerPrefs.GetInt("purchad") != 1)
            {
                Debug.Log("pokazuje z heyzapa");
                HZInterstitialAd.show("default");
                
            }
            #region endPanel
            // The best score is stored as an int and widened to float for the comparison.
            float bestScore = PlayerPrefs.GetInt("bestScore");
            if (PlatformHandle.platScore > bestScore)
            {
                bestScore = PlatformHandle.platScore;
                PlayerPrefs.SetInt("bestScore", (Int32)bestScore);
            }

            // Every 2D body becomes dynamic with gravity 5, so the whole scene falls behind the
            // end panel.
            foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
            {
                body.isKinematic = false;
                body.gravityScale = 5f;
            }


            gameEnded = true;
            GameObject endGamePanel = GameObject.Find("EndGamePanel");
            endGamePanel.GetComponent<PopUpEffect>().StartCoroutine("PopFromUp");

            endGamePanel.transform.FindChild("best").FindChild("bestScore").GetComponent<Text>().text = bestScore + "";
            endGamePanel.transform.FindChild("platEndView").GetComponentInChildren<Text>().text = PlatformHandle.platScore + "";
            #endregion
            // The video offer appears only if an ad is cached, no interstitial showed in this
            // scene, no time bonus is waiting and the cooldown has run out. Otherwise the
            // play-again button's anchors are enlarged to fill the space.
            if (HZIncentivizedAd.isAvailable("default") && !interShown && !GameSingleton.canGetBonus && GameSingleton.timeToRewVid <= 0)
            {
                endGamePanel.transform.FindChild("watchVid").gameObject.SetActive(true);
            }
            else
            {
                RectTransform rt = endGamePanel.transform.FindChild("playAgain").GetComponent<RectTransform>();
                rt.anchorMin = new Vector2(0.2f, 0.22f);
                rt.anchorMax = new Vector2(0.8f, 0.55f);
            }
    
            // Saves the triangle total gathered during the run.
            PlayerPrefs.SetInt("triangles", TriangleCollect.trianglesCollected);

            // Refreshes the bonus countdown text, then shows the bonus button if the countdown has
            // already reached zero.
            GameSingleton.UpdateTimeBonusStatus(timeBonusText);
            GameSingleton.Instance().EnableTimeBonus();

            SoundHandler._instance.playDelayedAudio(0.5f, SoundHandler._instance.end);

            PlayerPrefs.Save();
            
        }
        else if (Application.loadedLevel == 2) {
            // The tutorial reloads after 0.7 seconds instead of showing the end panel.
            Invoke("ReloadTut", 0.7f);
        }
    }
	
	public void Restart()
	{
		Application.LoadLevel( Application.loadedLevel );
		// Stops coroutines on the MyTools object, because that object outlives the reloaded scene.
		MyTools.Instance().StopAllCoroutines();
	}

	public void GoToMenu()
	{
		Application.LoadLevel( 0 );
		MyTools.Instance().StopAllCoroutines();
	}

    public void CollectTimeBonus()
    {
        GameSingleton.Instance().CollectTimeBonus();
    }

    public void ShowShare()
    {
        sharePanel.SetActive(true);
        sharePanel.GetComponent<PopUpEffect>().StartCoroutine("SimplePopUp");
    }

    /// <summary>
    /// With isFB set, only the link is shared to a fixed package; otherwise the score message, the
    /// link and the icon are shared.
    /// </summary>
    public void Share(bool isFB)
    {
        string appLink = "http://slings.example/get";
        string message = "I scored " + PlatformHandle.platScore + " on Slings! Try to beat me! ";
        if (isFB)
        {
            AndroidSocialGate.StartShareIntent("Share", appLink, "facebook.katana");
        }
        else
        {

            AndroidSocialGate.StartShareIntent("Share", "", message + appLink,icon, "");
        }

    }

    public void Rate()
    {
       Application.OpenURL("market://details?id=com.velrefen.slings");
    }

    public void WatchRewVid()
    {
        Debug.Log("pokazuje rewVid");
        HZIncentivizedAd.show("default");
    }

    public void ShowLeaderboards()
    {
        // After sign-in, it reports the saved best score and opens the leaderboard in the report
        // callback, whatever scoreOK is.
        PlayGamesPlatform.Instance.Authenticate(delegate(bool logOK)
        {
            Debug.Log("zalogowany?: " + logOK);
            if (logOK)
            {
                PlayGamesPlatform.Instance.ReportScore(PlayerPrefs.GetInt("bestScore"), "YOUR_LEADERBOARD_ID", delegate(bool scoreOK)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                });
            }

        });
    }
}
