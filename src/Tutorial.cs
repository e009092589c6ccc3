/*
 * One tutorial step; its completion flag lives in PlayerPrefs under the GameObject's name, so
 * same-named tutorials share it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public enum ContinueType { Tap, ThrowToPot, ThrowAway, MoveToShelf }
	public string Text;
	public GameObject mask;		
	public ContinueType continueType;

	public string name {
		get{ return gameObject.name; }
	}

	public bool isCompleted {
		get
		{ 
			// A missing key reads 0, so a tutorial never saved counts as not completed.
			return PlayerPrefs.GetInt(name, 0) == 1;
		}

		set 
		{
			PlayerPrefs.SetInt(name, value?1:0);
			PlayerPrefs.Save();
		}
	}
}
