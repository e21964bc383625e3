/*
 * Calls MessageManager directly on the login screen. Message() draws a frame and returns the
 * quoted text of the manager's line, or the empty string when the manager drew none.
 */
using UnityEngine;
using Xunit;

public class MessageTests : ScreenTest {
	[Fact]
	public void ConnectionFailureIsShownAsOneMessage() {
		Open("login");
		MessageManager.Instance.ShowError("Could not connect to host");
		// Both connection failures show the same message.
		Assert.Equal("Impossibile stabilire una connessione con il server", Message());
		MessageManager.Instance.ShowError("Request timeout");
		Assert.Equal("Impossibile stabilire una connessione con il server", Message());
	}

	[Fact]
	public void TapDismissesTheMessage() {
		Open("login");
		MessageManager.Instance.ShowArchivementMessage("Coppa vinta!");
		Assert.Equal("Coppa vinta!", Message());
		Assert.Contains("\"coppa\"", EngineHost.Drawn.FindLast(line => line.StartsWith("MESSAGE_MANAGER ")));
		Tap("MESSAGE_MANAGER");
		// After the tap the manager draws no quoted text, so Message gives the empty string.
		Assert.Equal(string.Empty, Message());
	}

	[Fact]
	public void OneMessageManagerIsKeptAcrossLevels() {
		Open("login");
		new GameObject("SECOND_MESSAGE_MANAGER").AddComponent<MessageManager>();
		Tap("MENU");
		// The extra manager is destroyed, while the first one is kept through the level change.
		Assert.Null(GameObject.Find("SECOND_MESSAGE_MANAGER"));
		Assert.NotNull(GameObject.Find("MESSAGE_MANAGER"));
		Assert.Equal("MenuRegisterContestSceneiPad", Application.loadedLevelName);
	}
}
