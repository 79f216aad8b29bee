/*
 * Applies frame timing at Awake: vSyncCount is set to 1 or 0 from the checkbox, then the target
 * frame rate, then HOTween is initialized with the permanent-instance flag.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour 
{  
	public bool EnableVerticalSync;
	public int TargetFrameRate = 60;
	public bool HoTweenPermanentInstance = true;

	void Awake()
	{
        if (EnableVerticalSync == true) QualitySettings.vSyncCount = 1; else QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = TargetFrameRate;

		Holoville.HOTween.HOTween.Init(HoTweenPermanentInstance, true, true);
	}
}
