/*
 * Applies the selected kitchen art at scene start. After a new high score, it checks whether a
 * higher kitchen tier was reached; if so, it selects that tier and reports its name and the next
 * unlock score.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : MonoBehaviour {

    public Background backgroundData;
    public Image BackgroundImage;
    public SpriteRenderer CounterImage;
	

    void Start()
    {
        int id = GlobalVars.SelectedBG;
		// -1 means the basic kitchen, so the scene's own art is left unchanged.
		if (id == -1)
			return;
		Sprite spriteLeft = backgroundData.BackgroundsSprites[id];
		Sprite spriteRight = backgroundData.CounterSprites[id];


        if (spriteLeft != null)
        {
            BackgroundImage.sprite = spriteLeft;
            CounterImage.sprite = spriteRight;
        }
    }

    /// <summary>
    /// Compares the tiers of the two scores. With thresholds {0,100,250}, going from 90 to 130
    /// moves tier 0 to tier 1, which returns tier 1's name and 250. At the top tier, points is -1.
    /// </summary>
    public bool DidUnlockNewKitchen(int oldHighScore, int newHighScore, out string name, out int points)
    {
        int oldTier = backgroundData.FindTier(oldHighScore);
        int newTier = backgroundData.FindTier(newHighScore);

        if (newTier <= oldTier)
        {
            name = string.Empty;
            points = -1;
            return false;
        }

        name = backgroundData.KitchenNames[newTier];
		
		if ((newTier + 1) < backgroundData.PointThresholds.Length)
		{
			points = backgroundData.PointThresholds[newTier + 1];
		}
		else
		{
			points = -1;
		}
		// The newly unlocked kitchen becomes the selected one straight away.
		GlobalVars.SelectedBG = newTier;
        return true;
    }
}
