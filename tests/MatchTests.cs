/*
 * Opens the match screen for a stored challenge and reads back the lines each named object drew:
 * names, round times, coloured dots, points, and which messages and buttons show. Open fetches the
 * challenge with the server's challengelist answer. Drawn gives the first line an object drew in
 * the last frame, so Assert.Null means the object drew nothing.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class MatchTests : ScreenTest {
	[Fact]
	public void StoredWonMatchShowsNamesTimesDotsPointsAndTheWinMessage() {
		Open("match", "marco", "password1", "S1003");
		Assert.Contains("\"sara\"", Drawn("USERNAME_P1"));
		Assert.Contains("\"marco\"", Drawn("USERNAME_P2"));
		Assert.Contains("\"00:51:000\"", Drawn("RECORD_P1_0"));
		// Player 1's second round is shown as TIMEOUT rather than as a time.
		Assert.Contains("\"TIMEOUT\"", Drawn("RECORD_P1_1"));
		Assert.Contains("\"00:49:500\"", Drawn("RECORD_P2_0"));
		Assert.Contains("pallino_rosso", Drawn("PALLINO_P1_0"));
		Assert.Contains("pallino_verde", Drawn("PALLINO_P2_1"));
		Assert.Null(Drawn("PALLINO_P1_2"));
		Assert.Contains("\"0\"", Drawn("POINTS_P1"));
		Assert.Contains("\"25\"", Drawn("POINTS_P2"));
		Assert.NotNull(Drawn("WIN_MESSAGE"));
		Assert.Null(Drawn("LOST_MESSAGE"));
		Assert.Null(Drawn("PLAY"));
	}

	[Fact]
	public void LostMatchShowsTheLostMessageAndTheWinnersPoints() {
		Open("match", "marco", "password1", "S1002");
		Assert.NotNull(Drawn("LOST_MESSAGE"));
		Assert.Null(Drawn("WIN_MESSAGE"));
		Assert.Contains("\"40\"", Drawn("POINTS_P1"));
		Assert.Contains("pallino_verde", Drawn("PALLINO_P1_0"));
	}

	[Fact]
	public void RoundRunOnlyByTheAskingPlayerWaitsForTheOther() {
		Open("match", "luca", "password2", "S1004");
		Assert.Contains("pallino_giallo", Drawn("PALLINO_P1_1"));
		Assert.Contains("pallino_giallo", Drawn("PALLINO_P2_1"));
		Assert.NotNull(Drawn("WAITING"));
		Assert.Null(Drawn("PLAY"));
		Assert.NotNull(Drawn("ABBANDONA"));
	}

	[Fact]
	public void FocusShowsTheFirstMatchAndPlayStartsItOnTheServersNextTrack() {
		// No session is given, so nothing is shown until focus fetches the first match.
		// Focus(false) fetches nothing, which leaves player 2's name empty.
		Open("match", "marco", "password1");
		EngineHost.Focus(false);
		Wait();
		Assert.Contains("\"\"", Drawn("USERNAME_P2"));
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Focus is regained under it-IT, whose decimal separator is a comma, to check that the
		// match data is still read correctly. The culture is put back in finally so that later
		// tests don't run under it.
		CultureInfo.CurrentCulture = new CultureInfo("it-IT");
		try {
			EngineHost.Focus(true);
			Wait();
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Contains("\"luca\"", Drawn("USERNAME_P2"));
		Assert.Contains("\"00:52:300\"", Drawn("RECORD_P1_0"));
		Assert.Contains("pallino_giallo", Drawn("PALLINO_P1_0"));
		Assert.Null(Drawn("WAITING"));
		Tap("PLAY");
		// PLAY stores the session, lastTrack 5 and lastTrackVerse 1 before GameScene is asked for.
		// Find no longer seeing MENU_MANAGER means that object was destroyed or made inactive.
		Assert.Equal("S1001", PlayerPrefs.GetString("session"));
		Assert.Equal(5, PlayerPrefs.GetInt("lastTrack"));
		Assert.Equal(1, PlayerPrefs.GetInt("lastTrackVerse"));
		Assert.Null(GameObject.Find("MENU_MANAGER"));
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	[Fact]
	public void FocusSendsTheWholePasswordAndABadOneShowsNoMatch() {
		GameServer.User luca = Server.users.Find(user => user.username == "luca");
		// The server is shared by every test class, so luca's password is changed only for this
		// test and restored in finally.
		luca.password = "pass&word 2";
		try {
			Open("match", "luca", "pass&word 2");
			EngineHost.Focus(true);
			Wait();
			Assert.Contains("\"marco\"", Drawn("USERNAME_P1"));
			Open("match", "luca", "wrongpass");
			// A refused login must not throw: any exception text printed to the console during
			// focus fails the test.
			Assert.DoesNotContain("Exception", Printed(() => {
				EngineHost.Focus(true);
				Wait();
			}));
		} finally {
			luca.password = "password2";
		}
	}

	[Fact]
	public void AbandonEndsTheMatchOnTheServer() {
		Open("match", "sara", "password4", "S1005");
		Tap("ABBANDONA");
		Wait();
		Assert.Equal("MenuHomeiPad", Application.loadedLevelName);
		// Abandoning removes the match from the server's match list.
		Assert.DoesNotContain(Server.matches, match => match.session == "S1005");
	}

	[Fact]
	public void RematchHandsTheFriendOn() {
		Open("match", "marco", "password1", "S1003");
		Tap("RIVINCITA");
		Assert.Equal("sara", PlayerPrefs.GetString("friend"));
		Assert.Equal("MenuNewChallengeiPad", Application.loadedLevelName);
	}

	[Fact]
	public void SavedAvatarIsShownAtItsSizeElseTheIconOfTheUser() {
		Directory.CreateDirectory(Application.persistentDataPath);
		// Only a header is written, since LoadImage takes the width and height from it and keeps
		// no pixels.
		byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 100, 0, 0, 0, 100 };
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "avatar_marco.png"), png);
		Open("match", "marco", "password1", "S1003");
		// The avatar is read while the screen opens, so the file can be deleted before the asserts
		// and doesn't reach other tests.
		File.Delete(Path.Combine(Application.persistentDataPath, "avatar_marco.png"));
		Assert.Contains("(738, 104, 100, 100)", Drawn("AVATAR_P2"));
		// Player 1 has no saved file, so the user's icon texture a3 is drawn instead.
		Assert.Contains("\"a3\"", Drawn("AVATAR_P1"));
	}
}
