/*
 * Runs two or three players in one script and asserts on the lines each one printed. Pair moves
 * Bob aside, so Alice's click on MainCharcter opens the target panel on him. The friend test
 * changes Alice's friend list on the stub service and undoes it through AliceFriends.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Friend, private chat, voice and video call requests between two
/// players, and leaving.
/// </summary>
public class RequestTests
{
    /// <summary>
    /// Alice and Bob in the lobby, Bob a step aside, Alice's target panel open on him.
    /// </summary>
    static readonly string Pair = Play.Join("a", "alice@expo.example") + Play.Join("b", "bob@expo.example") +
        "b axis Horizontal 1\nframes 25\nb axis Horizontal 0\nframes 2\na clickon MainCharcter\nframes 2\n";

    /// <summary>
    /// Logs in as Alice on a fresh object and sets her as the session user, because the friend
    /// calls act for that user. The session is ended before returning, so no later step sees Alice
    /// logged in.
    /// </summary>
    static jsonUser[] AliceFriends(string remove = null)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        Play.Drive(procedures.LoginService("alice@expo.example", "x"));
        Session.setUser(procedures.userData());
        // Only one call runs. Without an email the list is fetched. With one, that friend is
        // removed and the list is not fetched again.
        Play.Drive(remove == null ? procedures.Friendlist() : procedures.RemoveFriend(remove));
        Session.End_Session();
        return procedures.FriendListData();
    }


    [Fact]
    public void FriendRequestDeclinedThenAccepted()
    {
        try
        {
            // Bob first declines with false. Alice opens his panel again, sends a second request,
            // and Bob accepts with true.
            var lines = Play.Run(Pair + "a click \"Add Friend Button\" Send_Friend_Request\nframes 4\nb show Message\nb click FriendRequestPanel Accept_Decline_Friend false\nframes 4\n" +
                "a show Message\na clickon MainCharcter\nframes 2\na click \"Add Friend Button\" Send_Friend_Request\nframes 4\n" +
                "b click FriendRequestPanel Accept_Decline_Friend true\nframes 6\na show Message\na show _Manager ChatGui\nb show _Manager ChatGui", "a", "b");
            Assert.Contains(lines, l => l.StartsWith("b: Message active") && l.Contains("\"Mr./Mrs. Alice Adams had send you a Friend Request\""));
            Assert.Contains(lines, l => l.StartsWith("a: Message active") && l.Contains("\"User had Decline your Friend Request\""));
            Assert.Contains(lines, l => l.StartsWith("a: Message active") && l.Contains("\"Mr./Mrs. Bob Brown Accepted your Friend Request\""));
            // On acceptance each side's ChatGui lists the other as "full name,email".
            Assert.Equal("[\"Bob Brown,bob@expo.example\"]", lines.Field("a", "ChatGui.friends"));
            Assert.Equal("[\"Alice Adams,alice@expo.example\"]", lines.Field("b", "ChatGui.friends"));
            // The friendship is also stored on the service, not only in the clients.
            Assert.Equal(new[] { "bob@expo.example" }, AliceFriends().Select(f => f.Email));
        }
        finally
        {
            // Removes Bob again even if an assertion failed, so no friendship is left over for
            // other tests.
            AliceFriends("bob@expo.example");
        }
    }

    [Fact]
    public void AcceptedPrivateChatOpensWithThatFriend()
    {
        var lines = Play.Run(Pair + "a click \"Private Chat Button\" Send_Private_Chat_Request\nframes 4\nb show Message\n" +
            "b click PrivateChatRequestPanel Accept_Decline_Private_Chat true\nframes 4\na show _Manager ChatGui\na show Message", "a", "b");
        Assert.Contains(lines, l => l.StartsWith("b: Message active") && l.Contains("\"Mr./Mrs. Alice Adams wants to Whisper you.\""));
        // Acceptance makes Bob Alice's private chat partner.
        Assert.Equal("\"Bob Brown,bob@expo.example\"", lines.Field("a", "ChatGui.privateChatFriend"));
        Assert.Contains(lines, l => l.StartsWith("a: Message active") && l.Contains("Accepted your Private Chat"));
    }

    /// <summary>
    /// Only a video call turns video on and shows the Video Image.
    /// </summary>
    [Theory]
    [InlineData("Voice", "False", "inactive")]
    [InlineData("Video", "True", "active")]
    public void AcceptedCallJoinsBothToOneChannel(string kind, string video, string videoImage)
    {
        // After acceptance both Call objects are shown. Then, after "a ping 250", Alice sends the
        // same request again, and the ConnectivityPanel is checked.
        var lines = Play.Run(Pair + "a click \"" + kind + " Call Button\" Send_" + kind + "_Call_Request\nframes 4\nb show Message\n" +
            "b click " + kind + "CallRequestPanel Accept_Decline_" + kind + "_Call true\nframes 4\na show Call CallAppUi\nb show Call CallAppUi\na show \"Video Image\"\n" +
            "a ping 250\na clickon MainCharcter\nframes 2\na click \"" + kind + " Call Button\" Send_" + kind + "_Call_Request\nframes 4\na show ConnectivityPanel", "a", "b");
        Assert.Contains(lines, l => l.StartsWith("b: Message active") && l.Contains("wants to Start " + kind + " Call with you."));
        // Both ends hold the same channel, formed from the callee's email, a colon and the
        // caller's email.
        Assert.Equal("\"bob@expo.example:alice@expo.example\"", lines.Field("a", "CallAppUi.channel"));
        Assert.Equal("\"bob@expo.example:alice@expo.example\"", lines.Field("b", "CallAppUi.channel"));
        Assert.Equal(video, lines.Field("a", "CallAppUi.videoOn"));
        Assert.Equal(video, lines.Field("b", "CallAppUi.videoOn"));
        Assert.Contains(lines, l => l.StartsWith("a: Video Image " + videoImage));
        Assert.Contains(lines, l => l.StartsWith("a: ConnectivityPanel active"));
        // Bob has exactly one request message, so the second request after the ping never reached
        // him.
        Assert.Single(lines, l => l.StartsWith("b: Message active"));
    }

    [Fact]
    public void LeavingByButtonOrSilenceTellsTheOthers()
    {
        // Alice leaves with the button. Bob's network is cut for 240 frames, then for 20 more
        // before it is restored, while Carl's present users are shown at each stage.
        var lines = Play.Run(Play.Join("a", "alice@expo.example") + Play.Join("b", "bob@expo.example") + Play.Join("c", "a@a.com", "1234") +
            "a click \"Disconnect Button\" Disconnect\nframes 4\na show _Manager ChatGui\na show Session.getUser\na show Application.loadedLevel\nc show _Manager ChatGui\n" +
            "b net cut\nframes 240\nc show _Manager ChatGui\nframes 20\nb net restore\nframes 4\nc show _Manager ChatGui", "a", "b", "c");
        // Disconnecting clears the chat user name and the session, and loads level 1.
        Assert.Equal("null", lines.Field("a", "ChatGui.UserName"));
        Assert.Equal("null", lines.Field("a", "Session.getUser"));
        Assert.Equal("1", lines.Field("a", "Application.loadedLevel"));
        Assert.Contains("c: Chat: alice@expo.example left", lines);
        // Substring(26) removes "c: ChatGui.usersPresent = ". Alice is gone from the first
        // listing. Bob is still listed after 240 silent frames and is gone after 20 more.
        Assert.Equal(new[] { "{2: \"bob@expo.example\"}", "{2: \"bob@expo.example\"}", "{}" },
            lines.FindAll(l => l.StartsWith("c: ChatGui.usersPresent")).Select(l => l.Substring(26)));
        Assert.Contains("b: Disconnected", lines);
    }
}
