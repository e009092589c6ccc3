/*
 * Holds the connection state that SocialController reads, answers cloud-save callbacks by ignoring
 * loads and saves and keeping the local bytes on conflict, and signs the player out on request.
 */
using GooglePlayGames;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayCloudController : GooglePlayGames.BasicApi.OnStateLoadedListener {

	public delegate void Elements();

	public bool connected = false;
	
	public Elements elements = null;	
	public bool manualDisconnected = false;
	
	public void OnStateLoaded(bool success, int slot, byte[] data)
	{
	}

	public byte[] OnStateConflict(int slot, byte[] local, byte[] server)
	{
		return local;
	}

	public void OnStateSaved(bool success, int slot)
	{
	}

	public void DisconnectFromGoogle()
	{
		((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
		manualDisconnected = true;
		// Clearing connected makes SocialController's score, achievement and UI calls return early
		// from now on.
		connected = false;
	}
}
