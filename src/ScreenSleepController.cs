using UnityEngine;

public class ScreenSleepController : MonoBehaviour
{
    public ScreenSleepController()
	{
	}


	//Keeps the screen awake while the application has focus on mobile platforms
	private void OnApplicationFocus(bool hasFocus)
	{
		if (PlatformChecks.IsMobilePlatform(PlatformChecks.PlatformScope.Runtime))
		{
			if (hasFocus)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			else
			{
				// Losing focus hands sleep back to the system setting so the device can dim again.
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
		}
    }
}
