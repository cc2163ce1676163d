/*
 * Runs scripted play sessions through Play and checks the printed lines for the avatar's walking
 * and camera, the setup of each player's copies and the target panel. Each script holds one
 * command per line, led by the player it drives (a, b or c), using commands such as axis, hold,
 * release, click, clickon, frames and show. Play.Join and Play.Login build each player's opening
 * part, which goes before the test's own commands. The asserts match whole lines, line starts, or
 * single fields picked out with lines.Field.
 */
using System.IO;
using Xunit;

/// <summary>
/// The avatar's setup on its owner and on the others, walking and looking (the
/// avatar and the Login scene's Moving object), and picking another player.
/// </summary>
public class AvatarTests
{
    [Fact]
    public void SticksMouseAndKeysMoveTheAvatarAndCamera()
    {
        // Saved preferences are removed first, so the RotationSpeed read at the end does not
        // depend on an earlier run.
        File.Delete("Assets/PlayerPrefs.json");
        var lines = Play.Run(Play.Join("a", "alice@expo.example") + "a axis Vertical 1\nframes 10\na axis Vertical -1\nframes 10\na axis Vertical 0\n" +
            "a hold mouse1\na axis \"Mouse X\" 1\na axis \"Mouse Y\" 1\nframes 10\na show Cursor.visible\na release mouse1\na axis \"Mouse X\" 0\nframes 2\n" +
            "a show MainCharcter\na show \"Camera Rig\"\na hold PageUp\nframes 4\na release PageUp\na axis \"Mouse ScrollWheel\" 5\nframes 2\n" +
            "a show \"Avatar Camera\" Transform\na click RoomSetupButton RoomSetup\nframes 2\na show \"Avatar Camera\" Transform\n" +
            "a click \"Disconnect Button\" Disconnect\na show PlayerPrefs.GetFloat RotationSpeed");
        Assert.Equal("False", lines.Field("a", "Cursor.visible"));
        // Ten frames forward and then ten back leave z at 0.40 rather than 0, so the expected
        // backward pace is slower than the forward one.
        Assert.Contains(lines, l => l.StartsWith("a: MainCharcter active at (0.00, 0.00, 0.40) turned (0.00, 1.00, 0.00)"));
        // A pitch of 340 is -20 degrees written in 0..360, after ten frames of Mouse Y at 1 with
        // mouse1 held. The rig sits 1.60 above the avatar's spot at z 0.40.
        Assert.Contains(lines, l => l.StartsWith("a: Camera Rig active at (0.00, 1.60, 0.40) turned (340.00, 1.00, 0.00)"));
        Assert.Contains("a: Transform.localPosition = (0.00, 0.00, -4.00)", lines);
        // The field read is expected to be -0.00, which F2 prints for a negative zero or a small
        // negative z.
        Assert.Equal("(0.00, 0.00, -0.00)", lines.Field("a", "Transform.localPosition"));
        Assert.Equal("7", lines.Field("a", "PlayerPrefs.GetFloat"));
    }

    /// <summary>
    /// The Login scene's Moving object walks back at half speed and turns 2 degrees a frame.
    /// </summary>
    [Fact]
    public void MovingWalksAndTurnsWithTheSticks()
    {
        var lines = Play.Run(Play.Login("a", "alice@expo.example") +
            "a axis Vertical -1\nframes 25\na show Moving\na axis Horizontal 1\nframes 10\na show Moving\na show Moving Animator");
        // Twenty-five frames at Vertical -1 that end at z -1.00 give 0.04 units a frame backward.
        Assert.Contains(lines, l => l.StartsWith("a: Moving active at (0.00, 0.00, -1.00) turned (0.00, 0.00, 0.00)"));
        Assert.Contains(lines, l => l.StartsWith("a: Moving active at (0.33, 0.00, -1.46) turned (0.00, 20.00, 0.00)"));
        // The parameters hold the last axes that were set: Horizontal 1 as X and Vertical -1 as Y.
        Assert.Equal("{\"X\": 1, \"Y\": -1}", lines.Field("a", "Animator.parameters"));
    }

