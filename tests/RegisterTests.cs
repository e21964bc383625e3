/*
 * Fills in the registration form through ScreenTest's helpers. The tests check the order of its
 * field checks and the outcome of a registration on the server. Register also ticks PRIVACY and
 * sends the form, then waits for the answer.
 */
using System;
using UnityEngine;
using Xunit;

public class RegisterTests : ScreenTest {
	static void Register(string username, string email) {
		Open("register");
		Type("NOME", "Anna");
		Type("COGNOME", "Rossi");
		Type("EMAIL", email);
		Type("USERNAME", username);
		Type("PASSWORD", "password7");
		Tap("PRIVACY");
		Tap("REGISTRATI");
		Wait();
	}

	[Fact]
	public void RegistrationStoresTheUserOnTheServerAndLoadsTheSection() {
		// A random suffix keeps the username new on every run, since one server is shared by all
		// tests.
		string username = "anna" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Register(username, username + "@example.com");
		Assert.Equal("MenuHomeiPad", Application.loadedLevelName);
		Assert.Equal(username, PlayerPrefs.GetString("username"));
		Assert.Equal("Anna", Server.users.Find(user => user.username == username).nome);
	}

	[Fact]
	public void RegistrationChecksItsFieldsInOrder() {
		Open("register");
		// Each check is met in turn, so each tap shows the message of the next missing field.
		Tap("REGISTRATI");
		Assert.Equal("Il campo nome è obbligatorio", Message());
		Type("NOME", "Anna");
		Tap("REGISTRATI");
		Assert.Equal("Il campo cognome è obbligatorio", Message());
		Type("COGNOME", "Rossi");
		Tap("REGISTRATI");
		Assert.Equal("Il campo email è obbligatorio", Message());
		Type("EMAIL", "anna");
		Tap("REGISTRATI");
		Assert.Equal("Il campo email non è valido", Message());
		Type("EMAIL", "@example.com");
		Tap("REGISTRATI");
		Assert.Equal("Il campo username è obbligatorio", Message());
		Type("USERNAME", "anna");
		Tap("REGISTRATI");
		Assert.Equal("Il campo password è obbligatorio", Message());
		Type("PASSWORD", "short");
		Tap("REGISTRATI");
		Assert.Equal("Il campo password deve contenere almeno 8 caratteri", Message());
		// Likewise PASSWORD becomes "short123", eight characters, which leaves only the privacy
		// tick missing.
		Type("PASSWORD", "123");
		Tap("REGISTRATI");
		Assert.Equal("E' richiesto accettare l'informativa della privacy", Message());
		Assert.Equal("MenuRegisteriPad", Application.loadedLevelName);
	}

	[Fact]
	public void TakenUsernameIsShownAndTheStoredCredentialsRemoved() {
		// marco already exists on the server, so the registration is refused and the stored
		// username and password are removed.
		Register("marco", "another@example.com");
		Assert.Equal("Nome utente non disponibile.", Message());
		Assert.Equal(string.Empty, PlayerPrefs.GetString("username"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("password"));
		Assert.Equal("MenuRegisteriPad", Application.loadedLevelName);
	}
}
