/*
 * Deactivates this object on Awake depending on platform and hideOnIos.
 */
using UnityEngine;

public class iOSButtonSwitcher : MonoBehaviour
{
	public bool hideOnIos = true;

	private void Awake()
	{
		bool showReal = !hideOnIos;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// hideOnIos true deactivates on iPhone only; false deactivates everywhere else.
			showReal = !showReal;
		}

		if (showReal)
		{
			gameObject.SetActive(false);
		}
	}
}
