using UnityEngine;

public class DeviceSpeedManager : MonoBehaviour {
	public enum Speed {Slow, Normal};

	public bool enableSpeedManagement = true;
	[System.NonSerialized]
	public Speed speed = Speed.Normal;
	[System.NonSerialized]
	public static Resolution defaultResolution;

	/// <summary>
	/// We should try not to tie too much logic into DeviceSpeedManager. It is intended to just alter performance related items
	/// </summary>
	void Awake () {
		// Cached once in a static, so later scenes use the native resolution, not a reduced one.
		if (defaultResolution.width == 0)
			defaultResolution = Screen.currentResolution;

		if (enableSpeedManagement)
		{
			//Right now, we are considering a device slow if it has 1 processor or if it has at most 1024 megabytes AND the resolution is at least 1024 by 1000
			if (SystemInfo.processorCount <= 1 || (SystemInfo.systemMemorySize <= 1024 && (defaultResolution.width * defaultResolution.height >= 1024000)))
			{
				speed = Speed.Slow;
			}
	
			if (speed == Speed.Slow)
			{
				Debug.Log("slow device detected");
				// 75 % per side, about 56 % of the pixels.
				Screen.SetResolution(Mathf.FloorToInt(defaultResolution.width * 0.75f), Mathf.FloorToInt(defaultResolution.height * 0.75f), true);
				// Uses quarter-size textures, two mip levels down.
				QualitySettings.masterTextureLimit = 2;
				System.GC.Collect();
			}
		}
		
	
	}
}
