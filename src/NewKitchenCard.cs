using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NewKitchenCard : MonoBehaviour
{
    public Text UnlockText;
    public Button CloseButton;

    /// <summary>
    /// Open the menu with the specified kitchen name and next point
    /// The final level passes -1 to indicate nothing more to unlock
    /// </summary>
    /// <param name="kitchenName">Kitchen name.</param>
    /// <param name="points">Points.</param>
    public void Open(string kitchenName, int points)
    {
        string text = "You have unlocked\n";
        text += string.Format("<color=#FFA500>{0}</color>\n\n", kitchenName);
        // -1 is the only sentinel; any other value, including 0 or another negative, is shown as a
        // point threshold.
        if (points == -1)
        {
            text += "You have unlocked the final kitchen";
        }
        else
        {
            text += "The next kitchen unlocks\n";
            // N0 adds group separators under the current culture, e.g. 12000 shows as 12,000 in
            // en-US.
            text += string.Format("At <color=#FFA500>{0:N0}</color> PTS", points);
        }
        UnlockText.text = text;
        // The close button stays disabled for the first 1.5 seconds the card is open.
        StartCoroutine(ShowCanCloseAnim());
    }

    private IEnumerator ShowCanCloseAnim()
    {
        CloseButton.interactable = false;
        yield return new WaitForSeconds(1.5f);
        CloseButton.interactable = true;
    }
}
