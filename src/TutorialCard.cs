/*
 * Fills the card from a Tutorial: both labels get its text, ArtContainer is emptied, and the
 * continue type picks one label and at most one arrow. Tap steps enable the close button after 1.5
 * seconds; the others keep it disabled, wait until MainLogic.inItemTutorial clears, then hide the
 * hand and arrows and call MainLogic.TutorialCardClose.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialCard : MonoBehaviour
{
    public Text higherText;
    public Text lowerText;
    public GameObject ArtContainer;
    public GameObject UIImagePrefab;
    public GameObject CanClose;
    public Button CloseButton;
    private Text _canCloseText;

    public GameObject hand;
    public GameObject arrowPot;
    public GameObject arrowAway;
    public GameObject arrowShelf;

    public void ShowTutorial(Tutorial tutorial)
    {
        higherText.text = tutorial.Text;
        lowerText.text = tutorial.Text;

        foreach (Transform child in ArtContainer.transform)
        {
            Destroy(child.gameObject);
        }

        // Exactly one label shows: the lower one for Tap, the upper one for every other type.
        higherText.gameObject.SetActive(tutorial.continueType != Tutorial.ContinueType.Tap);
        lowerText.gameObject.SetActive(tutorial.continueType == Tutorial.ContinueType.Tap);
        arrowPot.SetActive(tutorial.continueType == Tutorial.ContinueType.ThrowToPot);
        arrowAway.SetActive(tutorial.continueType == Tutorial.ContinueType.ThrowAway);
        arrowShelf.SetActive(tutorial.continueType == Tutorial.ContinueType.MoveToShelf);

        if (tutorial.continueType == Tutorial.ContinueType.Tap)
        {
            StartCoroutine(ShowCanCloseAnim());
        }
        else
        {
            CanClose.SetActive(false);
            CloseButton.interactable = false;
            StartCoroutine(ItemTutorialHandler());
        }
    }
    private IEnumerator ItemTutorialHandler()
    {
        // Polls once per frame; the hints stay up until MainLogic clears this flag.
        while (MainLogic.self.inItemTutorial)
            yield return null;

        hand.SetActive(false);
        arrowPot.SetActive(false);
        arrowAway.SetActive(false);
        arrowShelf.SetActive(false);

        MainLogic.self.TutorialCardClose();
    }

    private IEnumerator ShowCanCloseAnim()
    {
        CanClose.SetActive(false);
        CloseButton.interactable = false;

        _canCloseText = CanClose.GetComponent<Text>();

        yield return new WaitForSeconds(1.5f);
        CloseButton.interactable = true;

        CanClose.SetActive(true);

        // Runs MainLogic.TweenAlpha on the close prompt's text once it is active.
        StartCoroutine(MainLogic.TweenAlpha(_canCloseText, 0, 1, 0.5f, false));

    }
}
