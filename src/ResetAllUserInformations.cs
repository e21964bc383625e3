using UnityEngine;

public class ResetAllUserInformations : MonoBehaviour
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

    /// <summary>
    /// Wipes every stored preference, including credentials and device, then restores only the
    /// server key.
    /// </summary>
    void Awake() {
        // this function is called to empty PlayerPrefs
        PlayerPrefs.DeleteAll();

        // this two lines set the default remote server even in debug mode
        PlayerPrefs.SetString("server", remoteServer);
        PlayerPrefs.Save();
    }
	
}