    [Fact]
    public void OwnerAndOtherCopiesAreSetUp()
    {
        var lines = Play.Run(Play.Join("a", "Test@test.com", "1234") + Play.Login("b", "alice@expo.example") +
            "b click Right Right\nb click Right Right\nb click Client Be_Clinet\nframes 4\nb click Join JoinRoom\nframes 8\n" +
            "a show \"Avatar Camera\"\na show \"Main Camera\"\na show _Manager ChatGui\nb show _Manager ChatGui\na show \"Model 2\"\n" +
            "a show MainCharcter#2\na show MainCharcter#2 PlayerController\na show MainCharcter#2 Animator\na show MainCharcter#2 PlayerSetup\n" +
            "a show RoomSetupButton\n" + Play.ToBooth("a") + "a show RoomSetupButton\na show BackToCharcterButton", "a", "b");
        Assert.Contains(lines, l => l.StartsWith("a: Avatar Camera active") && l.Contains("tag MainCamera"));
        Assert.Contains(lines, l => l.StartsWith("a: Main Camera inactive"));
        Assert.Equal("\"Test@test.com\"", lines.Field("a", "ChatGui.UserName"));
        Assert.Equal("[\"A Visitor,a@a.com\"]", lines.Field("a", "ChatGui.friends"));
        // Each side lists only the other player, keyed by id: 2 for b on a's side and 1 for a on
        // b's side, which matches PlayerID 2 on MainCharcter#2.
        Assert.Equal("{2: \"alice@expo.example\"}", lines.Field("a", "ChatGui.usersPresent"));
        Assert.Equal("{1: \"Test@test.com\"}", lines.Field("b", "ChatGui.usersPresent"));
        Assert.Contains(lines, l => l.StartsWith("a: Model 2 active"));
        Assert.Contains(lines, l => l.StartsWith("a: MainCharcter active") && l.Contains("tag Player"));
        Assert.Equal("False", lines.Field("a", "PlayerController.enabled"));
        Assert.Equal("Avatar 2", lines.Field("a", "Animator.avatar"));
        Assert.Equal("2", lines.Field("a", "PlayerSetup.PlayerID"));
        // The button must show up both hidden and active, and its two shows fall before and after
        // Play.ToBooth.
        Assert.Contains(lines, l => l.StartsWith("a: RoomSetupButton inactive"));
        Assert.Contains(lines, l => l.StartsWith("a: RoomSetupButton active"));
        Assert.Contains(lines, l => l.StartsWith("a: BackToCharcterButton active"));
    }

    [Fact]
    public void ClickingAnotherAvatarOpensTheTargetPanel()
    {
        // b and c walk sideways in opposite directions for 25 frames and then stop, before a
        // clicks the two avatars and the Exhibit Door.
        var lines = Play.Run(Play.Join("a", "Test@test.com", "1234") + Play.Join("b", "a@a.com", "1234") + Play.Join("c", "alice@expo.example") +
            "b axis Horizontal 1\nc axis Horizontal -1\nframes 25\nb axis Horizontal 0\nc axis Horizontal 0\nframes 2\n" +
            "a clickon MainCharcter#1\nframes 2\na show \"Target Settings Panel\" Animator\na show \"Add Friend Button\"\n" +
            "a clickon MainCharcter#2\nframes 2\na show \"Add Friend Button\"\na clickon \"Exhibit Door\"\nframes 2\na show \"Target Settings Panel\" Animator", "a", "b", "c");
        // The asserts need both panel states and both button states somewhere in the output, but
        // they do not fix which click gives which.
        Assert.Contains("a: Animator.state = \"Target settings Reversied\"", lines);
        Assert.Contains(lines, l => l.StartsWith("a: Add Friend Button inactive"));
        Assert.Contains(lines, l => l.StartsWith("a: Add Friend Button active"));
        Assert.Equal("\"Target settings\"", lines.Field("a", "Animator.state"));
    }
}
