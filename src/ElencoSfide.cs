/*
 * Holds only string constants, the names of the 26 fields of one challenge record, and adds no
 * behaviour of its own.
 */
using UnityEngine;

public class ElencoSfide : MonoBehaviour {

	//chiavi dei campi di una sfida, nell'ordine in cui il server li manda
	public const string FIELD_FRIEND_IS_U1 = "friendIsU1";
	public const string FIELD_USERNAME = "username";
	public const string FIELD_USERID = "userid";
	public const string FIELD_FBID = "fbid";
	public const string FIELD_TWID = "twid";
	public const string FIELD_ICON = "icon";
	/// <summary>
	/// Keys u1t0 to u2t2 form two groups of three, one per user, indexed 0 to 2 like the track,
	/// verse and sky keys below.
	/// </summary>
	public const string FIELD_U1_T0 = "u1t0";
	public const string FIELD_U1_T1 = "u1t1";
	public const string FIELD_U1_T2 = "u1t2";
	public const string FIELD_U2_T0 = "u2t0";
	public const string FIELD_U2_T1 = "u2t1";
	public const string FIELD_U2_T2 = "u2t2";
	public const string FIELD_TRACK0 = "track0";
	public const string FIELD_TRACK1 = "track1";
	public const string FIELD_TRACK2 = "track2";
	public const string FIELD_TRACK_VERSE0 = "trackVerse0";
	public const string FIELD_TRACK_VERSE1 = "trackVerse1";
	public const string FIELD_TRACK_VERSE2 = "trackVerse2";
	public const string FIELD_TRACK_SKY0 = "trackSky0";
	public const string FIELD_TRACK_SKY1 = "trackSky1";
	public const string FIELD_TRACK_SKY2 = "trackSky2";
	public const string FIELD_RANDOMUSER = "randomUser";
	public const string FIELD_SESSION = "session";
	public const string FIELD_MATCH_TIME = "matchTime";
	public const string FIELD_MATCH_POINTS = "matchPoints";
	public const string FIELD_MATCH_WINNER = "matchWinner";
}
