/*
 * One card in the kitchen strip. It shows a tier's art, name and required score, is greyed out
 * until the high score reaches that score, is outlined while it is the selected kitchen, and
 * selects its tier when clicked if unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BackgroundPicker : MonoBehaviour, IPointerClickHandler {

	public Image image;
	public Text name;
	public Text score;
	public GameObject outline;
	public GameObject grayMask;
	private Background backgrounds;
	private int tier;
	
	public void SetBackground(Background backgrounds, int tier)
	{
		this.backgrounds = backgrounds;
		this.tier = tier;
		image.sprite = backgrounds.BackgroundsSprites[tier];
		name.text = backgrounds.KitchenNames[tier];
		score.text = backgrounds.PointThresholds[tier].ToString();
		grayMask.SetActive (GlobalVars.HighScore < backgrounds.PointThresholds[tier]);
	}

	/// <summary>
	/// Turns this card into the basic kitchen, tier -1, which is always selectable.
	/// </summary>
	public void SetBasic()
	{
		this.backgrounds = null;
		tier = -1;
		score.text = "0";
	}

	void Update()
	{
		outline.SetActive (GlobalVars.SelectedBG == tier);
	}

    #region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		// The tier test runs first, so the basic card's null backgrounds is never read.
		if (tier == -1 || GlobalVars.HighScore >= backgrounds.PointThresholds[tier])
			GlobalVars.SelectedBG = tier;
	}
    #endregion

}
