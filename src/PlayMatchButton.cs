/*
 * Draws an image button that, when tapped, stores the chosen match session and last track values
 * in PlayerPrefs, shows the server-connection message and switches scene. The button sits in a
 * full-screen group. On 1280x800 screens with StatusBarShift set, that group moves down 12 or 24
 * pixels, the same offset the other menu buttons use.
 */
using UnityEngine;
using System.Collections;
using System;

[ExecuteInEditMode]
public class PlayMatchButton : MonoBehaviour
{
	public GUIStyle style;
	public Rect position;
	public int depth;
	public bool autoProportion;
	
	public string matchSession;
	public int lastTrack;
	public int lastTrackVerse;
	public int lastTrackSky;
	
	private float progress;
	private string device  = "iPad";
	public string gotoSection = string.Empty;
	
	public bool StatusBarShift;
	public bool ShiftToTop;
	
	void OnGUI()
	{
		GUI.BeginGroup(Screen.width == 1280 && Screen.height == 800 && StatusBarShift ? new Rect(0,(ShiftToTop ? 12 : 24), Screen.width, Screen.height ) : new Rect(0,0,Screen.width, Screen.height));
		
		// Height follows width and the background aspect: a width of 300 on a 600x200 texture
		// gives a height of 100.
		if (autoProportion && style.normal.background != null)
			position.height = position.width/(style.normal.background.width*1f/style.normal.background.height);
		
		GUI.depth = depth;
		if (GUI.Button(position, string.Empty, style))
		{
			if (audio != null)
				audio.Play();
			if (!string.IsNullOrEmpty(gotoSection))
			{
				// These values are saved and flushed before the scene change so the next scene can
				// read the session and track numbers.
				PlayerPrefs.SetString("session", matchSession);
				PlayerPrefs.SetInt("lastTrack", lastTrack);
				PlayerPrefs.SetInt("lastTrackVerse", lastTrackVerse);
				PlayerPrefs.SetInt("lastTrackSky", lastTrackSky);
				PlayerPrefs.Save();
				
				Debug.Log("STARTING SESSION:"+matchSession+" TRACK:"+lastTrack+" VERSE:"+lastTrackVerse+" SKY:"+lastTrackSky);
				
				if (gotoSection != null && gotoSection != string.Empty)
				{
					if (GameObject.Find("MESSAGE_MANAGER") != null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>() != null)
					{
						GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowServerConnection();
					}
					
					// The menu manager object is destroyed before loading only when the section
					// name contains "game", compared case-insensitively.
					if (gotoSection.ToLower().Contains("game"))
					{
						if (GameObject.Find("MENU_MANAGER") != null)
						{
							Destroy(GameObject.Find("MENU_MANAGER"));
							Debug.Log("Destorying MENU MANAGER");
						}
					}
					
					Application.LoadLevel(gotoSection);
				}
			}
		}
		
		GUI.EndGroup();
	}
	
	IEnumerator LoadGameScene()
	{
		// Outside the editor, the scene named gotoSection plus the device suffix loads in the
		// background, with progress shown as a percentage (0.5 shows as "50%"). The message is
		// then hidden and the menu manager removed before the final load. In the editor the scene
		// loads directly.
		if (!Application.isEditor && !string.IsNullOrEmpty(gotoSection))
		{
			Application.backgroundLoadingPriority = ThreadPriority.High;
			AsyncOperation async = Application.LoadLevelAsync(gotoSection + device);
			async.allowSceneActivation = false;
			
			while (!async.isDone) {
				progress = async.progress;
				
				if (GameObject.Find("MESSAGE_MANAGER") != null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>() != null)
				{
					GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowLevelLoading(progress*100+"%");
				}
			}//end while
			
			if (GameObject.Find("MESSAGE_MANAGER") != null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>() != null)
			{
				GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().Hide();
			}
			
			if (GameObject.Find("MENU_MANAGER") != null)
			{
				Destroy(GameObject.Find("MENU_MANAGER"));
				Debug.Log("Destorying MENU MANAGER");
			}
			
			Application.LoadLevel(gotoSection + device);
		}
		else if (!string.IsNullOrEmpty(gotoSection))
		{
			if (GameObject.Find("MENU_MANAGER") != null)
			{
				Destroy(GameObject.Find("MENU_MANAGER"));
				Debug.Log("Destorying MENU MANAGER");
			}
			
			Application.LoadLevel(gotoSection + device);
		}
		
		yield break;
	}
}
