/*
 * Draws a search field that starts filled with a placeholder prompt. On the first edit the prompt
 * is removed, and each later non-empty change scrolls the friends chart to the typed name.
 * Example: typing "a" after the prompt leaves "a". Deleting a character of the prompt fails the
 * StartsWith check and clears the field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ClassificaSearchFriend : MonoBehaviour {
	
	#region public vars
	public GUIStyle style;
	public Rect position;
	public int depth = -1;
	public ChartFriendsList friendsList;
	public bool StatusBarShift;
	public bool ShiftToTop;
	#endregion
	
	#region private vars
	private string searchText = "Cerca un tuo amico nella classifica.";
	#endregion
	
	/// <summary>
	/// Makes sure the prompt is stripped once only, on the first edit.
	/// </summary>
	private bool firstStart = true;
	private string prevString = string.Empty;
	
	#region private vars
	private System.Collections.ArrayList friends = new System.Collections.ArrayList();
	#endregion
	
	IEnumerator GetFriendsStats() {
		yield return null;
	} //end get friends stat
	
	void OnGUI() {
	
		GUI.depth = depth;
		
		Rect localRect;
	
		if(Screen.width == 1280 && Screen.height == 800 && StatusBarShift) {
			localRect = new Rect(0,(ShiftToTop) ? 12 : 24,Screen.width,Screen.height);		
		}
		else {
			localRect = new Rect(0,0,Screen.width,Screen.height);	
		}
		
		GUI.BeginGroup(localRect);
		
		searchText = GUI.TextField(position, searchText, style);
		
		if(searchText!="Cerca un tuo amico nella classifica.") {
			
			if(firstStart) {
				firstStart = false;
				searchText = searchText.StartsWith("Cerca un tuo amico nella classifica.") ? searchText.Substring("Cerca un tuo amico nella classifica.".Length) : string.Empty;
			}
		
			// prevString stops the chart from being asked to scroll again for the same text on
			// every GUI event.
			if(searchText != prevString && searchText.Length > 0) {
				prevString = searchText;
				if(searchText.Length>0 && friendsList!=null) {
					friendsList.ScrollToUser(searchText);
				}
			}
		}
		
		GUI.EndGroup();
		
	}
}
