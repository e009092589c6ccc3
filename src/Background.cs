/*
 * Stores per-tier kitchen art, names and unlock scores in arrays sharing one index, and maps a
 * score to its tier.
 */
using UnityEngine;

public class Background : MonoBehaviour {
    public Sprite[] BackgroundsSprites;
    public string[] KitchenNames;
    public Sprite[] CounterSprites;
    public int[] PointThresholds;

	/// <summary>
	/// Thresholds must ascend. With {0,100,250}, a score of 120 gives tier 1, and a score below
	/// every threshold gives -1.
	/// </summary>
	public int FindTier(int points)
    {
        int currentTier = -1;
        for (int i = 0; i < PointThresholds.Length; i++)
            if (points >= PointThresholds[i])
                currentTier = i;

        return currentTier;
    }
}
