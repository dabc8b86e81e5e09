using Xunit;

// Job 1: from the start to the lobby, through the login screen, the managers and the game server stand-in.
public class SignInTests
{
	[Fact]
	public void FacebookSignIn_ReachesTheLobbyWithMyProfileAndTheRoomList()
	{
		Client.SignIn();

		// The room list is waited on first, so the profile checks after it run on a loaded lobby.
		Assert.True(Client.Until(() => Client.Shows("Beginner")), "the room list is not on screen");
		Assert.True(GameControl.Instance.isConnectServer);
		Assert.True(Client.Shows(ServerControl.Instance.playerInfo.userName));
		// Chips are shown as C and the amount with group separators, as N0 formats it.
		Assert.True(Client.Shows("C" + ServerControl.Instance.playerInfo.userChips.ToString("N0")), "my chips are not on screen");
	}
}
