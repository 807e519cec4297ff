/*
 * Sets up the Bugly crash-reporting agent and collects device details as string pairs for its
 * logs. A single shared instance, built through a private constructor, exposes the setup method.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bugly上报异常
/// </summary>
public class BugReportManager {
	private const string BuglyAppIDForiOS = "YOUR_BUGLY_APP_ID";
	
	private BugReportManager ()
	{
		
	}

	/// <summary>
	/// Created eagerly when the class is first touched; the private constructor makes this the only
	/// instance.
	/// </summary>
	public static readonly BugReportManager instance = new BugReportManager ();

	public void BuglyInit()
	{
		BuglyAgent.ConfigDebugMode (false);
		BuglyAgent.ConfigDefault ("Bugly", FunctionSwitch.VERSION,  "player", 0);
		// The agent is set up with the id from FunctionSwitch, and exception capture is switched
		// on only after that init call.
		BuglyAgent.InitWithAppId (FunctionSwitch.BUGLYID);
		BuglyAgent.EnableExceptionHandler ();
	}

	Dictionary<string,string> MyLogCallbackExtrasHandler ()
	{
		BuglyAgent.PrintLog (LogSeverity.Log,"extra handler");

		// Every value is added as a string, so numbers go through string.Format first. The keys
		// are all different, so Add never throws here.
		var extra = new Dictionary<string, string> ();

		//add scene infomation
		extra.Add ("ScreenSolution", string.Format("{0}x{1}", Screen.width, Screen.height));

		//add device infomation
		extra.Add ("deviceModel", SystemInfo.deviceModel);
		extra.Add ("deviceName", SystemInfo.deviceName);
		extra.Add ("deviceType", SystemInfo.deviceType.ToString());
		extra.Add ("deviceUId", SystemInfo.deviceUniqueIdentifier);

		//add gpu infomation
		extra.Add("gDId", string.Format("{0}",SystemInfo.graphicsDeviceID));
		extra.Add("gDName", SystemInfo.graphicsDeviceName);
		extra.Add("gDVdr", SystemInfo.graphicsDeviceVendor);
		extra.Add("gDVer", SystemInfo.graphicsDeviceVersion);
		extra.Add("gDVdrID", string.Format("{0}",SystemInfo.graphicsDeviceVendorID));
		extra.Add("graphicsMemorySize", string.Format("{0}",SystemInfo.graphicsMemorySize));

		//add device mem infomation
		extra.Add("systemMemorySize", string.Format("{0}",SystemInfo.systemMemorySize));

		//add unity version infomation
		extra.Add("UnityVersion", Application.unityVersion);

		return extra;
	}
}
