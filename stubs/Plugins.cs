// Stand-ins for the plug-ins that can't be had here: the ad service (AdMobPlugin, not rebuilt:
// it prints the banner's state), the analytics service (GoogleAnalyticsV3: it prints each hit
// that it would send) and the camera image effects (renderer effects: empty behaviours).
using System;
using UnityEngine;

public class AdMobPlugin : MonoBehaviour
{
	public void Load() { Console.WriteLine("[ad] banner loaded"); }

	public void Show() { Console.WriteLine("[ad] banner shown"); }

	public void Hide() { Console.WriteLine("[ad] banner hidden"); }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() { Console.WriteLine("[analytics] session started"); }

	public void StopSession() { Console.WriteLine("[analytics] session stopped"); }

	public void LogScreen(string title) { Console.WriteLine("[analytics] screen: " + title); }

	public void LogEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("[analytics] event: " + category + ", " + action + ", " + label + ", " + value);
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class Vortex : MonoBehaviour { }

	public class NoiseAndScratches : MonoBehaviour { }

	public class MotionBlur : MonoBehaviour { }
}
