/*
 * Checks the image carousel's loaded sprites and snap positions, the Animator parameters and
 * states the menus and panels set, and the Hosting component's matchmaker and room name.
 */
using Xunit;

/// <summary>
/// The image carousels, the menus and panels, and hosting.
/// </summary>
public class UiTests
{
    [Fact]
    public void CarouselLoadsImagesAndSnapsTheChosenOne()
    {
        // After login, 8 frames let the carousel images load. Choosing image 1 snaps the panel.
        // Dragging to image 2 and ending the drag snaps it again.
        var lines = Play.Run("a type Email a@a.com\na type Password 1234\na click \"Login Button\" LoginButton\nframes 8\n" +
            "a show \"Image 2\" Image\na show \"Button 1\" Image\na click Carousel chooseImage 1\nframes 2\na show \"Carousel Panel\" RectTransform\n" +
            "a show Highlight\na click Carousel startDrag\na click Carousel chooseImage 2\nframes 2\na click Carousel endDrag\nframes 2\na show \"Carousel Panel\" RectTransform");
        // The loaded sprites are checked on "Image 2" and "Button 1".
        Assert.Contains("a: Image.overrideSprite = image3", lines);
        Assert.Contains("a: Image.overrideSprite = image2", lines);
        // Each index moves the panel 400 units left: index 1 gives -400, and index 2 gives -800.
        Assert.Contains("a: RectTransform.anchoredPosition = (-400.00, 0.00)", lines);
        Assert.Contains(lines, l => l.StartsWith("a: Highlight active at (200.00,"));
        Assert.Equal("(-800.00, 0.00)", lines.Field("a", "RectTransform.anchoredPosition"));
    }

    [Fact]
    public void MenusAndPanelsPlayTheirStates()
    {
        var lines = Play.Run("a load Main\nframes 1\na click Menu ToggleMenu\na show Menu Animator\na click Menu ToggleMenu\na show Menu Animator\n" +
            "a click Friends FriendsStatusChanger\na show \"Friend List\" Animator\na click Friends FriendsStatusChanger\na show \"Friend List\" Animator\n" +
            "a click Friends ChannelsStatusChanger\na show \"Channels Bar\" Animator\na click \"Chat Panel\" StatusChanger\na show \"Chat Panel\" Animator\n" +
            "a click \"Chat Panel\" IntiateOptionList\na show Options Animator\na click \"Player List\" PlayIn\na show \"Player List\" Animator\na show Out\na show In");
        Assert.Contains("a: Animator.parameters = {\"open\": True}", lines);
        // The second toggle of the same Menu turns open back off. The [1] index picks that second
        // line.
        Assert.Equal("a: Animator.parameters = {\"open\": False}", lines.FindAll(l => l.StartsWith("a: Animator.parameters = {\"open\""))[1]);
        Assert.Contains("a: Animator.state = \"ShowFriendList\"", lines);
        Assert.Contains("a: Animator.state = \"HideFriendList\"", lines);
        Assert.Contains("a: Animator.state = \"ShowChannelsBar\"", lines);
        Assert.Contains("a: Animator.state = \"ShowChatPanel\"", lines);
        Assert.Contains("a: Animator.state = \"ShowOptionsPanel\"", lines);
        // PlayIn sets In and clears Out, and leaves the Out object shown and the In object hidden.
        Assert.Contains("a: Animator.parameters = {\"In\": True, \"Out\": False}", lines);
        Assert.Contains(lines, l => l.StartsWith("a: Out active"));
        Assert.Contains(lines, l => l.StartsWith("a: In inactive"));
    }

    [Fact]
    public void HostingStartsTheMatchmakerAndKeepsTheRoomName()
    {
        // One frame lets Hosting start the matchmaker. Set_Room_Name then stores the given name.
        var lines = Play.Run("frames 1\na show Hosting NetworkManager\na click Hosting Set_Room_Name Hall\na show Hosting Hosting");
        Assert.Equal("Hosting", lines.Field("a", "NetworkManager.matchMaker"));
        Assert.Equal("\"Hall\"", lines.Field("a", "Hosting.roomName"));
    }
}
