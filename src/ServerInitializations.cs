/*
 * Writes the default remote server to the "server" preference on every Awake, replacing any stored
 * value, and then stops unless running on Android. On Android it reaches the current activity
 * through the Unity player class. It then initialises two Java SDK singletons, each obtained by
 * getInstance, through JNI calls that take that activity.
 */
using UnityEngine;

public class ServerInitializations : MonoBehaviour
{
	public enum Device
	{
		unknow,
		iphone3gs,
		iphone4,
		iphone5,
		ipad,
		ipadRetina,
		android,
		androidtablet
	}
	
	private string remoteServer = "http://www.racechallenge.example";
	
	void Awake()
	{
        // this two lines set the default remote server even in debug mode
        PlayerPrefs.SetString("server",remoteServer);
        PlayerPrefs.Save();
        // Everything after this uses AndroidJavaClass, which only works on the Android player.
        if (Application.platform != RuntimePlatform.Android) return;


        #region IMAdTracker Android Only
        #region declare class
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activityContext = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        Debug.Log("UNITY currentActivity:" + activityContext);

        AndroidJavaClass IMAdTrackerClass = new AndroidJavaClass("com.inmobi.adtracker.androidsdk.IMAdTracker");
        AndroidJavaObject trackerInstance = IMAdTrackerClass.CallStatic<AndroidJavaObject>("getInstance");
        #endregion

        #region init
        // The activity fetched above is passed to both init calls, so it must be obtained first.
        // The download goal is reported right after init.
        trackerInstance.Call("init", activityContext, "YOUR_INMOBI_ACCOUNT_ID");
        trackerInstance.Call("reportAppDownloadGoal");
        Debug.Log("UNITY IMAdTracker itialized");
        #endregion
        #endregion

        #region Zanox Android Only
        #region declare class
        AndroidJavaClass zanoxConnectionClass = new AndroidJavaClass("com.zanox.advsdk.ZanoxConnect");
        AndroidJavaObject zanoxInstance = zanoxConnectionClass.CallStatic<AndroidJavaObject>("getInstance");
        #endregion

        #region init
        zanoxInstance.Call("setProgramID", activityContext, "YOUR_ZANOX_PROGRAM_ID");
        zanoxInstance.Call("getZanoxConnection", activityContext);
        Debug.Log("UNITY Zanox itialized");
        #endregion
        #endregion
    }
}
