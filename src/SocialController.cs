/*
 * Wraps Unity's Social API over Google Play Games for scores, achievements and sign-in. SocialIDs
 * turns readable keys into service IDs and returns null for unknown keys. The score, achievement
 * and UI methods return early unless Data.connected is set, and only a successful SocialLogin sets
 * it. Login state is also written to the "CloudConnexion" PlayerPrefs key as "no", "ask",
 * "successful" or "failed".
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

internal static class SocialIDs
{
	/// <summary>
	/// Keys are the names passed to Get; every name in recipsList has an entry, along with
	/// "highscores", the streak achievements and "Al dente".
	/// </summary>
	private static readonly Dictionary<string, string> _androidAchivmentTable = new Dictionary<string, string>
	{
		{ "highscores", "GPG_ID_HIGHSCORES" },
		{ "3 in a row", "GPG_ID_3_IN_A_ROW" },
		{ "5 in a row", "GPG_ID_5_IN_A_ROW" }, 
		{ "10 in a row", "GPG_ID_10_IN_A_ROW" },
		{ "Chicken noodle soup", "GPG_ID_CHICKEN_NOODLE_SOUP" },
		{ "Pizzas", "GPG_ID_PIZZAS" },
		{ "Beef Burger", "GPG_ID_BEEF_BURGER" },
		{ "Pasta", "GPG_ID_PASTA" },
		{ "Chicken Salad", "GPG_ID_CHICKEN_SALAD" },
		{ "Chicken Burger", "GPG_ID_CHICKEN_BURGER" },
		{ "Corn Salad", "GPG_ID_CORN_SALAD" },
		{ "Chicken schnitzel", "GPG_ID_CHICKEN_SCHNITZEL" },
		{ "Omelette", "GPG_ID_OMELETTE" },
		{ "Beef Cutlet", "GPG_ID_BEEF_CUTLET" },
		{ "Vegetable Cutlet", "GPG_ID_VEGETABLE_CUTLET" },
		{ "Chicken mushroom rice toss", "GPG_ID_CHICKEN_MUSHROOM_RICE_TOSS" },
		{ "Chicken and Potato dumplings", "GPG_ID_CHICKEN_POTATO_DUMPLINGS" },
		{ "Tortilla Chicken soup", "GPG_ID_TORTILLA_CHICKEN_SOUP" },
		{ "Mexican rice", "GPG_ID_MEXICAN_RICE" },
		{ "Al dente", "GPG_ID_AL_DENTE" }
	};
	
	private static readonly Dictionary<string, string> _iOSAchivmentTable = new Dictionary<string, string>
	{
		{ "highscores", "com.rendaria.blindchef.highscore" },
		{ "3 in a row", "com.RendaRia.BlindChef.3inarow" },
		{ "5 in a row", "com.RendaRia.BlindChef.5inarow" }, 
		{ "10 in a row", "com.RendaRia.BlindChef.10inarow" },
		{ "Chicken noodle soup", "com.RendaRia.BlindChef.ChickenNoodle" },
		{ "Pizzas", "com.RendaRia.BlindChef.Pizzas" },
		{ "Beef Burger", "com.RendaRia.BlindChef.BeefBurger" },
		{ "Pasta", "com.RendaRia.BlindChef.Pasta" },
		{ "Chicken Salad", "com.RendaRia.BlindChef.ChickenSalad" },
		{ "Chicken Burger", "com.RendaRia.BlindChef.ChickenBurger" },
		{ "Corn Salad", "com.RendaRia.BlindChef.CornSalad" },
		{ "Chicken schnitzel", "com.RendaRia.BlindChef.ChickenSchnitzel" },
		{ "Omelette", "com.RendaRia.BlindChef.Omelette" },
		{ "Beef Cutlet", "com.RendaRia.BlindChef.BeefCutlet" },
		{ "Vegetable Cutlet", "com.RendaRia.BlindChef.VegtableCutlet" },
		{ "Chicken mushroom rice toss", "com.RendaRia.BlindChef.CMRT" },
		{ "Chicken and Potato dumplings", "com.RendaRia.BlindChef.CAPD" },
		{ "Tortilla Chicken soup", "com.RendaRia.BlindChef.TortillaSoup" },
		{ "Mexican rice", "com.RendaRia.BlindChef.MexicanRice" },
		{ "Al dente", "com.RendaRia.BlindChef.AlDente" }
	};

	/// <summary>
	/// Stays null until the first Get, which points it at the Android table for the rest of the
	/// run.
	/// </summary>
	private static Dictionary<string, string> _achivementTable = null;
	public static string[] recipsList = { "Chicken noodle soup", "Pizzas", "Beef Burger", "Pasta", "Chicken Salad", "Chicken Burger",
							  "Corn Salad", "Chicken schnitzel","Omelette", "Beef Cutlet", "Vegetable Cutlet",
											"Chicken mushroom rice toss", "Chicken and Potato dumplings", 
											"Tortilla Chicken soup", "Mexican rice" };

	public static string Get(string word)
	{
		if (_achivementTable == null)
		{
			_achivementTable = _androidAchivmentTable;
		}
		string result;
		// Example: Get("Pasta") returns "GPG_ID_PASTA"; a key not in the table, including one that
		// differs only in case, returns null.
		if (_achivementTable.TryGetValue(word, out result))
		{
			return result;
		}
		return null;
	}

}



public static class SocialController 
{
	private static Action<bool> mr = null;
	private static Action<bool> ms = null;

	/// <summary>
	/// Shared state: its connected flag gates the calls below, and its elements callback runs after
	/// every login attempt.
	/// </summary>
	public static GooglePlayCloudController Data = new GooglePlayCloudController();

	private static bool _isActive = false;

	/// <summary>
	/// Posts the high score.
	/// </summary>
	/// <param name="value">Value.</param>
	/// 
	public static void PostHighScore(int value)
	{
		if (!Data.connected)
			return;
		// The callback ignores success, so a failed post is neither retried nor logged.
		Social.ReportScore (value, SocialIDs.Get ("highscores"), (bool success) => {
			return;
		});
	}
	
	/// <summary>
	/// Unlocks the achivement.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static void UnlockAchivement(string id)
	{
		if (!Data.connected)
			return;
		Debug.Log("UnlockAchivement " + id);

		// A progress of 100 marks the achievement fully unlocked; an unknown key reaches this call
		// as a null ID.
		Social.ReportProgress(SocialIDs.Get(id),100.0f, (bool success) => {
			Debug.Log( "UnlockAchivement successful" + id);
		});
	}

	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	public static void ShowLeaderboard()
	{
		if (!Data.connected)
			return;
		// Calls PlayGamesPlatform directly so the high-score board ID can be passed to the
		// leaderboard view.
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(SocialIDs.Get("highscores"));
	}
	/// <summary>
	/// Shows the achivements.
	/// </summary>
	public static void ShowAchivements()
	{
		if (!Data.connected)
			return;
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Disables the google play, the player choose to disable it.
	/// </summary>
	public static void DisableGooglePlay()
	{
		if (Data.connected)
		{
			Data.DisconnectFromGoogle();
		}
		// Written whether or not a session was open, so the opt-out is stored even if the player
		// never signed in.
		PlayerPrefs.SetString("CloudConnexion", "no");

	}
	
	public static void EnableSocial()
	{

		// "ask" is replaced by "successful" or "failed" once the authentication callback runs.
		PlayerPrefs.SetString("CloudConnexion", "ask");
		SocialLogin();
	}
	
	public static void Activate()
	{
		// Ensures PlayGamesPlatform.Activate runs at most once, however many times login is
		// attempted.
		if (_isActive)
			return;
		
		_isActive = true;
		Debug.Log("Trying Activate");
		
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		
	}

	/// <summary>
	/// Social the login.
	/// </summary>
	public static void SocialLogin()
	{
		// Already signed in: elements runs at once without a new authentication, so it must be
		// assigned before any login call.
		if (Data.connected)
		{
			Data.elements();
			return;
		}

		if (!_isActive)
			Activate();		
		Debug.Log("Trying Auth");
		Social.localUser.Authenticate((bool success) =>
		{
			if (success)
			{
				Debug.Log("Authentication successful");
				string userInfo = "Username: " + Social.localUser.userName + 
					"\nUser ID: " + Social.localUser.id + 
						"\nIsUnderage: " + Social.localUser.underage;
				Debug.Log(userInfo);
				PlayerPrefs.SetString("CloudConnexion", "successful");
				// Reached only when connected was false, so a failed attempt leaves it false.
				Data.connected = true;
			}
			else
			{
				Debug.Log("Authentication failed");
				PlayerPrefs.SetString("CloudConnexion", "failed");
			}
			
			// Runs on success and failure alike; callers tell the outcome apart by reading
			// Data.connected.
			Data.elements();
		});

	}

}
