/*
 * Works the Login scene's inputs and buttons and checks keyboard focus, the Session user, which
 * panels show and which level each button loads. The last test follows a picked character through
 * joining a room to the avatar's model.
 */
using Xunit;

/// <summary>
/// Logging in, the scene buttons and the character pick.
/// </summary>
public class LoginTests
{
    [Fact]
    public void KnownUserLogsInWithTabAndEnter()
    {
        // Tab moves focus from Email to Password, and Return submits without clicking the button.
        var lines = Play.Run("a type Email Test@test.com\na press Tab\nframes 1\na show Password InputField\na type Password 1234\na press Return\nframes 4\n" +
            "a show Session.getUser\na show Menu\na show \"Login Panel\"\na show Alert");
        Assert.Equal("True", lines.Field("a", "InputField.isFocused"));
        Assert.Contains("Email: \"Test@test.com\"", lines.Field("a", "Session.getUser"));
        Assert.Contains(lines, l => l.StartsWith("a: Menu active"));
        Assert.Contains(lines, l => l.StartsWith("a: Login Panel inactive"));
        Assert.Contains(lines, l => l.StartsWith("a: Alert inactive"));
    }

    /// <summary>
    /// The cases are empty inputs, known emails with wrong passwords, and an email the service does
    /// not know.
    /// </summary>
    [Theory]
    [InlineData("", "")]
    [InlineData("a@a.com", "12345")]
    [InlineData("Test@test.com", "x")]
    [InlineData("nobody@expo.example", "x")]
    public void WrongLoginShowsTheAlert(string email, string password)
    {
        // Quoting the values lets the empty case type an empty argument instead of dropping it.
        var lines = Play.Run("a type Email \"" + email + "\"\na type Password \"" + password + "\"\na click \"Login Button\" LoginButton\nframes 4\na show Alert\na show Menu\na show Session.getUser");
        Assert.Contains(lines, l => l.StartsWith("a: Alert active"));
        Assert.Contains(lines, l => l.StartsWith("a: Menu inactive"));
        // A failed login leaves no session user.
        Assert.Equal("null", lines.Field("a", "Session.getUser"));
    }

    [Fact]
    public void BackEndsTheSessionAndReloadsTheLogin()
    {
        // Back is pressed after a good login. The Email field must then be empty again.
        var lines = Play.Run("a type Email a@a.com\na type Password 1234\na click \"Login Button\" LoginButton\nframes 4\na show Menu\na click Back Back\nframes 1\n" +
            "a show Session.getUser\na show Email InputField\na show Menu\na press Tab\nframes 1\na show Password InputField");
        Assert.Contains(lines, l => l.StartsWith("a: Menu active"));
        Assert.Equal("null", lines.Field("a", "Session.getUser"));
        Assert.Equal("\"\"", lines.Field("a", "InputField.text"));
        // Menu is active after login and inactive once Back reloads the login.
        Assert.Contains(lines, l => l.StartsWith("a: Menu inactive"));
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        var lines = Play.Run("a click Login Open_Both_Scen\na show Application.loadedLevel\na load Login\na click Client Be_Clinet\na show Application.loadedLevel\n" +
            "a load Login\na click Login Open_Login_Scen\na show Application.loadedLevel");
        // Open_Both_Scen, Be_Clinet and Open_Login_Scen load levels 2, 1 and 0 in that order.
        // Taking the last character works only while levels stay single-digit.
        Assert.Equal(new[] { "2", "1", "0" }, lines.FindAll(l => l.StartsWith("a: Application.loadedLevel")).ConvertAll(l => l.Substring(l.Length - 1)));
    }

    [Fact]
    public void PickedCharacterIsTheAvatarsModel()
    {
        // The sprite is shown after three Right presses and again after one Left press. Be_Clinet
        // and JoinRoom then carry the pick into the room.
        var lines = Play.Run(Play.Login("a", "alice@expo.example") +
            "a click Right Right\na click Right Right\na click Right Right\na show \"Character Image\" Image\na click Left left\na show \"Character Image\" Image\n" +
            "a click Client Be_Clinet\nframes 4\na click Join JoinRoom\nframes 6\na show MainCharcter PhotonView\na show \"Model 1\"\na show \"Model 2\"");
        Assert.Contains("a: Image.sprite = Character 2", lines);
        Assert.Equal("Character 1", lines.Field("a", "Image.sprite"));
        // The pick reaches the avatar as its instantiation data, and only the matching model is
        // active.
        Assert.Equal("[1, False]", lines.Field("a", "PhotonView.instantiationData"));
        Assert.Contains(lines, l => l.StartsWith("a: Model 1 active"));
        Assert.Contains(lines, l => l.StartsWith("a: Model 2 inactive"));
    }
}
