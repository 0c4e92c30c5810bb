/*
 * Runs the main menu: it starts the Chartboost and Soomla services, makes sure the shared game
 * singleton exists, and moves between the menu, shop and settings panels by starting PopUpEffect
 * coroutines by name. Sound and music choices are stored in PlayerPrefs as 1 for on and 2 for off.
 * The button handlers flip these values, swap the button icons and apply the result through
 * SoundHandler.UpdateAudioWithTag. The settingsOn flag records whether the settings panel or the
 * play button is showing, and backOfShop reads it to close settings. A no-ads purchase is started
 * through Soomla and saved under "purchad" once the market purchase event reports that item.
 */
using System.Collections.Generic;
using ChartboostSDK;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class MenuHandle : MonoBehaviour
{
    public static Text timeToBonusText;

    /// <summary>
    /// True while the settings panel is shown in place of the play button; only SwipeSettings
    /// changes it.
    /// </summary>
    private bool settingsOn;

    public Transform settingsButton;

    public Transform playButton;
    public Transform settingsPanel;
    public Transform musicBut, soundBut;

    public Sprite soundOn, soundOff, musicOn, musicOff;

    private void Awake()
    {
        Chartboost.Create();
        Debug.Log("init");
        UpdateSoundSprites();
        // Caps rendering at 40 frames per second.
        Application.targetFrameRate = 40;
    }

    private void Start()
    {
        Debug.Log("pokazuje inter");
        // The guard keeps OnMarketPurchase from being subscribed again each time this scene
        // reloads, so the handler runs once per purchase.
        if (!SoomlaStore.Initialized)
        {
            var storeAssets = new SlingSoomlaAssets();
            SoomlaStore.Initialize(storeAssets);
            StoreEvents.OnMarketPurchase += OnMarketPurchase;
        }
        if (GameSingleton._instance == null)
        {
            GameSingleton.Instance();
        }
        // Applies the saved sound and music settings to the tagged audio sources when the menu
        // opens.
        SoundHandler.UpdateAudioWithTag("sound");
        SoundHandler.UpdateAudioWithTag("music");
    }
    

    public void Play()
    {
        Application.LoadLevel(1);
        // Stops the persistent MyTools coroutines, which cancels any delayed calls still waiting
        // from InvokeWithParams.
        MyTools.Instance().StopAllCoroutines();
    }

    public static void UpdateTextView(Text field, object newVal)
    {
        // Appending string.Empty turns any value into text, so an int 12 becomes "12" and null
        // becomes an empty string.
        field.text = newVal + string.Empty;
    }

    public void ShowShopPanel()
    {
        SoundHandler._instance.PlayOneShot(SoundHandler._instance.shop);
        // The menu slides down, the shop's triangle count is refreshed with a default of 0, the
        // shop slides in, and then ShopHandler updates its items.
        GameObject.Find("mainMenuPanel").GetComponent<PopUpEffect>().StartCoroutine("PopToDown");
        UpdateTextView(GameObject.Find("trianglesViewShop").transform.GetComponentInChildren<Text>(),
            PlayerPrefs.GetInt("triangles", 0));
        Debug.Log("triagnles: " + PlayerPrefs.GetInt("triangles", 0));
        GameObject.Find("shopPanel").GetComponent<PopUpEffect>().StartCoroutine("PopFromUp");

        ShopHandler.SetElementsStatus();
    }

    public void backOfShop()
    {
        SoundHandler._instance.PlayOneShot(SoundHandler._instance.shop);
        GameObject.Find("mainMenuPanel").GetComponent<PopUpEffect>().StartCoroutine("PopFromUp");
        GameObject.Find("shopPanel").GetComponent<PopUpEffect>().StartCoroutine("PopToDown");
        // Leaving the shop also closes settings if they are open, so the menu comes back with the
        // play button visible.
        if (settingsOn)
            SwipeSettings();
    }

    public void CollectTimeBonus()
    {
        GameSingleton.Instance().CollectTimeBonus();
        UpdateTextView(GameObject.Find("trianglesView").transform.GetComponentInChildren<Text>(),
            PlayerPrefs.GetInt("triangles"));
    }

    public void SwipeSettings()
    {
        SoundHandler._instance.PlayOneShot(SoundHandler._instance.shop);
        // The two branches are mirror images: each one hides one of the play button and settings
        // panel, shows the other, and flips the flag.
        if (!settingsOn)
        {
            playButton.GetComponent<PopUpEffect>().StartCoroutine("SimplePopDown");
            settingsPanel.GetComponent<PopUpEffect>().StartCoroutine("SimplePopUp");
            settingsOn = true;
            UpdateSoundSprites();
        }
        else
        {
            playButton.GetComponent<PopUpEffect>().StartCoroutine("SimplePopUp");
            settingsPanel.GetComponent<PopUpEffect>().StartCoroutine("SimplePopDown");
            settingsOn = false;
        }
    }

    public void ChangeSoundStatus()
    {
        // A missing key counts as 1 (on). A stored value other than 1 or 2 changes nothing and
        // only logs, but the audio is still refreshed afterwards.
        int currStatus = PlayerPrefs.GetInt("soundOn", 1);
        if (currStatus == 1)
        {
            soundBut.GetComponent<Image>().sprite = soundOff;
            PlayerPrefs.SetInt("soundOn", 2);
        }
        else if (currStatus == 2)
        {
            soundBut.GetComponent<Image>().sprite = soundOn;
            PlayerPrefs.SetInt("soundOn", 1);
        }
        else
            Debug.Log("cos zle");

        SoundHandler.UpdateAudioWithTag("sound");
    }

    public void ChangeMusicStatus()
    {
        int currStatus = PlayerPrefs.GetInt("musicOn", 1);
        if(currStatus == 1)
        {
            // The music icon sits on the button's first child, while the sound icon is on the
            // button itself.
            musicBut.GetChild(0).GetComponent<Image>().sprite = musicOff;
            PlayerPrefs.SetInt("musicOn", 2);
        }
        else if(currStatus == 2)
        {
            musicBut.GetChild(0).GetComponent<Image>().sprite = musicOn;
            PlayerPrefs.SetInt("musicOn", 1);
        }
        else
            Debug.Log("cos zle");

        SoundHandler.UpdateAudioWithTag("music");
    }

    public void UpdateSoundSprites()
    {
        // Only the sound icon is synced here; values other than 1 or 2 leave the sprite unchanged.
        int currStatus = PlayerPrefs.GetInt("soundOn", 1);
        if(currStatus == 1)
        {
            soundBut.GetComponent<Image>().sprite = soundOn;
        }
        else if(currStatus == 2 )
        {
            soundBut.GetComponent<Image>().sprite = soundOff;
        }
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.shapes.launch");
    }

    public void ShowTest()
    {
        HeyzapAds.showMediationTestSuite();
    }

    public void ShowMoreApps()
    {
        Chartboost.showMoreApps(CBLocation.Default);
        Chartboost.showMoreApps(CBLocation.Default);
    }

    public void ShowTut()
    {
        Application.LoadLevel(2);
    }

    public static bool didShowCrossAd;

    public void BuyNoAds()
    {
        // This only starts the purchase; its outcome arrives later through OnMarketPurchase.
        StoreInventory.BuyItem(SlingSoomlaAssets.NO_ADS_LTVG.ItemId);
    }
    private void OnMarketPurchase(PurchasableVirtualItem pvi, string arg2, Dictionary<string, string> arg3)
    {
        // Other purchased items are ignored here, and only the no-ads item sets "purchad" to 1.
        if (pvi.ItemId == SlingSoomlaAssets.NO_ADS_LTVG.ItemId)
        {
            PlayerPrefs.SetInt("purchad", 1);
        }
    }
}
