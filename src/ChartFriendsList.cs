/*
 * Fetches a ranking once, from Awake, as a '#'-separated string of ';'-separated rows. OnGUI draws
 * a window of those rows inside a group at position. ScrollToUser moves the window's first row. A
 * failed reply, or one starting with '-', leaves the rows empty and reports through
 * MESSAGE_MANAGER when present.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class ChartFriendsList : MonoBehaviour {

	public GUIStyle style;
	public Rect position;
	public int depth;
	public float rowHeight = 40f;
	public string errorText = "Classifica non disponibile.";
	public bool debug;
	private string server = "http://www.game-server.example";
	public readonly string debugserver = "localhost:8888";
	public readonly string path = "/lorlelix.php?o=";
	public readonly string method = "friendsChart&u=";
	private string url = string.Empty;
	private string[] rows = new string[0];
	private int firstRow;

	void Awake() {
		StartCoroutine(GetChart());
	}

	IEnumerator GetChart() {
		url = (debug ? debugserver : server)+path+method+WWW.EscapeURL(PlayerPrefs.GetString("username", "1"));
		url += "&p="+WWW.EscapeURL(PlayerPrefs.GetString("password", "nopass"));

		Debug.Log("Getting chart from "+(debug ? debugserver : server)+path+method);
		WWW www = new WWW(url);
		yield return www;

		if(string.IsNullOrEmpty(www.error) && !www.text.StartsWith("-")) {
			rows = www.text.Trim().Split('#');
		} else if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
			GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error ?? errorText);
		}
	}

	//porta in cima la prima riga il cui username comincia con name
	public void ScrollToUser(string name) {
		for(int i = 0; i < rows.Length; i++) {
			// Matching is a case-insensitive prefix test on the first field, and the first hit
			// wins. With rows "anna;10" and "Andrea;8", "AND" selects row 1; no hit leaves
			// firstRow unchanged.
			if(rows[i].Split(';')[0].ToLower().StartsWith(name.ToLower())) {
				firstRow = i;
				return;
			}
		}
	}

	void OnGUI() {
		GUI.depth = depth;
		GUI.BeginGroup(position);
		// A row is drawn only if its bottom edge fits: with a height of 120 and a rowHeight of 40,
		// (i-firstRow+1)*40 <= 120 allows three rows.
		for(int i = firstRow; i < rows.Length && (i-firstRow+1)*rowHeight <= position.height; i++) {
			string[] row = rows[i].Split(';');
			GUI.Label(new Rect(0, (i-firstRow)*rowHeight, position.width, rowHeight), row[0]+" "+row[row.Length-1], style);
		}
		GUI.EndGroup();
	}
}
