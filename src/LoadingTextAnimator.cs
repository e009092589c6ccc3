/*
 * Cycles the attached Text through zero to three dots, 0.2 seconds each, so one cycle takes 0.8
 * seconds, for as long as the coroutine runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingTextAnimator : MonoBehaviour {

	private const float DELAY = 0.2f;

	void Start() {
		StartCoroutine(TextAnim());
	}
	
	IEnumerator TextAnim() {
		Text text = GetComponent<Text>();
		
		while(true) {
			text.text = string.Empty;
			yield return new WaitForSeconds(DELAY);
			text.text = ".";
			yield return new WaitForSeconds(DELAY);
			text.text = "..";
			yield return new WaitForSeconds(DELAY);
			text.text = "...";
			yield return new WaitForSeconds(DELAY);
		}
	}
}
