/*
 * Exercises the new-challenge screen's toggles: the choosers, FIND and RANDOM, where ticking one
 * unticks the others. Toggle records its value in front of its text, so a toggle with no text
 * draws "True" or "False".
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class NewChallengeTests : ScreenTest {
	[Fact]
	public void ChooserShowsTheFriendsListWithItsFilterAndUnticksTheOthers() {
		Open("newchallenge");
		Tap("CHOOSER_TWITTER");
		Tap("FIND");
		Tap("CHOOSER_FACEBOOK");
		// One more frame lets the list opened by the last tap be drawn.
		EngineHost.Frame();
		Assert.Contains("\"facebook\"", Drawn("FRIENDS_LIST"));
		Assert.Contains("\"True\"", Drawn("CHOOSER_FACEBOOK"));
		Assert.Contains("\"False\"", Drawn("CHOOSER_TWITTER"));
		Assert.Contains("\"False\"", Drawn("FIND"));
	}

	[Fact]
	public void ChooserWithNoListLoadsItsScene() {
		Open("newchallenge");
		Tap("CHOOSER_CONTACTS");
		Assert.Equal("MenuInvitaAmiciiPad", Application.loadedLevelName);
	}

	[Fact]
	public void FindShowsItsBoxAndUnticksTheOthers() {
		Open("newchallenge");
		Tap("CHOOSER_LORLELIX");
		Tap("FIND");
		EngineHost.Frame();
		Assert.NotNull(Drawn("FIND_BOX"));
		Assert.Contains("\"False\"", Drawn("CHOOSER_LORLELIX"));
	}

	[Fact]
	public void RandomShowsAnotherUserFromTheServer() {
		Open("newchallenge", "marco", "password1");
		Tap("FIND");
		Tap("RANDOM");
		Wait();
		// The random opponent's name is neither empty nor the player's own: the pattern matches ""
		// and "marco".
		Assert.DoesNotMatch("\"(marco)?\"", Drawn("RANDOM_BOX"));
		Assert.Contains("\"False\"", Drawn("FIND"));
	}

	[Fact]
	public void RandomWithABadLoginShowsTheError() {
		Open("newchallenge", "marco", "wrongpass");
		Tap("RANDOM");
		Wait();
		Assert.Equal("Nessun avversario trovato.", Message());
	}

	[Fact]
	public void EachButtonPlaysItsSoundOncePerTap() {
		Open("newchallenge", "marco", "password1");
		foreach (string name in new[] { "CHOOSER_FACEBOOK", "FIND", "RANDOM" }) {
			// Each button gets an AudioSource so that its sound, which Play logs as "audio
			// played", can be counted. The two extra frames check that the sound is not played
			// again after the tap.
			GameObject.Find(name).AddComponent<AudioSource>();
			string printed = Printed(() => {
				Tap(name);
				EngineHost.Frame();
				EngineHost.Frame();
			});
			Assert.Single(Regex.Matches(printed, "audio played"));
		}
	}

	[Fact]
	public void InvitesCounterIsShown() {
		Open("newchallenge");
		Assert.Contains("\"2 IN ATTESA\"", Drawn("INVITI"));
	}
}
