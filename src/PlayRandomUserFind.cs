/*
 * Shows as a label the username returned by the server's random user request. refresh clears the
 * shown name and starts the request. A successful reply not starting with '-' becomes the trimmed
 * name; any other outcome leaves it empty and reports through MESSAGE_MANAGER when present.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class PlayRandomUserFind : MonoBehaviour {

	public GUIStyle style;
	public Rect position;
	public int depth;
	public string username = string.Empty;
	public string errorText = "Nessun avversario trovato.";
	public bool debug;
	private string server = "http://www.game-server.example";
	public readonly string debugserver = "localhost:8888";
	public readonly string path = "/lorlelix.php?o=";
	public readonly string method = "randomUser&u=";
	private string url = string.Empty;

	public void refresh() {
		// Clearing first means a failed request shows no name rather than the previous one.
		username = string.Empty;
		StartCoroutine(FindRandomUser());
	}

	IEnumerator FindRandomUser() {
		url = (debug ? debugserver : server)+path+method+WWW.EscapeURL(PlayerPrefs.GetString("username", "1"));
		url += "&p="+WWW.EscapeURL(PlayerPrefs.GetString("password", "nopass"));

		Debug.Log("Getting random user from "+(debug ? debugserver : server)+path+method);
		WWW www = new WWW(url);
		yield return www;

		if(string.IsNullOrEmpty(www.error) && !www.text.StartsWith("-")) {
			username = www.text.Trim();
		} else if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
			GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error ?? errorText);
		}
	}

	void OnGUI() {
		GUI.depth = depth;
		GUI.Label(position, username, style);
	}
}
