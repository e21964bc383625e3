/*
 * Draws a skinned button that either logs the user in or opens another scene. When both the
 * username and password objects are assigned, a click checks the two input fields locally and
 * starts the Login coroutine. Otherwise a click optionally writes a PlayerPrefs key and loads
 * gotoSection plus the device suffix. Login sends the credentials to the server and reads the
 * reply. On success it stores the user data in PlayerPrefs, optionally starts UpdateUDID, and
 * chooses the next scene. Messages go through a MessageManager found by the object name
 * "MESSAGE_MANAGER".
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class AccediButton : MonoBehaviour {

	#region public vars
	public GUIStyle style;
	public Rect position;
	public int depth;
	public GameObject usernameGO;
	public GameObject passwordGO;
	/// <summary>
	/// This value is written under keyToSetOnClick, but only on the navigation path and only while
	/// checkBoxToCheckToWriteKey is assigned and checked.
	/// </summary>
	public string valueToSetOnClick = string.Empty;
	public string keyToSetOnClick = string.Empty;
	public string gotoSection = "MenuHome"; //section where to go to on success
	public string gotoRegisterSection = "MenuRegisterContestScene"; //section where to go to on success
	/// <summary>
	/// Shown when either field is empty.
	/// </summary>
	public string errorText;
	public bool autoLogin;
	public bool autoProportion;
	private string device = "iPad";
	public CheckBoxToggle checkBoxToCheckToWriteKey;
	/// <summary>
	/// Only has an effect on a 1280x800 screen. There the whole GUI group moves down by 12 px if
	/// ShiftToTop is set, or by 24 px if not.
	/// </summary>
	public bool StatusBarShift;
	public bool ShiftToTop;
	public bool debug;
	#endregion

	#region private vars
	private string server = "http://www.game-server.example";
	public readonly string debugserver = "localhost:8888";
	public readonly string path = "/lorlelix.php?o=";
	public readonly string method = "login&u=";
	public readonly string methodUDID = "userInfoSave&u=";
	/// <summary>
	/// Shared by Login and UpdateUDID. Each one rebuilds it before sending its request.
	/// </summary>
	private string url = string.Empty;
	#endregion
	
	void OnGUI() {
	
		// Re-read on every GUI event. Scene names are built as section plus device, so "MenuHome"
		// plus "iPad" loads "MenuHomeiPad".
		device = PlayerPrefs.GetString("device", "iPad");
		
		Rect localRect;
	
		if(Screen.width == 1280 && Screen.height == 800 && StatusBarShift) {
			localRect = new Rect(0,(ShiftToTop) ? 12 : 24,Screen.width,Screen.height);		
		}
		else {
			localRect = new Rect(0,0,Screen.width,Screen.height);	
		}
		
		GUI.BeginGroup(localRect);
		
		// Keeps the image's aspect ratio by taking the first background found among normal, hover
		// and active. Example: a 200x100 texture with width 300 gives height 300/(200/100) = 150.
		if(autoProportion && style.normal.background!=null) {
			position.height = position.width/(style.normal.background.width*1f/style.normal.background.height);
		} else if(autoProportion && style.hover.background!=null) {
			position.height = position.width/(style.hover.background.width*1f/style.hover.background.height);
		}
		else if(autoProportion && style.active.background!=null) {
			position.height = position.width/(style.active.background.width*1f/style.active.background.height);
		}
		
		GUI.depth = depth;
		if(GUI.Button(position, "", style)) {
			if(audio!=null) {
				audio.Play();
			}
		
			if(usernameGO!=null && passwordGO!=null) {
			
				// Both objects must carry an InputTextField component.
				string username = usernameGO.GetComponent<InputTextField>().inputText;
				string password = passwordGO.GetComponent<InputTextField>().inputText;
				
				if(username == null ||  username.Length==0 ||
				   password == null || password.Length==0) {
					// Don't connect D:
					if(GameObject.Find("MESSAGE_MANAGER")!=null) {
						if(GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
							GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(errorText);	
						}
					} else {
						Debug.LogWarning("Messagen manager NOT FOUND");
					}
					 
				}
				else if(password != null && password.Length < 8) {
					if(GameObject.Find("MESSAGE_MANAGER")!=null) {
						if(GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
							GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError("Il campo password deve essere lungo almeno 8 caretteri.");	
						}
					} else {
						Debug.LogWarning("Messagen manager NOT FOUND");
					}
				}
				else {
					// Shows a progress message, which Login hides on success.
					if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
						GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowMessage("Login in corso...");	
					}
					StartCoroutine(Login(username, password));
					
				}
				
			} else if(gotoSection!=null && gotoSection!=string.Empty) {
				
				// Records the current scene as "from" so the bottom bar's back button can return
				// to it. Settings scenes are left out, so going back never lands in settings.
				if(!Application.loadedLevelName.ToLower().Contains("settings")) {
					PlayerPrefs.SetString("from", Application.loadedLevelName);
				}
			
				if(checkBoxToCheckToWriteKey !=null && checkBoxToCheckToWriteKey.status) {
					if(!string.IsNullOrEmpty(keyToSetOnClick)) {
						PlayerPrefs.SetString(keyToSetOnClick, valueToSetOnClick);
					}
				}
				// Saved before the scene load so the written keys persist.
				PlayerPrefs.Save();
				Application.LoadLevel(gotoSection+device);
				
			}
			
		} //end button
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Sends the stored device id for the user. The dev parameter is "1" in the editor or on
	/// Android and "0" elsewhere. Only a transport error is reported; the reply text is not read.
	/// </summary>
	IEnumerator UpdateUDID(string username, string password, string udid) {
		
		if(server == string.Empty) {
			server = PlayerPrefs.GetString("server", debugserver);
		}
		
		string device = (Application.isEditor) ? "1" : (Application.platform == RuntimePlatform.Android) ? "1" : "0";
		
		url = ((debug) ? debugserver : server)+path+methodUDID+WWW.EscapeURL(username)+"&p="+WWW.EscapeURL(password)+"&udid="+udid+"&dev="+device;
		
		if(string.IsNullOrEmpty(url)) { yield break; }
	
		Debug.Log("Updating user profile to "+((debug) ? debugserver : server)+path+methodUDID+username);
		
		WWW www = new WWW(url);
		
		// Suspends the coroutine until the request finishes.
		yield return www;
		
		if(www.error!=null) {
			Debug.Log("Error login: "+www.error);
			if(GameObject.Find("MESSAGE_MANAGER")!=null) {
				if(GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
					GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error);
					yield break;
				}
			} else {
				Debug.LogWarning("Message manager NOT FOUND");
			}
		}
	
	}
	
	IEnumerator Login(string username, string password) {
		
		if(server == string.Empty) {
			server = PlayerPrefs.GetString("server", debugserver);
		}
		
		// Username and password are URL-escaped so characters such as '&' cannot break the query
		// string.
		url = ((debug) ? debugserver : server)+path+method+WWW.EscapeURL(username)+"&p="+WWW.EscapeURL(password);
		
		if(string.IsNullOrEmpty(url)) { yield break; }
	
		// The log line leaves out the password.
		Debug.Log("Logging to "+((debug) ? debugserver : server)+path+method+username);
		
		WWW www = new WWW(url);
		
		yield return www;
		
		if(www.error!=null) {
			
			Debug.Log("Error login: "+www.error);
			
			if(GameObject.Find("MESSAGE_MANAGER")!=null) {
				if(GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
					GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error);
					yield break;
				}
			} else {
				Debug.LogWarning("Message manager NOT FOUND");
			}
			
		} else {
			
			Debug.Log(www.text);
		
			Debug.Log("RESULT:"+www.text);
			
			// A reply starting with "-" is a server-side failure. If it contains "-2" one message
			// is chosen, otherwise the other one is.
			if(www.text.Trim().StartsWith("-")) {
				if(GameObject.Find("MESSAGE_MANAGER")!=null) {
					string serverError = www.text.Contains("-2") ? "Username e/o password non validi" : "Username e/o password mancanti.";
					if(GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
						GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(serverError);
						yield break;
					}	
				} else {
					Debug.LogWarning("Messagen manager NOT FOUND");	
				}
			} else {
				// The reply is read as uid;email;telephone. Example: "42;;555" stores uid 42,
				// skips email because that field is empty, and stores telephone 555 along with
				// nocontest "1".
				string[] results = www.text.Split(';');
				PlayerPrefs.SetString("uid", results[0]);
				//IF THERE'S MAIL SAVE
				if(results.Length>1 && results[1].Length>0) {
					PlayerPrefs.SetString("email", results[1]);
				}
				//IF THERE'S TELEPHONE SAVE
				if(results.Length>2 && results[2].Length>0) {
					PlayerPrefs.SetString("telephone", results[2]);
					PlayerPrefs.SetString("nocontest", "1");
				}
				
				// The credentials are stored only after the server has accepted them.
				PlayerPrefs.SetString("username", username);
				PlayerPrefs.SetString("password", password);
				
				PlayerPrefs.Save();
				
				// The device id is only sent when one was stored earlier.
				string udid = PlayerPrefs.GetString("udid",string.Empty);
				if(!string.IsNullOrEmpty(udid)) {
					StartCoroutine(UpdateUDID(username, password, udid));
				}
				
				if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null) {
					GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().Hide();
				}
				
				System.DateTime date = System.DateTime.Now;
				
				// Because && binds tighter than ||, this is true when the month is 9 and the day
				// is 17 or later, or when the month is 10 and the day is 17 or earlier.
				if(date.Day >= 17 && date.Month==9 || date.Day<=17 && date.Month ==10) {
					// The registration scene is opened only inside that window, and only when
					// neither a telephone nor the nocontest flag is stored. Every other case goes
					// to gotoSection.
					if(PlayerPrefs.GetString("telephone", string.Empty).Length == 0) {
						if(PlayerPrefs.GetString("nocontest", string.Empty).Length == 0) {
							Application.LoadLevel(gotoRegisterSection+device);
						} else {
							Application.LoadLevel(gotoSection+device);
							yield break;
						}
					} else {
						Application.LoadLevel(gotoSection+device);
						yield break;
					}
				} else {
					Application.LoadLevel(gotoSection+device);
					yield break;
				}
			}
			
		}
	}
	
}
