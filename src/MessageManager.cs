/*
 * Keeps one persistent message box that other scripts fill through the Show methods and that the
 * player dismisses by tapping. Awake keeps a single instance alive across scene loads and sizes
 * the box from the aspect of its background texture. OnGUI draws the current text centred on
 * screen, styled as an error after ShowError, with a faded cup for achievement messages. A null or
 * empty message hides everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MessageManager : MonoBehaviour
{
	public GUIStyle normalStyle;
	public GUIStyle errorStyle;
	public Texture2D cup;
	public Rect cupPosition;
	public int depth;
	public bool showCup;
	private float cupRatio = 1.0f;
	
	public float boxwidth = 100f;
	private float boxheight = 100f;
	private float ratio = 2;
	private float boxRatio;
	
	public int boxwidthS4 = 1000;
	public int fontSizeS4 = 65;
	public int contentOffsetYS4 = -62;
	
	public string message = "Connessione in corso...";
	
	private bool errorMessage;
	
	private static MessageManager instance = null;
	private float alpha = 1;

	public static MessageManager Instance
	{
		get {
			return instance;
		}	
	}
	
	void Awake()
	{
		ratio = PlayerPrefs.GetFloat("scale", 1f);
		
		// A later duplicate destroys itself and returns before it can touch the surviving
		// instance.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else 
		{
			instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
		
		// This is the width over height of the box background: a 400x200 texture gives 2, so the
		// default width of 100 yields a box height of 50.
		boxRatio = normalStyle.normal.background.width*1f/normalStyle.normal.background.height;
		cupRatio = cup.width * 1f / cup.height;
		
		// The stored device name is matched case-insensitively. A match enlarges the box and fonts
		// to the S4 values before the height is derived.
		if (PlayerPrefs.GetString("device").ToLower().Contains("s4"))
		{
			boxwidth = boxwidthS4;
			normalStyle.fontSize = fontSizeS4;
			normalStyle.contentOffset = new Vector2(normalStyle.contentOffset.x, contentOffsetYS4);
			errorStyle.fontSize = fontSizeS4;
		}
		
		boxheight = boxwidth/boxRatio;
	}
	
	public void Hide()
	{
		message = string.Empty;
		errorMessage = false;
		showCup = false;
	}
	
	public void ShowError(string messageToShow)
	{
		// Any of these fragments, in any case, swaps the text for one generic connection-failure
		// sentence. Other text is kept, and null leaves nothing on screen.
		if (messageToShow != null && messageToShow.ToLower().Contains("connect to host"))
			messageToShow = "Impossibile stabilire una connessione con il server";
		else if (messageToShow != null && messageToShow.ToLower().Contains("dns"))
			messageToShow = "Impossibile stabilire una connessione con il server";
		else if (messageToShow != null && messageToShow.ToLower().Contains("unable"))
			messageToShow = "Impossibile stabilire una connessione con il server";
		else if (messageToShow != null && messageToShow.ToLower().Contains("timeout"))
			messageToShow = "Impossibile stabilire una connessione con il server";
		else if (messageToShow != null && messageToShow.ToLower().Contains("resolving"))
			messageToShow = "Impossibile stabilire una connessione con il server";
		
		errorMessage = true;
		message = messageToShow;
		showCup = false;
	}
	
	public void ShowMessage(string messageToShow)
	{
		errorMessage = false;
		message = messageToShow;
		showCup = false;
	}
	
	public void ShowServerConnection()
	{
		errorMessage = false;
		message = "Accesso al server in corso...";
		showCup = false;
	}
	
	public void ShowLevelLoading(string messageToShow)
	{
		errorMessage = false;
		message = messageToShow;
		showCup = false;
	}
	
	public void ShowArchivementMessage(string messageToShow)
	{
		errorMessage = false;
		message = messageToShow;
		showCup = true;
	}
	
	IEnumerator fadeOutMessage()
	{
		// After two seconds, alpha drops by 0.01 about every hundredth of a second, which is
		// roughly 100 steps. Then the message clears and alpha resets.
		yield return new WaitForSeconds(2f);
		
		while(alpha>0)
		{
			alpha -= 0.01f;
			yield return new WaitForSeconds(0.01f);
		}
		
		message = null;
		alpha = 1;
	}
	
	void OnGUI()
	{
		if (Application.isEditor)
		{
			// The height is recomputed every frame in the editor so that width edits in the
			// inspector show at once. Builds keep the value set in Awake.
			boxheight = boxwidth/boxRatio;
		}
		
		if (message != null && message.Length > 0)
		{
			GUI.depth = depth;
			
			if (errorMessage)
			{
				if (GUI.Button(new Rect((Screen.width * 0.5f) - (boxwidth * 0.5f), (Screen.height * 0.5f) - (boxheight * 0.5f), boxwidth , boxheight ), message, errorStyle)) {
					message = null;
					errorMessage = false;
					showCup = false;
					if (audio)
						audio.Play();
				}
			}
			else
			{
				if (GUI.Button(new Rect((Screen.width * 0.5f) - (boxwidth  * 0.5f), (Screen.height * 0.5f)  - (boxheight * 0.5f), boxwidth , boxheight), message, normalStyle))
				{
					message = null;
					errorMessage = false;
					if (audio)
						audio.Play();
				}
				
				if (showCup)
				{
					GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,0.3f);
					// The cup is drawn at 30% opacity, centred and then shifted by cupPosition.x
					// and y, with its height derived from its width and the texture aspect. Alpha
					// is restored afterwards so later drawing isn't faded.
					GUI.DrawTexture(new Rect((Screen.width * 0.5f) - (cupPosition.width * 0.5f)+cupPosition.x, (Screen.height * 0.5f)  - (cupPosition.width/cupRatio * 0.5f)+cupPosition.y, cupPosition.width , cupPosition.width/cupRatio), cup, ScaleMode.ScaleToFit);
					GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,1f);
				}
			}	
		}
	}
}
