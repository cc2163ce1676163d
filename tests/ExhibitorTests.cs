/*
 * Drives booth scenes through Play.Run scripts and checks the printed lines for collider state,
 * placement, files written under Assets, mail left in the stub server's out folder, and opened
 * links. A script is a list of commands prefixed by a player name, with frames commands letting
 * time pass. The saved-placement test changes booth 1's items on the service through
 * Web_Services_Procedures. It puts them back in a finally block, so other tests that read booth 1
 * still find the seeded chair.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Setting up a booth, and the exhibitor's files, e-card mail and links.
/// </summary>
public class ExhibitorTests
{
    /// <summary>
    /// Found from a fixed number of parent levels above AppContext.BaseDirectory, so the build
    /// output must stay at that depth below the folder that holds stubs.
    /// </summary>
    static readonly string Stubs = Path.Combine(Directory.GetParent(AppContext.BaseDirectory).Parent.Parent.Parent.Parent.FullName, "stubs");


    [Fact]
    public void SetupCameraDragsScalesAndTurnsTargets()
    {
        // The Chair's BoxCollider is shown twice: once while mouse0 is held and the pointer moves,
        // and once after release. Table is then scaled by typing 2 into the Scaler and rotated
        // with argument -1 for five frames.
        var lines = Play.Run("a load \"Both Setup\"\nframes 1\na pointat Chair\na hold mouse0\nframes 1\na show Chair BoxCollider\na pointat 400 150\nframes 2\n" +
            "a release mouse0\nframes 1\na show Chair\na show Chair BoxCollider\na click \"Main Camera\" Scaling\na clickon Table\nframes 1\na show Scaler Slider\n" +
            "a type Scaler 2\na click \"Main Camera\" do_Scale\na click \"Main Camera\" Rotation\na show Scaler\na click \"Main Camera\" start_Stop_Rotate -1\nframes 5\na show Table");
        // Substring(25) removes the prefix "a: BoxCollider.enabled = ". The collider is off during
        // the drag and on again after release.
        Assert.Equal(new[] { "False", "True" }, lines.FindAll(l => l.StartsWith("a: BoxCollider.enabled")).Select(l => l.Substring(25)));
        Assert.Contains(lines, l => l.StartsWith("a: Chair active at (0.00, 0.00, -2.69)"));
        // The slider is read before 2 is typed, so it still holds its starting value of 1.
        Assert.Equal("1", lines.Field("a", "Slider.value"));
        // Choosing Rotation hides the scaling panel.
        Assert.Contains(lines, l => l.StartsWith("a: Scaler inactive"));
        // The typed 2 scales all three axes alike, and the position is unchanged by the turn.
        Assert.Contains(lines, l => l.StartsWith("a: Table active at (0.00, 0.50, 0.00) turned (0.00, 3.50, 0.00) scale (2.00, 2.00, 2.00)"));
    }

    [Fact]
    public void SavedPlacementComesBackAndItemsAreAddedThroughTheAvatar()
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        try
        {
            // The chair is saved tilted; turning it keeps the tilt and turns it about its own up axis.
            Play.Drive(procedures.RemoveBoothITems("1", "1"));
            Play.Drive(procedures.AddItem(1, 1, 1.5f, 0, 2, 10, 90, 0, 1, 1, 1));
            // Multiplying on the right applies the -7 degree turn in the chair's own frame, after
            // the saved tilt. eulerAngles returns each angle in 0–360, the form the printed line
            // uses.
            Vector3 turned = (Quaternion.Euler(10, 90, 0) * Quaternion.Euler(0, -7, 0)).eulerAngles;
            var lines = Play.Run(Play.Join("a", "Test@test.com", "1234") + Play.ToBooth("a") + "a click RoomSetupButton RoomSetup\nframes 2\n" +
                "a click \"Avatar Camera\" Rotation\na clickon Chair\nframes 2\na click \"Avatar Camera\" start_Stop_Rotate 1\nframes 10\na click \"Avatar Camera\" start_Stop_Rotate 1\n" +
                "a click Chair saveLocatin\nframes 3\na click \"Setup Tools\" InstantiateNew 0\nframes 2\na show Chair#2\na click \"Setup Tools\" DisabeleCharcter\na show MainCharcter\n" +
                "a click \"Setup Tools\" EnableCharcter\na show MainCharcter\na click \"Back To Exhibit Button\" Back_To_Exhabit\nframes 8\n" +
                "a axis Vertical 1\nframes 115\na axis Vertical 0\nframes 8\na show Chair\na show Chair#2");
            Assert.Contains(lines, l => l.StartsWith("a: Chair active at (0.00, 0.00, -1.00)") && l.Contains("tag Target"));
            // DisabeleCharcter hides the avatar, and EnableCharcter shows it again.
            Assert.Contains(lines, l => l.StartsWith("a: MainCharcter inactive"));
            Assert.Contains(lines, l => l.StartsWith("a: MainCharcter active"));
            // After walking back into the booth, both the saved tilted placement and the turned
            // one appear.
            Assert.Contains(lines, l => l.StartsWith("a: Chair active at (1.50, 0.00, 2.00) turned (10.00, 90.00, 0.00)"));
            Assert.Contains(lines, l => l.StartsWith(string.Format("a: Chair active at (1.50, 0.00, 2.00) turned ({0:F2}, {1:F2}, {2:F2})", turned.x, turned.y, turned.z)));
        }
        finally
        {
            // Restores the seeded chair at (1.5, 0, 2) turned (0, 90, 0), the placement
            // MasterClientSpawnsTheBoothItems expects for booth 1.
            Play.Drive(procedures.RemoveBoothITems("1", "1"));
            Play.Drive(procedures.RemoveBoothITems("1", "1"));
            Play.Drive(procedures.AddItem(1, 1, 1.5f, 0, 2, 0, 90, 0, 1, 1, 1));
        }
    }

    [Fact]
    public void ExhibitorFilesAreWrittenAndTheECardMailed()
    {
        // Removes outputs from earlier runs, so the reads below prove this run wrote them.
        // File.Delete does not throw when the file is missing.
        foreach (string file in new[] { "PriceList", "Ecatalog", "Ecard" })
        {
            File.Delete("Assets/Test@test.com" + file + ".pdf");
        }
        // Mails are counted before the run, with zero when the folder does not exist yet.
        string mail = Path.Combine(Stubs, "ExpoServer", "out", "mail");
        int mails = Directory.Exists(mail) ? Directory.GetFiles(mail).Length : 0;
        // The first press comes before the booth has fetched the e-card: nothing is sent.
        var lines = Play.Run("a load 1\na click \"Send E-Card\" SendEmail\nframes 6\na click \"Send E-Card\" SendEmail");
        // Each file is saved under the user's email followed by a fixed name. The stub's
        // ECatalog.pdf becomes Ecatalog in the saved name.
        Assert.Equal(File.ReadAllBytes(Path.Combine(Stubs, "ExpoServer", "files", "PriceList.pdf")), File.ReadAllBytes("Assets/Test@test.comPriceList.pdf"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(Stubs, "ExpoServer", "files", "ECatalog.pdf")), File.ReadAllBytes("Assets/Test@test.comEcatalog.pdf"));
        byte[] card = File.ReadAllBytes(Path.Combine(Stubs, "ExpoServer", "cards", "ECard.pdf"));
        Assert.Equal(card, File.ReadAllBytes("Assets/Test@test.comEcard.pdf"));
        // The newest file by write time is taken as the mail this run sent.
        string message = File.ReadAllText(Directory.GetFiles(mail).OrderBy(File.GetLastWriteTimeUtc).Last());
        // Exactly one new mail, so the first press, made before the e-card was fetched, sent
        // nothing.
        Assert.Equal(mails + 1, Directory.GetFiles(mail).Length);
        Assert.Contains("Test@test.comEcard.pdf", message);
        // Removing CRLF joins the wrapped Base64 lines of the attachment, so the first 60
        // characters of the card's encoding can be matched as one run.
        Assert.Contains(Convert.ToBase64String(card).Substring(0, 60), message.Replace("\r\n", ""));
    }

    [Fact]
    public void SocialLinksOpenTheExhibitorsPages()
    {
        // Each social button opens the exhibitor's own page in the browser.
        var lines = Play.Run("a load 1\nframes 1\na click Facebook Facebook\na click Twitter Twiitter\nframes 3");
        Assert.Contains("a: Browser opens https://www.facebook.com/test-furniture-expo-example", lines);
        Assert.Contains("a: Browser opens https://twitter.com/test_furniture_expo_example", lines);
    }
}
