using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class AbbandonaButton : MonoBehaviour {

	public GUIStyle style;
	public Rect position;
	public int depth;
	public string matchSession = string.Empty;
	public string gotoSection = string.Empty;
	public string errorText = "Impossibile abbandonare la partita.";
	public bool debug;
	private string device = "iPad";
	private string server = "http://www.game-server.example";
	public readonly string debugserver = "localhost:8888";
	public readonly string path = "/lorlelix.php?o=";
	public readonly string method = "challengeAbandon&u=";
	private string url = string.Empty;

	void OnGUI() {
		// The device is read on every OnGUI call, so a changed "device" preference takes effect on
		// the next tap.
		device = PlayerPrefs.GetString("device", "iPad");
		GUI.depth = depth;
		if(GUI.Button(position, string.Empty, style)) {
			if(audio!=null) {
				audio.Play();
			}
			StartCoroutine(Abandon());
		}
	}

	IEnumerator Abandon() {
		url = (debug ? debugserver : server)+path+method+WWW.EscapeURL(PlayerPrefs.GetString("username", "1"));
		url += "&p="+WWW.EscapeURL(PlayerPrefs.GetString("password", "nopass"));
		url += "&mid="+matchSession;

		Debug.Log("Abandoning match "+matchSession+" on "+(debug ? debugserver : server)+path+method);
		WWW www = new WWW(url);
		yield return www;

		// Any '-' in the body counts as a refusal, not just a leading one, so a reply such as "-1"
		// fails.
		if(string.IsNullOrEmpty(www.error) && !www.text.Contains("-")) {
			Application.LoadLevel(gotoSection+device);
		} else if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
			// Server refusals carry no transport error, so errorText is shown for them.
			GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error ?? errorText);
		}
	}
}
