/*
 * Shows the state of a three-round timed challenge between the local player and one opponent:
 * names, avatars, per-round times, round markers, points and either an in-progress or a win/loss
 * panel. On Awake, Initialize rebuilds a 26-field record from the semicolon-separated "challenge"
 * PlayerPref and starts CalculateStatusFromGame. That coroutine asks the server for the challenge
 * list, replaces the record with the first complete one returned and remembers its session.
 * CalculateStatusFromMenu then renders the record, stores the next track to play and starts
 * GetNextTrackForMatch, which may overwrite that track with the server's answer. The same server
 * refresh runs again whenever the application regains focus, and the shared dictionary and
 * matchSession fields carry the record between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Globalization;

public class FinePartita : MonoBehaviour {
	/// <summary>
	/// Round markers: yellow when only one player has a time for that round, green for the faster
	/// player (or both on a tie), red for the slower one.
	/// </summary>
	public Texture2D pallinoTextureYellow;
	public Texture2D pallinoTextureGreen;
	public Texture2D pallinoTextureRed;
	/// <summary>
	/// One marker per round, indexed 0 to 2; P1 is always user 1 of the challenge and P2 is user 2,
	/// whichever of them is the local player.
	/// </summary>
	public TextureCroppable[] palliniP1;
	public TextureCroppable[] palliniP2;
	/// <summary>
	/// Time labels per round, indexed 0 to 2 like the markers.
	/// </summary>
	public GeneralLabel[] recordsP1;
	public GeneralLabel[] recordsP2;
	public GeneralLabel usernameP1;
	public GeneralLabel usernameP2;
	public GeneralLabel pointsP1;
	public GeneralLabel pointsP2;
	public AvatarIcon avatarP1;
	public AvatarIcon avatarP2;
	/// <summary>
	/// Once the match is decided, only one of these is switched on, chosen from the local player's
	/// side.
	/// </summary>
	public GameObject winMessage;
	public GameObject lostMessage;
	
	/// <summary>
	/// Shown while the match is still open; finishedGameContainer replaces it when one side has two
	/// round wins.
	/// </summary>
	public GameObject middleGameContainer;
	public GameObject finishedGameContainer;
	
	/// <summary>
	/// These three receive the session id or the opponent name whenever a record is loaded.
	/// </summary>
	public AbbandonaButton abbandonaButton;
	public PlayMatchButton playButton;
	public GotoSectionButton rivincitaButton;
	/// <summary>
	/// Shown instead of playButton when the local player has already posted a time in a round the
	/// opponent hasn't played yet.
	/// </summary>
	public TextureCroppable waitingTexture;
	
	private int[] pallini0;
	private int[] pallini1;
	private int[] pallini2;
	
	/// <summary>
	/// Raw semicolon-separated fields of the stored challenge; the foreach in
	/// CalculateStatusFromGame declares a local of the same name that hides this field.
	/// </summary>
	private string[] challenge;
	
	/// <summary>
	/// The current challenge record, keyed by ElencoSfide field names; null until Initialize or
	/// CalculateStatusFromGame fills it.
	/// </summary>
	private Dictionary<string,string> dictionary;
	private bool fromMenu;
	
	/// <summary>
	/// Session id of the shown challenge, sent as the mid parameter when asking for the next track.
	/// </summary>
	private string matchSession=string.Empty;
	/// <summary>
	/// When true, requests go to debugserver instead of server.
	/// </summary>
	public bool debug;
	private string server="http://www.game-server.example";
	public readonly string debugserver="localhost:8888";
	/// <summary>
	/// URLs are built as host + path + method name + escaped username, so each method string ends
	/// with the username parameter.
	/// </summary>
	public readonly string path="/lorlelix.php?o=";
	public readonly string method="challengelist&u=";
	public readonly string methodnexttrack="challengeTrack&u=";

	
	private string url=string.Empty;
	/// <summary>
	/// Parsed records from the last server reply; cleared at the start of each refresh. Because the
	/// parse loop stops at the first complete record, it holds at most one.
	/// </summary>
	private ArrayList challenges=new ArrayList();
	private string[] challengesArray;
	
	
	
	/// <summary>
	/// Runs Initialize on load; the PlayerPref is read as a string, so a non-numeric value makes
	/// int.Parse throw here.
	/// </summary>
	void Awake()
	{	
		//Comando dal Menu
		fromMenu=int.Parse(PlayerPrefs.GetString("showchallenge","0"))==1;
		
		
		Initialize();		
	}
	
	/// <summary>
	/// Formats seconds as MM:SS:mmm, padding each part with leading zeros and keeping only its last
	/// digits. For 75.4567: minute is 1, second is 15, and the fraction 0.4567 rounds to 457,
	/// giving 01:15:457. Callers pass only values under 120, so minutes stay 00 or 01.
	/// </summary>
	private string FormatTime(float time)
	{
		
		int minute=Mathf.FloorToInt(time/60f);
		int second=Mathf.FloorToInt(time-minute*60f);
		float milliseconds=time-Mathf.Floor(time);
		// Rounds the fractional part to whole milliseconds by adding 0.5 before flooring.
		milliseconds=Mathf.Floor(milliseconds*1000+0.5f);

		string minutestring="00"+minute.ToString();
		// Prefixing zeros and then taking the last two characters turns 5 into 05.
		minutestring=minutestring.Substring(minutestring.Length-2);
		string secondstring="00"+second.ToString();
		secondstring=secondstring.Substring(secondstring.Length-2);
		string millisecondstring="000"+milliseconds.ToString();
		millisecondstring=millisecondstring.Substring(millisecondstring.Length-3);

		return minutestring+":"+secondstring+":"+millisecondstring;
	}
	
	/// <summary>
	/// Renders dictionary on screen: player names and avatars, the three round times and markers,
	/// the points and the panel to show, then stores the track for the next round. It never waits,
	/// so StartCoroutine runs it straight through to the yield break. It needs dictionary to hold
	/// all 26 fields with numeric times and track values, or the lookups and parses throw.
	/// </summary>
	private IEnumerator CalculateStatusFromMenu()
	{
		Debug.Log ("Calculating Status from Menu");
		
		// Resets to the playable state; the round checks below may switch back to waiting.
		waitingTexture.gameObject.SetActive(false);
		playButton.gameObject.SetActive(true);
		
		// A friend-is-U1 value of 0 means the local player is user 1 of the challenge; any other
		// number means user 2.
		bool user1=dictionary[ElencoSfide.FIELD_FRIEND_IS_U1]!=null ? int.Parse(dictionary[ElencoSfide.FIELD_FRIEND_IS_U1]) == 0:true;
		Debug.Log ("FRIEND IS U1:"+dictionary[ElencoSfide.FIELD_FRIEND_IS_U1]);
		
		PlayerPrefs.SetInt("user1",user1 ? 1:0);
		PlayerPrefs.Save();
		
		// Slot P1 always shows user 1, so the local name goes left when the local player is user 1
		// and right otherwise.
		if(user1)
		{
			Debug.Log ("IM USER 1 SETTINGS NAME");
			usernameP1.text=PlayerPrefs.GetString("username",string.Empty);
			usernameP2.text=dictionary[ElencoSfide.FIELD_USERNAME];
		}
		else 
		{
			Debug.Log ("IM USER 2 SETTINGS NAME");
			usernameP1.text=dictionary[ElencoSfide.FIELD_USERNAME];
			usernameP2.text=PlayerPrefs.GetString("username",string.Empty);
		}
		AvatarsManager avatarmanager=null;
		
		// Finds the manager by object name; LoadTexturefromFile is then called on it for each
		// avatar.
		if(GameObject.Find("AVATARS_MANAGER")!=null && GameObject.Find("AVATARS_MANAGER").GetComponent<AvatarsManager>()!=null)
			avatarmanager=GameObject.Find("AVATARS_MANAGER").GetComponent<AvatarsManager>();
		
		Texture2D avatar;
		//Imposta il fotogratfico dell'avatar del giocatore corrente in corrispondenza del player1
		
		if(user1)
		{
			
			// Asks for the player's saved avatar image at the width of the placeholder texture; on
			// null, the built-in resource "a" plus the stored avatar index is used instead.
			avatar=avatarmanager.LoadTexturefromFile("avatar_"+PlayerPrefs.GetString("username")+".png",avatarP1.texture.width);
			
			if(avatar!=null)
			{
				// Keeps the image centred on the old rectangle's centre and makes the rectangle
				// square at the loaded width. With x 100, width 80 and a 64-pixel image, x becomes
				// 100 + 40 - 32 = 108.
				avatarP1.texture=avatar;
				
				//Calcola la posizione dell'avatarP1
				
				float rx2=avatarP1.position.x+avatarP1.position.width*0.5f-avatar.width*0.5f;
				float ry2=avatarP1.position.y+avatarP1.position.height*0.5f-avatar.height*0.5f;
				
				avatarP1.position.width=avatarP1.position.height=avatar.width;
				
				//Roba di centraggio
				avatarP1.position.x=rx2;
				avatarP1.position.y=ry2;
				
				
			}
			else
				avatarP1.texture=(Texture2D)Resources.Load("a"+PlayerPrefs.GetInt("avatar",0));
			
			// The opponent's avatar falls back to the icon index from the record.
			avatar=avatarmanager.LoadTexturefromFile("avatar_"+dictionary[ElencoSfide.FIELD_USERNAME]+".png",avatarP2.texture.width);
			if(avatar!=null)
			{
				avatarP2.texture=avatar;
				
				//Calcola la posizione dell'avatarP2
				
				float rx=avatarP2.position.x+avatarP2.position.width*0.5f-avatar.width*0.5f;
				float ry=avatarP2.position.y+avatarP2.position.height*0.5f-avatar.height*0.5f;
				
				avatarP2.position.width=avatarP2.position.height=avatar.width;
				
				//Roba di centraggio
				avatarP2.position.x=rx;
				avatarP2.position.y=ry;
				
				
			}
			else
				avatarP2.texture=(Texture2D)Resources.Load("a"+dictionary[ElencoSfide.FIELD_ICON]);
			
		}
		else
		{
			// Same loading as above with the roles swapped: the opponent fills P1 and the local
			// player fills P2.
			avatar=avatarmanager.LoadTexturefromFile("avatar_"+dictionary[ElencoSfide.FIELD_USERNAME]+".png",avatarP1.texture.width);
			if(avatar!=null)
			{
				avatarP1.texture=avatar;
				
				//Calcola la posizione dell'avatarP1
				
				float rx=avatarP1.position.x+avatarP1.position.width*0.5f-avatar.width*0.5f;
				float ry=avatarP1.position.y+avatarP1.position.height*0.5f-avatar.height*0.5f;
				
				avatarP1.position.width=avatarP1.position.height=avatar.width;
				
				//Roba di centraggio
				avatarP1.position.x=rx;
				avatarP1.position.y=ry;
				
			}
			else
				avatarP1.texture=(Texture2D)Resources.Load("a"+dictionary[ElencoSfide.FIELD_ICON]);
			
			avatar=avatarmanager.LoadTexturefromFile("avatar_"+PlayerPrefs.GetString("username")+".png",avatarP2.texture.width);
			if(avatar!=null)
			{
				avatarP2.texture=avatar;
				
				//Calcola la posizione dell'avatarP2
				
				float rx=avatarP2.position.x+avatarP2.position.width*0.5f-avatar.width*0.5f;
				float ry=avatarP2.position.y+avatarP2.position.height*0.5f-avatar.height*0.5f;
				
				avatarP2.position.width=avatarP2.position.height=avatar.width;
				
				//Roba di centraggio
				avatarP2.position.x=rx;
				avatarP2.position.y=ry;
				
			}
			else
				avatarP2.texture=(Texture2D)Resources.Load("a"+PlayerPrefs.GetInt("avatar",0));
		}
		
		
		
		
		//Imposta i dati di tutte le manches, sia del Giocatore 1 sia del Giocator 2
		
		
		recordsP1[0].text=float.Parse(dictionary[ElencoSfide.FIELD_U1_T0],CultureInfo.InvariantCulture)<120f ? FormatTime(float.Parse(dictionary[ElencoSfide.FIELD_U1_T0],CultureInfo.InvariantCulture)):"TIMEOUT";
		// Each time, for P1 here and P2 below, shows as MM:SS:mmm when under 120 seconds and as
		// TIMEOUT otherwise. A 0, which the round logic below treats as not yet played, still
		// shows as 00:00:000.
		recordsP1[1].text=float.Parse(dictionary[ElencoSfide.FIELD_U1_T1],CultureInfo.InvariantCulture)<120f ? FormatTime(float.Parse(dictionary[ElencoSfide.FIELD_U1_T1],CultureInfo.InvariantCulture)):"TIMEOUT";
		recordsP1[2].text=float.Parse(dictionary[ElencoSfide.FIELD_U1_T2],CultureInfo.InvariantCulture)<120f ? FormatTime(float.Parse(dictionary[ElencoSfide.FIELD_U1_T2],CultureInfo.InvariantCulture)):"TIMEOUT";
		
		recordsP2[0].text=float.Parse(dictionary[ElencoSfide.FIELD_U2_T0],CultureInfo.InvariantCulture)<120f ? FormatTime(float.Parse(dictionary[ElencoSfide.FIELD_U2_T0],CultureInfo.InvariantCulture)):"TIMEOUT";
		recordsP2[1].text=float.Parse(dictionary[ElencoSfide.FIELD_U2_T1],CultureInfo.InvariantCulture)<120f ? FormatTime(float.Parse(dictionary[ElencoSfide.FIELD_U2_T1],CultureInfo.InvariantCulture)):"TIMEOUT";
		recordsP2[2].text=float.Parse(dictionary[ElencoSfide.FIELD_U2_T2],CultureInfo.InvariantCulture)<120f ? FormatTime(float.Parse(dictionary[ElencoSfide.FIELD_U2_T2],CultureInfo.InvariantCulture)):"TIMEOUT";
		
		// winnerSummary counts rounds won by user 1 and losersummary rounds won by user 2, with a
		// tied round counting for both; played counts rounds where both times are non-zero.
		bool firstPallini=false,secondPallini=false,thirdPallini=false;
		int winnerSummary=0,losersummary=0,played=0;
		
		// Track, verse and sky of the first round that is not complete; left at -1 when all three
		// rounds have both times.
		int track=-1;
		int trackverse=-1;
		int tracksky=-1;
		
		float t0u1=float.Parse(dictionary[ElencoSfide.FIELD_U1_T0],CultureInfo.InvariantCulture);
		float t0u2=float.Parse(dictionary[ElencoSfide.FIELD_U2_T0],CultureInfo.InvariantCulture);
		
		// Exactly one time is non-zero, so the round is under way: both markers go yellow and this
		// round's track becomes the one to play.
		if((t0u1!=0f && t0u2==0f) || (t0u1==0f && t0u2!=0f))
		{
			palliniP1[0].texture=pallinoTextureYellow;
			palliniP2[0].texture=pallinoTextureYellow;
			track=int.Parse(dictionary[ElencoSfide.FIELD_TRACK0]);
			trackverse=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_VERSE0]);
			tracksky=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_SKY0]);
			firstPallini=true;
			
			
		}
		else if(t0u1==0f && t0u2==0f)
		{
			palliniP1[0].texture=null;
			palliniP2[0].texture=null;
			firstPallini=true;
			
			track=int.Parse(dictionary[ElencoSfide.FIELD_TRACK0]);
			trackverse=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_VERSE0]);
			tracksky=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_SKY0]);
		}
		else
		{
			// Both times are set and the lower one wins. For 41.2 against 43.0, user 1 gets green
			// and winnerSummary rises; an exact tie turns both markers green and raises both
			// counters.
			if(t0u1<t0u2)
			{
				palliniP1[0].texture=pallinoTextureGreen;
				palliniP2[0].texture=pallinoTextureRed;
				winnerSummary++;
			}
			
			else if(t0u1>t0u2)
			{
				palliniP1[0].texture=pallinoTextureRed;
				palliniP2[0].texture=pallinoTextureGreen;
				losersummary++;
			}
			
			else 
			{
				winnerSummary++;
				losersummary++;				
				palliniP1[0].texture=palliniP2[0].texture=pallinoTextureGreen;
			}
			
			
			
			firstPallini=true;
			played++;
		}
		
		
		float t1u1=float.Parse(dictionary[ElencoSfide.FIELD_U1_T1],CultureInfo.InvariantCulture);
		float t1u2=float.Parse(dictionary[ElencoSfide.FIELD_U2_T1],CultureInfo.InvariantCulture);
		
		Debug.Log ("ROUND 2: "+t1u1+" VS "+t1u2);
		
		// Same three cases for round two, except that the track is taken only when round one was
		// complete.
		if((t1u1!=0f && t1u2==0f) || (t1u1==0f && t1u2!=0f))
		{
			palliniP1[1].texture=pallinoTextureYellow;
			palliniP2[1].texture=pallinoTextureYellow;
			
			// If the local player's time is in and the opponent's isn't, the play button gives way
			// to the waiting image.
			if(user1 && t1u1!=0f && t1u2==0f)
			{
				waitingTexture.gameObject.SetActive(true);
				playButton.gameObject.SetActive(false);
			}
			else if(!user1 && t1u2!=0f && t1u1==0f)
			{
				waitingTexture.gameObject.SetActive(true);
				playButton.gameObject.SetActive(false);
			}
			
			if(track==-1)
			{
				track=int.Parse(dictionary[ElencoSfide.FIELD_TRACK1]);
				trackverse=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_VERSE1]);
				tracksky=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_SKY1]);
				
				Debug.Log ("ROUND 2: "+t0u1+" VS "+t0u2+" ->"+track+" / "+trackverse+" / "+tracksky);
			}
			
			secondPallini=true;
			
			
		}
		else if(t1u1==0f && t1u2==0f)
		{
			palliniP1[1].texture=null;
			palliniP2[1].texture=null;
			
			if(track==-1)
			{
				track=int.Parse(dictionary[ElencoSfide.FIELD_TRACK1]);
				trackverse=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_VERSE1]);
				tracksky=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_SKY1]);
			}
			
			secondPallini=true;
		}
		else
		{
			if(t1u1<t1u2)
			{
				palliniP1[1].texture=pallinoTextureGreen;
				palliniP2[1].texture=pallinoTextureRed;
				winnerSummary++;
			}
			
			else if(t1u1>t1u2)
			{
				palliniP1[1].texture=pallinoTextureRed;
				palliniP2[1].texture=pallinoTextureGreen;
				
				losersummary++;
			}
			
			else 
			{
				winnerSummary++;
				losersummary++;				
				palliniP1[1].texture=palliniP2[1].texture=pallinoTextureGreen;
			}
			
			played++;
			
		}
		
		
		float t2u1=float.Parse(dictionary[ElencoSfide.FIELD_U1_T2],CultureInfo.InvariantCulture);
		float t2u2=float.Parse(dictionary[ElencoSfide.FIELD_U2_T2],CultureInfo.InvariantCulture);
		
		// Round three repeats the round-two logic.
		if((t2u1!=0f && t2u2==0f) || (t2u1==0f && t2u2!=0f))
		{
			palliniP1[2].texture=pallinoTextureYellow;
			palliniP2[2].texture=pallinoTextureYellow;
			
			if(user1 && t2u1!=0f && t2u2==0f)
			{
				waitingTexture.gameObject.SetActive(true);
				playButton.gameObject.SetActive(false);
			}
			else if(!user1 && t2u2!=0f && t2u1==0f)
			{
				waitingTexture.gameObject.SetActive(true);
				playButton.gameObject.SetActive(false);
			}
			
			if(track==-1)
			{
				track=int.Parse(dictionary[ElencoSfide.FIELD_TRACK2]);
				trackverse=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_VERSE2]);
				tracksky=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_SKY2]);
			}
			
			
			thirdPallini=true;
		}
		else if(t2u1==0f && t2u2==0f)
		{
			palliniP1[2].texture=null;
			palliniP2[2].texture=null;
			
			if(track==-1)
			{
				track=int.Parse(dictionary[ElencoSfide.FIELD_TRACK2]);
				trackverse=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_VERSE2]);
				tracksky=int.Parse(dictionary[ElencoSfide.FIELD_TRACK_SKY2]);
			}
			
			thirdPallini=true;
		}
		else
		{
			if(t2u1<t2u2)
			{
				palliniP1[2].texture=pallinoTextureGreen;
				palliniP2[2].texture=pallinoTextureRed;
				winnerSummary++;
			}
			
			else if(t2u1>t2u2)
			{
				palliniP1[2].texture=pallinoTextureRed;
				palliniP2[2].texture=pallinoTextureGreen;
				
				losersummary++;
			}
			
			else 
			{
				palliniP1[2].texture=palliniP2[2].texture=pallinoTextureGreen;
				winnerSummary++;
				losersummary++;
				
			}
			
			played++;
		}
		// Both point labels start at 0; the record's match points go to whichever side reached two
		// round wins, with user 1 checked first.
		pointsP1.text=pointsP2.text="0";
		if(winnerSummary==2)
		{
			pointsP1.text=dictionary[ElencoSfide.FIELD_MATCH_POINTS];
			
		}
		else if(losersummary==2)
		{
			pointsP2.text=dictionary[ElencoSfide.FIELD_MATCH_POINTS];
		}
		
		// With at most one completed round, neither counter can reach two, so the match stays
		// open.
		if(played==0)
		{
			middleGameContainer.SetActive(true);
			finishedGameContainer.SetActive(false);
		}
		
		else if(played==1)
		{
			middleGameContainer.SetActive(true);
			finishedGameContainer.SetActive(false);
		}
		else if(played==2)
		{
			// After two rounds, a 1-1 split keeps the match open and two wins for either side end
			// it. Two tied rounds make both counters 2, and the user 1 branch is checked first.
			if(winnerSummary==1 && losersummary==1)
			{
				middleGameContainer.SetActive(true);
				finishedGameContainer.SetActive(false);
			}
			else if(winnerSummary==2)
			{
				middleGameContainer.SetActive(false);
				finishedGameContainer.SetActive(true);
				// The message depends on whether the winning side is the local player.
				if(user1)
				{
					winMessage.SetActive(true);
					lostMessage.SetActive(false);
				}
				else
				{
					winMessage.SetActive(false);
					lostMessage.SetActive(true);
					
				}
				
				
			}
			else if(losersummary==2)
			{
				middleGameContainer.SetActive(false);
				finishedGameContainer.SetActive(true);
				
				if(user1)
				{
					winMessage.SetActive(false);
					lostMessage.SetActive(true);
				}
				else
				{
					winMessage.SetActive(true);
					lostMessage.SetActive(false);
					pointsP2.text=dictionary[ElencoSfide.FIELD_MATCH_POINTS];
				}
				
				
				
			}
			
			
		}
		
		else if(played==3)
		{
			// After three rounds, the side with two wins takes the match, with user 1 checked
			// first.
			if(winnerSummary==2)
			{
				middleGameContainer.SetActive(false);
				finishedGameContainer.SetActive(true);
				
				if(user1)
				{
					winMessage.SetActive(true);
					lostMessage.SetActive(false);
				}
				else
				{
					winMessage.SetActive(false);
					lostMessage.SetActive(true);
				}
				
				
			}
			else if(losersummary==2)
			{
				middleGameContainer.SetActive(false);
				finishedGameContainer.SetActive(true);
				
				if(user1)
				{
					winMessage.SetActive(false);
					lostMessage.SetActive(true);
				}
				else
				{
					winMessage.SetActive(true);
					lostMessage.SetActive(false);
				}
				
				
			}
			
		}
		
		// Persists the track chosen above (or -1 when none was chosen) and hands it to the play
		// button; GetNextTrackForMatch may replace both afterwards.
		PlayerPrefs.SetInt("lastTrack",track);
		PlayerPrefs.SetInt("lastTrackVerse",trackverse);
		PlayerPrefs.SetInt("lastTrackSky",tracksky);
		if(playButton!=null)
		{
			playButton.matchSession=dictionary[ElencoSfide.FIELD_SESSION];
			playButton.lastTrack=track;
			playButton.lastTrackVerse=trackverse;
			playButton.lastTrackSky=tracksky;
		}
		    
		PlayerPrefs.Save ();
		// Started last, so the server's answer lands after these values are written.
		StartCoroutine(GetNextTrackForMatch());
		
		if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null)
		{
			// Hides the connection message shown before the refresh request.
			GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().Hide ();
		  
		}
		yield break;
	}
	
	/// <summary>
	/// Rebuilds the challenge record from the challenge PlayerPref and, only when it has at least
	/// 26 fields, wires up the buttons and starts the server refresh. With fewer fields, nothing is
	/// shown or requested here.
	/// </summary>
	private void Initialize()
	{
		//Controlla nelle PlayerPrefs se ci sono i valori del challenge dell'amico che stai seguendo
		//Visualizza:
		//USERNAME / AVATAR / PALLINI / RECORD REALIZZATI / PUNTEGGI ASSOGGETTABILI
		
		challenge=PlayerPrefs.GetString("challenge",string.Empty).Split(';');
		Debug.Log ("CHALLENGE DETAILS: "+PlayerPrefs.GetString("challenge",string.Empty));
		
		if(challenge.Length > 25)
		{
			
			int challengeNumIndex=0;
			
			dictionary=new Dictionary<string, string>();
			// Field order must match the 26-field layout that CalculateStatusFromGame also parses;
			// any field beyond the 26th is ignored.
			dictionary.Add(ElencoSfide.FIELD_FRIEND_IS_U1,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_USERNAME,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_USERID,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_FBID,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TWID,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_ICON,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_U1_T0,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_U1_T1,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_U1_T2,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_U2_T0,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_U2_T1,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_U2_T2,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK0,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK1,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK2,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK_VERSE0,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK_VERSE1,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK_VERSE2,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK_SKY0,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK_SKY1,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_TRACK_SKY2,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_RANDOMUSER,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_SESSION,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_MATCH_TIME,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_MATCH_POINTS,challenge[challengeNumIndex++]);
			dictionary.Add(ElencoSfide.FIELD_MATCH_WINNER,challenge[challengeNumIndex++]);
			
			
			Debug.Log (dictionary[ElencoSfide.FIELD_TRACK0]+":"+dictionary[ElencoSfide.FIELD_TRACK_VERSE0]+":"+dictionary[ElencoSfide.FIELD_TRACK1]+":"+dictionary[ElencoSfide.FIELD_TRACK_VERSE1]+":"+dictionary[ElencoSfide.FIELD_TRACK2]+":"+dictionary[ElencoSfide.FIELD_TRACK_VERSE2]);
			matchSession=dictionary[ElencoSfide.FIELD_SESSION];
			
			if(abbandonaButton!=null)
				abbandonaButton.matchSession=dictionary[ElencoSfide.FIELD_SESSION];
			if(playButton!=null)
				playButton.matchSession=dictionary[ElencoSfide.FIELD_SESSION];
			if(rivincitaButton!=null)
				rivincitaButton.friendName=dictionary[ElencoSfide.FIELD_USERNAME];
			
			// Shows the connection message, which CalculateStatusFromMenu hides once rendering
			// ends.
			if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null)
			{
				GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowServerConnection();
			}
			StartCoroutine(CalculateStatusFromGame());		
		}
	}
	
	
	
	/// <summary>
	/// Each time the app regains focus, the challenge is fetched again, so moves the opponent made
	/// in the meantime are shown.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if(focus)
		{
			if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null)
			{
				GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowServerConnection();
			}
			Debug.Log ("CONTACTING SERVER AFTER APPLICATION FOCUS REGAINED");
			StartCoroutine(CalculateStatusFromGame());		
		}
	}
	
	
	/// <summary>
	/// Asks the server for the track of the next round of matchSession and, on a usable reply,
	/// overwrites the track values that CalculateStatusFromMenu stored.
	/// </summary>
	private IEnumerator GetNextTrackForMatch()
	{
		//Stabilisci se andare sul server di debug o di release		
		if(server==string.Empty)
			server=PlayerPrefs.GetString("server",debugserver);
		
		// Username and password are URL-escaped; matchSession is appended as it is.
		url=(debug ? debugserver : server)+path+methodnexttrack+WWW.EscapeURL(PlayerPrefs.GetString("username","1"));
		url+="&p="+WWW.EscapeURL(PlayerPrefs.GetString("password","nopass"));
		url+="&mid="+matchSession;
		
		if( string.IsNullOrEmpty(url))
			yield break;
		Debug.Log ("Getting UPDATED NEXT TRACK from "+(debug ? debugserver : server)+path+methodnexttrack);
		WWW www = new WWW(url);
		yield return www;
		
		// check for errors
		if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
		{
			Debug.Log("Challenge Next Track returned:" + www.text.Trim());
			string nextTrackInformations=www.text.Trim();
			
			// An empty reply, or one containing a minus sign, leaves the stored track as it is.
			// Otherwise the first three semicolon-separated numbers are track, verse and sky, so
			// 3;1;0 gives track 3, verse 1, sky 0.
			if(nextTrackInformations.Length==0)
				yield break;
			if(nextTrackInformations.Contains("-"))
				yield break;
			
			string[] nextTrackInformationsArray=nextTrackInformations.Split(';');
			int lastTrack=int.Parse(nextTrackInformationsArray[0]);
			int lastTrackVerse=int.Parse(nextTrackInformationsArray[1]);
			int lastTrackSky=int.Parse(nextTrackInformationsArray[2]);
			
			PlayerPrefs.SetInt("lastTrack",lastTrack);
			PlayerPrefs.SetInt("lastTrackVerse",lastTrackVerse);
			PlayerPrefs.SetInt("lastTrackSky",lastTrackSky);
			PlayerPrefs.Save();
			
			if(playButton!=null)
			{
				playButton.lastTrack=lastTrack;
				playButton.lastTrackVerse=lastTrackVerse;
				playButton.lastTrackSky=lastTrackSky;
			}
			
			Debug.Log("TRACK CONFIGURATION:"+lastTrack+":"+lastTrackVerse+":"+lastTrackSky);
			
			
		}
		else
		{
			// On a failed request or an empty body, the error text is logged and shown to the
			// user.
			Debug.LogWarning(www.error);
			if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null)
			{
				GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error);
			}
		}
	}
	
	/// <summary>
	/// Fetches the player's challenges from the server, keeps the first record with at least 26
	/// fields as the current one and renders it through CalculateStatusFromMenu. If the request
	/// fails, the screen keeps whatever was shown and an error message appears.
	/// </summary>
	private IEnumerator CalculateStatusFromGame()
	{
		waitingTexture.gameObject.SetActive(false);
		playButton.gameObject.SetActive(true);
		
		// Drops records left from a previous refresh.
		challenges.RemoveRange(0,challenges.Count);
		
		//Stabilisci se andare sul server di debug o di release		
		if(server==string.Empty)
			server=PlayerPrefs.GetString("server",debugserver);
		
		//Il metodo è challengelist perché prevede la possibilità che sia presente più di un challenge tra due utenti
		url=(debug ? debugserver : server)+path+method+WWW.EscapeURL(PlayerPrefs.GetString("username","1"));
		url+="&p="+WWW.EscapeURL(PlayerPrefs.GetString("password","nopass"));
		
		// Once a session has been stored, it is sent with the request as the s parameter.
		if(!string.IsNullOrEmpty(PlayerPrefs.GetString("session",string.Empty)))
		{
			//Aggiungi la sessione del Challenge
			url+="&s="+PlayerPrefs.GetString("session",string.Empty);
		}
		
		if( string.IsNullOrEmpty(url))
			yield break;
		Debug.Log ("Getting UPDATED Challenge from "+(debug ? debugserver : server)+path+method);
		WWW www = new WWW(url);
		yield return www;
		
		// check for errors
		if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
		{
			Debug.Log("Challenges returned:" + www.text.Trim());
			
			//Parsa la prima sfida e la mette dentro una lista
			
			
			challengesArray=www.text.Trim().Split('#');
			
			// Records are separated by '#' and fields by ';'; the loop variable challenge is a
			// local string, not the field of the same name.
			foreach(string  challenge in challengesArray)
			{
				
				string[] details=challenge.Split(';');
				
				int x=0;
				//Controllo su Dimensione array challenge
				
				if(details.Length>=26)
				{
					// Only records with at least 26 fields are parsed; shorter ones are skipped,
					// and the loop stops after the first one accepted.
					Dictionary<string, string> newDictionary=new Dictionary<string, string>();
					newDictionary.Add(ElencoSfide.FIELD_FRIEND_IS_U1,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_USERNAME,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_USERID,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_FBID,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TWID,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_ICON,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_U1_T0,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_U1_T1,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_U1_T2,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_U2_T0,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_U2_T1,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_U2_T2,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK0,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK1,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK2,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK_VERSE0,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK_VERSE1,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK_VERSE2,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK_SKY0,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK_SKY1,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_TRACK_SKY2,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_RANDOMUSER,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_SESSION,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_MATCH_TIME,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_MATCH_POINTS,details[x++]);
					newDictionary.Add(ElencoSfide.FIELD_MATCH_WINNER,details[x++]);
					
					challenges.Add(newDictionary);
					Debug.Log("Found CHALLENGE WITH MATCHSESSION: "+newDictionary[ElencoSfide.FIELD_SESSION]);
					// Remembering the session makes later refreshes send it back as the s
					// parameter.
					PlayerPrefs.SetString("session",newDictionary[ElencoSfide.FIELD_SESSION]);
					PlayerPrefs.Save();
					dictionary=newDictionary;
					matchSession=newDictionary[ElencoSfide.FIELD_SESSION];
					Debug.Log("Challenge analyzing: "+challenge);
					break;
				}
			
			}
			
			// If no record qualified, matchSession and dictionary keep their earlier values, which
			// are passed on again.
			if(abbandonaButton!=null)
				abbandonaButton.matchSession=matchSession;
			if(playButton!=null)
				playButton.matchSession=matchSession;
			if(rivincitaButton!=null && dictionary!=null && dictionary[ElencoSfide.FIELD_USERNAME]!=null)
			{
				rivincitaButton.friendName=dictionary[ElencoSfide.FIELD_USERNAME];
			}
			
			
			// Rendering needs a record, so nothing is drawn when neither Initialize nor this reply
			// supplied one.
			if(dictionary!=null)
				StartCoroutine(CalculateStatusFromMenu());		
		}
		else
		{
			Debug.LogWarning(www.error);
			if(GameObject.Find("MESSAGE_MANAGER")!=null && GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>()!=null)
			{
				GameObject.Find("MESSAGE_MANAGER").GetComponent<MessageManager>().ShowError(www.error);
			}   
		}
	}
}
