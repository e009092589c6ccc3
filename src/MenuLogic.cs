/*
 * Drives the main menu scene: panel switching, audio toggles, social login, the in-app store and
 * life refills. Start restores mute settings from PlayerPrefs and wires the billing events before
 * initialising billing. It then tops up lives by elapsed real time and locks the start button when
 * none remain. GoTo records the target panel and plays the chooser animation at its button, and
 * ChangeMenu later reads that target to swap panels. Billing callbacks refresh the store buttons
 * and the purchase-based flags in GlobalVars.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;


public class MenuLogic : MonoBehaviour {

	/// <summary>
	/// Set in Start; the billing callbacks reach the menu through it.
	/// </summary>
	public static MenuLogic instance;

	public GameObject menuChooser, main, options, highscore, social, store, loading, backgrounds, TMusic, TSoundFX, BStart, HeartIcon;
	public Text LifeCount, NewLivesInTime;
	public string toMenu = "Main";
	public Tutorial[] tutorialsToReset;

    /// <summary>
    /// Login is attempted two seconds after the social service is activated.
    /// </summary>
    private IEnumerator delayedLogin()
    {
        SocialController.Activate();
        yield return new WaitForSeconds(2f);
        SocialController.SocialLogin();
    }
	void Start()
    {
        instance = this;
		AudioManager.PlayMusic_Menu();
		// A stored 1 means muted. A missing key reads as 0, so sound starts on.
		if (PlayerPrefs.GetInt("MuteSFX") == 1)
		{
			TSoundFX.GetComponent<Toggle>().isOn = false;
			AudioManager.MuteSoundEffects();
		}
		if (PlayerPrefs.GetInt("MuteMusic") == 1)
		{
			TMusic.GetComponent<Toggle>().isOn = false;
			AudioManager.MuteMusic();
		}
        
        SocialController.Data.elements = OnSocialStateChanged;
        StartCoroutine(delayedLogin());
        // A target left in GlobalVars.SendToMenu opens that panel directly instead of the main
        // one.
        if (GlobalVars.SendToMenu != string.Empty)
        {
			Debug.Log (GlobalVars.SendToMenu);
            toMenu = GlobalVars.SendToMenu;
           ChangeMenu();
        }

		// Handlers are attached before Initialise is called below, so callbacks triggered by
		// initialisation find them in place.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.onDownloadProgressedEvent += (string item, int progress) =>
		{
			Debug.Log(item + " " + progress);
		};
		Unibiller.onDownloadFailedEvent += (arg1, arg2) =>
		{
			Debug.LogError(arg2);
		};
		Unibiller.onDownloadCompletedEventString += (obj, dir) =>
		{
			Debug.Log("Completed download: " + obj);
			var di = new DirectoryInfo(dir);
			foreach (var fi in di.GetFiles())
			{
				Debug.Log(fi.Name);
				// Every file name is logged, but only the contents of files whose names end in txt
				// and that are under 10000 bytes.
				if (fi.Name.EndsWith("txt") && fi.Length < 10000)
				{
					Debug.Log(Unibill.Impl.Util.ReadAllText(fi.FullName));
				}
			}
		};
		GlobalVars.Lives = PlayerPrefs.GetInt ("Lives");
		Unibiller.Initialise();
		DateTime current = System.DateTime.Now;
		// The last refill time is stored as DateTime.ToBinary text in invariant culture, matching
		// the write below.
		string sysString = PlayerPrefs.GetString ("sysString");
		TimeSpan difference;
		if (sysString != string.Empty) {
			DateTime oldTime = DateTime.FromBinary (Convert.ToInt64 (sysString, System.Globalization.CultureInfo.InvariantCulture));
			difference = current.Subtract (oldTime);
		} else {
			// this is first run
			difference = new TimeSpan(0, 4, 0, 0, 0);
		}
		Debug.Log (difference.ToString());
		// Each whole hour adds 3 lives, capped at LifeLimit. A gap of 2 h 40 min adds 6, and a
		// first run counts as 4 h, adding 12.
		int passedHours = (int)difference.TotalHours;
		if (passedHours >= 1) {
			for(int i = 0; i < passedHours ; i++){
				GlobalVars.Lives += 3;
			}
			if (GlobalVars.Lives > GlobalVars.LifeLimit)
				GlobalVars.Lives = GlobalVars.LifeLimit;

			// The stamp is only rewritten once at least an hour has passed, so shorter gaps keep
			// accumulating. After a refill, the leftover minutes (40 in the example above) start
			// again from zero.
			PlayerPrefs.SetString ("sysString", System.DateTime.Now.ToBinary ().ToString (System.Globalization.CultureInfo.InvariantCulture));
			PlayerPrefs.SetInt ("Lives", GlobalVars.Lives);
			PlayerPrefs.Save ();
		}
		LifeCount.text = "x" + GlobalVars.Lives;
		// With no lives, start is disabled and its animation is almost frozen. The wait shown is
		// the rest of the current hour: 25 minutes elapsed shows 35.
		if (GlobalVars.Lives == 0) {
			BStart.GetComponent<Button>().interactable = false;
			BStart.GetComponentInChildren<Animator>().speed = 0.0001f;
			NewLivesInTime.text = "3 new lives in "+ (60 - difference.Minutes) +" minutes !";
		} else
			NewLivesInTime.gameObject.SetActive (false);

		Debug.Log ("Reached the end of start");
    }

	/// <summary>
	/// Places the chooser 10 units below the button named "B" plus the menu and restarts its
	/// animation. The panel itself only changes in ChangeMenu.
	/// </summary>
	public void GoTo(string menu)
	{
		toMenu = menu;
		menuChooser.SetActive(true);
		menuChooser.transform.position = GameObject.Find ("B" + menu).transform.position - new Vector3 (0, 10, 0);
		menuChooser.GetComponent<Animator>().Play(0);
		AudioManager.Playpen_circle ();
	}

    /// <summary>
    /// Hides every panel first, then shows the one named by toMenu; unknown names fall back to the
    /// main panel.
    /// </summary>
    public void ChangeMenu()
    {
        AudioManager.Playmenu_rip();
        menuChooser.SetActive(false);
        main.SetActive(false);
        options.SetActive(false);
        highscore.SetActive(false);
        social.SetActive(false);
        store.SetActive(false);
		backgrounds.SetActive(false);
        // update menu items
		switch (toMenu)
		{
			case "Start": 	main.SetActive(true); LoadScene.Load("Game"); break;
			case "Options": options.SetActive(true); break;
			case "Backgrounds": backgrounds.SetActive(true); break;
			case "HighScore": highscore.SetActive(true); break;
			// The store panel is activated before the refresh because GameObject.Find only finds
			// active objects.
			case "Store": store.SetActive(true); RefreshBuyList(); break;
			case "Social": social.SetActive(true); break;
			case "Back": main.SetActive(true); break;
			case "Quit": main.SetActive(true); Application.Quit(); break;
			default: 	main.SetActive(true);  break;
		}

    }
	public void ToggleSFX(Toggle value)
	{
		if (value.isOn)
			AudioManager.UnMuteSoundEffects();
		else
			AudioManager.MuteSoundEffects();
		// Stored inverted, 1 for muted, as Start reads it.
		PlayerPrefs.SetInt ("MuteSFX", value.isOn ? 0: 1);
		PlayerPrefs.Save ();
	}

	public void ToggleMusic(Toggle value)
	{
		if (value.isOn)
			AudioManager.UnMuteMusic();
		else
			AudioManager.MuteMusic();
		PlayerPrefs.SetInt ("MuteMusic", value.isOn ? 0 : 1);
		PlayerPrefs.Save ();
	}
    public void ShowLeaderboard()
    {
        SocialController.ShowLeaderboard();
    }

    public void ShowAchivements()
    {
        SocialController.ShowAchivements();
    }

	public void RestorePurchases()
	{
		Unibiller.restoreTransactions ();
	}



	public void Buy(string item)
	{
		// The item name is appended to a fixed product id prefix, which must match the ids checked
		// below.
		Unibiller.initiatePurchase("com.rendaria.blindchef." + item, string.Empty);
	}


	public void RefreshBuyList()
	{
		// Each button stays usable only while its product has no recorded purchase.
		GameObject.Find ("StoreItem20lives").GetComponent<Button> ().interactable = Unibiller.GetPurchaseCount ("com.rendaria.blindchef.20lives") == 0 ;
		GameObject.Find ("StoreItemNoAds").GetComponent<Button> ().interactable = Unibiller.GetPurchaseCount("com.rendaria.blindchef.noads") == 0;
		GameObject.Find ("StoreItemInfiniteLives").GetComponent<Button> ().interactable = Unibiller.GetPurchaseCount ("com.rendaria.blindchef.infinitelives") == 0;
		GameObject.Find ("StoreItemNoAdsAndLives").GetComponent<Button> ().interactable = Unibiller.GetPurchaseCount ("com.rendaria.blindchef.noadsandlives") == 0;
	}

	public void RefreshBuyListVars()
	{
		// A purchase count of exactly 1 counts as owned. The bundle product grants both infinite
		// lives and no ads.
		GlobalVars.LifeLimit = Unibiller.GetPurchaseCount("com.rendaria.blindchef.20lives") == 1 ? 20 : 10;
		GlobalVars.InfiniteLives = Unibiller.GetPurchaseCount ("com.rendaria.blindchef.infinitelives") == 1 || Unibiller.GetPurchaseCount("com.rendaria.blindchef.noadsandlives") == 1;
		GlobalVars.NoAds = Unibiller.GetPurchaseCount ("com.rendaria.blindchef.noads") == 1 || Unibiller.GetPurchaseCount("com.rendaria.blindchef.noadsandlives") == 1;
		// Infinite lives hides the life counter and undoes the zero-lives lock set in Start.
		if (GlobalVars.InfiniteLives) {
			GlobalVars.Lives = 99;
			GlobalVars.LifeLimit = 99;
			Debug.Log(HeartIcon);
			HeartIcon.SetActive(false);
			LifeCount.gameObject.SetActive(false);
			NewLivesInTime.gameObject.SetActive(false);
			BStart.GetComponent<Button> ().interactable = true;
			BStart.GetComponentInChildren<Animator>().speed = 1f;
		}
	}

	private void onBillerReady(UnibillState state)
	{
		Debug.Log("onBillerReady:" + state);
		// SUCCESS_WITH_ERRORS is still treated as usable. Only the flags are refreshed here, not
		// the store buttons.
		if (state == UnibillState.SUCCESS || state == UnibillState.SUCCESS_WITH_ERRORS)
		{
			Debug.Log("Store OK");
			MenuLogic.instance.RefreshBuyListVars();

		}
		else
			Debug.Log("STORE FAILED");
	}
	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
		MenuLogic.instance.RefreshBuyList ();
		MenuLogic.instance.RefreshBuyListVars();
	}
	
	private void onPurchased(PurchaseEvent e)
	{
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log (string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name,
		                         Unibiller.GetPurchaseCount(e.PurchasedItem)));
		MenuLogic.instance.RefreshBuyList ();
		MenuLogic.instance.RefreshBuyListVars();
	}
	
	private void onCancelled(PurchasableItem item)
	{
		Debug.Log("Purchase cancelled: " + item.Id);
	}

	private void onDeferred(PurchasableItem item)
	{
		Debug.Log("Purchase deferred blud: " + item.Id);
	}
	
	private void onFailed(PurchasableItem item)
	{    
		Debug.Log("Purchase failed: " + item.Id);
	}

    /// <summary>
    /// Told after every login attempt, failed ones too.
    /// </summary>
    private void OnSocialStateChanged()
    {
        Debug.Log("Social connected: " + SocialController.Data.connected);
    }

    public void ResetTutorials()
    {
        foreach (Tutorial t in tutorialsToReset)
            t.isCompleted = false;
    }


}
