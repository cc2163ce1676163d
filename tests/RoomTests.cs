/*
 * Moves avatars between the lobby, the hall and booth 1 by holding the Vertical axis for set
 * numbers of frames. It checks positions and the scene count, the connection status text, the
 * Server scene's rooms on the relay, and booth items spawned once.
 */
using Xunit;

/// <summary>
/// Connecting, moving between the lobby, the hall and a booth, the server
/// manager's rooms and the booth items.
/// </summary>
public class RoomTests
{
    /// <summary>
    /// An exhibitor joins the lobby, walks through the Exhibit door, then to booth 1's door.
    /// </summary>
    static readonly string Walk = "a show MainCharcter\na show PhotonNetwork.playerName\n" +
        "a axis Vertical 1\nframes 65\na axis Vertical 0\nframes 8\na show MainCharcter\na axis Vertical 1\nframes 115\na axis Vertical 0\nframes 8\n" +
        "a show MainCharcter\na show SceneManagement.SceneManager.sceneCount\n";

    /// <summary>
    /// Joins as the exhibitor and walks to booth 1. The booth test uses it so a reaches the booth
    /// before b joins.
    /// </summary>
    static readonly string ToBooth = Play.Join("a", "Test@test.com", "1234") + Walk;

    [Fact]
    public void AvatarMovesFromLobbyToHallToBoothAndBack()
    {
        // b shows a's avatar, as its second MainCharcter, before and after a walks away.
        var lines = Play.Run(Play.Join("a", "Test@test.com", "1234") + Play.Join("b", "alice@expo.example") + "b show MainCharcter#2\n" + Walk +
            "b show MainCharcter#2\na click \"Back To Exhibit Button\" Back_To_Exhabit\nframes 8\na show MainCharcter\na show SceneManagement.SceneManager.sceneCount", "a", "b");
        // Before a leaves, b sees a's avatar at the lobby spawn, tagged Player. After a has left
        // the lobby, that object no longer exists for b.
        Assert.Contains(lines, l => l.StartsWith("b: MainCharcter active at (0.00, 0.00, 0.00)") && l.Contains("tag Player"));
        Assert.Contains("b: error: no object named MainCharcter#2", lines);
        Assert.Equal("\"Player {1}\"", lines.Field("a", "PhotonNetwork.playerName"));
        var places = lines.FindAll(l => l.StartsWith("a: MainCharcter active at"));
        // Substring keeps only the bracketed position. The expected order is lobby spawn, hall,
        // booth, and the hall again after Back.
        Assert.Equal(new[] { "(0.00, 0.00, 0.00)", "(100.00, 0.00, 0.00)", "(0.00, 0.00, -3.00)", "(100.00, 0.00, 0.00)" }, places.ConvertAll(l => l.Substring(26, l.IndexOf(')') - 25)));
        // Two scenes are loaded inside the booth and one after going back.
        Assert.Equal(new[] { "2", "1" }, lines.FindAll(l => l.StartsWith("a: SceneManagement.SceneManager.sceneCount")).ConvertAll(l => l.Substring(l.Length - 1)));
        Assert.DoesNotContain(lines, l => l.Contains("Exception"));
    }

    [Fact]
    public void StatusFollowsTheConnection()
    {
        var lines = Play.Run("a load Main\nframes 1\na show Status\nframes 2\na show Status\nframes 1\na show Status\na show \"Join List\"\na internet off\nframes 1\na show \"Join List\"");
        // Split('"')[1] takes the quoted status text. The three statuses must appear in connection
        // order.
        Assert.Equal(new[] { "ConnectingToMasterserver", "ConnectedToMaster", "JoinedLobby" }, lines.FindAll(l => l.StartsWith("a: Status")).ConvertAll(l => l.Split('"')[1]));
        Assert.Contains(lines, l => l.StartsWith("a: Join List active"));
        // Turning the internet off reports it and hides the Join List.
        Assert.Contains("a: No internet Connection", lines);
        Assert.Contains(lines, l => l.StartsWith("a: Join List inactive"));
    }

    [Fact]
    public void ServerManagerCreatesRoomOne()
    {
        var lines = Play.Run("a load Server\nframes 6\na show \"Room 1 Status\"\na show \"Room 2 Status\"\na show \"Room 3 Status\"\na internet off\nframes 1");
        // All three room statuses read Joining, but two CreateRoom calls fail.
        Assert.Equal(3, lines.FindAll(l => l.Contains("Status active") && l.Contains("text \"Joining\"")).Count);
        Assert.Equal(2, lines.FindAll(l => l.StartsWith("a: CreateRoom failed")).Count);
        // Only room 1 exists on the relay, with one player. PlayerCount gives -1 for room 2, which
        // was not created.
        Assert.Equal(1, PhotonServer.Relay.PlayerCount("v0.0.1", "1"));
        Assert.Equal(-1, PhotonServer.Relay.PlayerCount("v0.0.1", "2"));
        // Turning the internet off yields exactly three such lines.
        Assert.Equal(3, lines.FindAll(l => l == "a: No internet Connection").Count);
        Assert.DoesNotContain(lines, l => l.Contains("Exception"));
    }

    /// <summary>
    /// The first visitor of booth 1 spawns its items; a second visitor who comes later sees each
    /// once, at its saved place, rotation and scale.
    /// </summary>
    [Fact]
    public void MasterClientSpawnsTheBoothItems()
    {
        var lines = Play.Run(ToBooth + Play.Join("b", "alice@expo.example") + Play.ToBooth("b") +
            "a show Chair\na show Table\na show Screen\nb show Chair\nb show Table\nb show Screen\nb show Chair#2\nb show Table#2\nb show Screen#2", "a", "b");
        // Both the first visitor, who spawned the items, and the later one see each item at its
        // seeded place.
        foreach (string player in new[] { "a", "b" })
        {
            Assert.Contains(lines, l => l.StartsWith(player + ": Chair active at (1.50, 0.00, 2.00) turned (0.00, 90.00, 0.00) scale (1.00, 1.00, 1.00) tag Target"));
            Assert.Contains(lines, l => l.StartsWith(player + ": Table active at (0.00, 0.00, 2.50) turned (0.00, 0.00, 0.00) scale (1.50, 1.00, 1.50)"));
            Assert.Contains(lines, l => l.StartsWith(player + ": Screen active at (0.00, 1.20, 4.00) turned (0.00, 180.00, 0.00) scale (2.00, 1.20, 0.10)"));
        }
        // b's three #2 copies are inactive and untagged, so each item has only one live copy for
        // b.
        Assert.Equal(3, lines.FindAll(l => l.StartsWith("b: ") && l.Contains(" inactive ") && l.Contains("tag Untagged")).Count);
    }
}
