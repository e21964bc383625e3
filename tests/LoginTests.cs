/*
 * Drives the login screen through ScreenTest's helpers. LogIn types into USERNAME and PASSWORD,
 * taps ACCEDI and waits for the server round trip. Each test then checks PlayerPrefs, the level
 * asked for and the server's user list. Open clears every pref and rebuilds the scene, so each
 * scenario starts from a fresh login screen.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class LoginTests : ScreenTest {
	static void LogIn(string username, string password) {
		Type("USERNAME", username);
		Type("PASSWORD", password);
		Tap("ACCEDI");
		Wait();
	}

	[Fact]
	public void LoginStoresTheUserSendsTheDeviceAndLoadsTheSection() {
		Open("login");
		// The udid is set after Open because Open deletes all prefs, and the login hands it on to
		// the server.
		PlayerPrefs.SetString("udid", "device-42");
		LogIn("marco", "password1");
		Assert.Equal("1", PlayerPrefs.GetString("uid"));
		Assert.Equal("marco", PlayerPrefs.GetString("username"));
		Assert.Equal("password1", PlayerPrefs.GetString("password"));
		Assert.Equal("marco@example.com", PlayerPrefs.GetString("email"));
		Assert.Equal("3331234567", PlayerPrefs.GetString("telephone"));
		Assert.Equal("MenuHomeiPad", Application.loadedLevelName);
		// The device id reaches the server's user list separately, so it is polled for up to 5000
		// ms rather than checked once.
		Assert.True(SpinWait.SpinUntil(() => Server.users.Find(user => user.username == "marco").udid == "device-42", 5000));
		// signs in the password, a hyphen in the email, and no message manager in the scene
		Server.users.Add(new GameServer.User { id = "9", username = "anna", password = "pass&word 9", email = "anna-maria@example.com", telephone = string.Empty });
		Open("login");
		Object.Destroy(GameObject.Find("MESSAGE_MANAGER"));
		PlayerPrefs.SetString("udid", "device-43");
		LogIn("anna", "pass&word 9");
		Assert.Equal("anna-maria@example.com", PlayerPrefs.GetString("email"));
		Assert.Equal("MenuHomeiPad", Application.loadedLevelName);
		Assert.True(SpinWait.SpinUntil(() => Server.users.Find(user => user.username == "anna").udid == "device-43", 5000));
	}

	[Fact]
	public void LoginChecksItsFieldsThenTheServersAnswer() {
		Open("login");
		// The checks come in order: an empty field first, then a password under 8 characters
		// ("short" has 5), then the server's refusal of a wrong password.
		LogIn("marco", string.Empty);
		Assert.Equal("Inserisci username e password.", Message());
		Open("login");
		LogIn("marco", "short");
		Assert.Equal("Il campo password deve essere lungo almeno 8 caretteri.", Message());
		Open("login");
		LogIn("marco", "password9");
		Assert.Equal("Username e/o password non validi", Message());
		// A refused login writes no uid, so GetString falls back to its empty default, and the
		// login level stays loaded.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("uid"));
		Assert.Equal("MenuLoginiPad", Application.loadedLevelName);
	}

	[Fact]
	public void MenuButtonStoresWhereItCameFromAndWritesItsKeyOnlyWhenTicked() {
		Open("login");
		Tap("MENU");
		Assert.Equal("MenuLoginiPad", PlayerPrefs.GetString("from"));
		// Without the AUTOLOGIN tick the key is never written, so it reads as the empty default.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("autologin"));
		Assert.Equal("MenuRegisterContestSceneiPad", Application.loadedLevelName);
		Open("login");
		// The tap ticks AUTOLOGIN, and MENU then stores it as "1".
		Tap("AUTOLOGIN");
		Tap("MENU");
		Assert.Equal("1", PlayerPrefs.GetString("autologin"));
	}
}
