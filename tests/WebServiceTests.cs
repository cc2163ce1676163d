/*
 * Calls each Web_Services_Procedures request through Play.Drive, which runs it to the end, and
 * then reads the matching getter. Several calls act for the session user, so As logs in and sets
 * that user first. Each test undoes its service changes in finally. xUnit builds a new instance
 * per test and disposes it after, so Dispose restores the user captured when the instance was
 * built.
 */
using System.Globalization;
using System.Linq;
using Xunit;
using W = Web_Services_Procedures;

/// <summary>
/// Every Web_Services_Procedures call reaches the service and its getter returns what the
/// service computed. Each test undoes its changes, and the session user is restored afterwards.
/// </summary>
public class WebServiceTests : System.IDisposable
{
    readonly jsonUser before = Session.getUser();

    public void Dispose()
    {
        Session.setUser(before);
    }


    /// <summary>
    /// Logs in with password "x" and makes the answer the session user. It returns the same object,
    /// so its getters hold the login answer.
    /// </summary>
    static W As(string email)
    {
        W p = new W();
        Play.Drive(p.LoginService(email, "x"));
        Session.setUser(p.userData());
        return p;
    }

    /// <summary>
    /// Flattens an item in the order position, rotation, scale. AddItem's placement arguments use
    /// the same order, so one array serves for both.
    /// </summary>
    static float[] Place(BoothItem i) => new[] { i.location_x, i.location_y, i.location_z, i.rotation_x, i.rotation_y, i.rotation_z, i.scale_x, i.scale_y, i.scale_z };

    [Fact]
    public void Login_KnownUserIsRead_UnknownUserIsNull()
    {
        W p = As("Test@test.com");
        Assert.Equal("Test Furniture Co.", p.userData().Company);
        Assert.Equal("Exhibitor", p.userData().UserType);
        // An unknown email replaces the earlier user with null on the same object.
        Play.Drive(p.LoginService("nobody@expo.example", "x"));
        Assert.Null(p.userData());
    }

    [Fact]
    public void Catalogue_AnswersComeFromTheSeed()
    {
        // The catalogue calls need no login. The checks compare each getter with the seeded
        // answers.
        W p = new W();
        Play.Drive(p.AllCountries());
        Play.Drive(p.AllCategories());
        Play.Drive(p.Countries("Electronics"));
        Play.Drive(p.Categories("Japan"));
        Play.Drive(p.CTExhibit("Electronics"));
        Play.Drive(p.CNExhibit("Japan"));
        Play.Drive(p.Exihibitor("bob@expo.example"));
        Assert.Equal(new[] { "Egypt", "Furniture", "Screens and Sound", "Germany", "Modern Living", "Furniture", "Brown Displays Ltd." },
            new[] { p.Cndata().CountryName, p.Cadata().CategoryName, p.TexData().ExhibitName, p.TexData().country.CountryName,
                p.NexData().ExhibitName, p.NexData().category.CategoryName, p.exihibitorData().Company });
        Assert.Equal(new[] { 2, 3, 6 }, new[] { p.NCadata().CategoryId, p.TCndata().CountryId, p.TexData().BoothsCount });
    }

    [Fact]
    public void Links_AreStoredForTheSessionUserAndRestored()
    {
        W p = As("bob@expo.example");
        jsonUser bob = p.userData();
        const string fb = "https://www.facebook.com/bob-brown", tw = "https://twitter.com/bob_brown";
        try
        {
            Play.Drive(p.AddFacebook(fb));
            Play.Drive(p.AddTwitter(tw));
            Assert.Equal(fb, p.FacebookData().FacebookLink);
            // The Twitter answer carries both links, so the Facebook link set before it is still
            // there.
            Assert.Equal(new[] { fb, tw }, new[] { p.TwitterData().FacebookLink, p.TwitterData().TwitterLink });
            Play.Drive(p.Exihibitor("bob@expo.example"));
            Assert.Equal(tw, p.exihibitorData().TwitterLink);
        }
        finally
        {
            // Restores Bob's own links even when an assertion failed.
            Play.Drive(p.AddFacebook(bob.FacebookLink));
            Play.Drive(p.AddTwitter(bob.TwitterLink));
        }
        // Bob's seeded links are empty, so after the restore both read as empty strings.
        Assert.Equal(new[] { "", "" }, new[] { p.TwitterData().FacebookLink, p.TwitterData().TwitterLink });
    }

    [Fact]
    public void Friends_AddListRemoveClear()
    {
        W p = As("alice@expo.example");
        try
        {
            Play.Drive(p.AddFriend("a@a.com"));
            Play.Drive(p.Friendlist());
            // The friendship names the session user as ExhibitorEmail and the added user as
            // FriendEmail.
            Assert.Equal(new[] { "alice@expo.example", "a@a.com" }, new[] { p.addFriendData().ExhibitorEmail, p.addFriendData().FriendEmail });
            Assert.Equal(new[] { "a@a.com" }, p.FriendListData().Select(u => u.Email));
            Play.Drive(p.RemoveFriend("a@a.com"));
            Play.Drive(p.Friendlist());
            // Removing gives back the same friendship row that adding made.
            Assert.Equal(p.addFriendData().FriendshipId, p.RemoveFriendData().FriendshipId);
            Assert.Empty(p.FriendListData());
            Play.Drive(p.AddFriend("a@a.com"));
            Play.Drive(p.AddFriend("bob@expo.example"));
            Play.Drive(p.ClFriend());
            Play.Drive(p.Friendlist());
            Assert.Equal("a@a.com", p.ClearFriendData().FriendEmail);
            Assert.Empty(p.FriendListData());
        }
        finally
        {
            Play.Drive(p.ClFriend());
        }
        W a = As("a@a.com");
        Play.Drive(a.Friendlist());
        Assert.Equal(new[] { "Test@test.com" }, a.FriendListData().Select(u => u.Email));
        // The service answers an error with no list for a user it does not know.
        Session.setUser(new jsonUser { Email = "nobody@expo.example" });
        Play.Drive(a.Friendlist());
        Assert.Null(a.FriendListData());
    }

    [Fact]
    public void Booths_CheckReserveRelease()
    {
        W p = As("bob@expo.example");
        try
        {
            // Booth 18 starts free, so both the check and Bob's booth are null.
            Play.Drive(p.CheckBoothExhibit("18"));
            Play.Drive(p.BoothExhibit());
            Assert.Null(p.CHboothExhibitorData());
            Assert.Null(p.boothExhibitorData());
            Play.Drive(p.RESBoothExhibit("18"));
            Play.Drive(p.CheckBoothExhibit("18"));
            Play.Drive(p.BoothExhibit());
            Play.Drive(p.BoothOfExhibit());
            Play.Drive(p.NotFreeBooths());
            Play.Drive(p.FreeBooths());
            Assert.Equal("bob@expo.example", p.CHboothExhibitorData().ExhibitorEmail);
            Assert.Equal(new[] { 18, 18 }, new[] { p.boothExhibitorData().BoothId, p.CountboothExhibitorData().BoothId });
            Assert.Contains(p.NotboothData(), b => b.BoothId == 1);
            Assert.Equal("Modern Living", p.NotboothData().Single(b => b.BoothId == 18).exhibit.ExhibitName);
            // FreeBooths answers with the lowest id from 1 to 18 that is not in the reserved list.
            Assert.Equal(Enumerable.Range(1, 18).First(i => p.NotboothData().All(b => b.BoothId != i)), p.boothData().BoothId);
            Play.Drive(p.REMBoothExhibit("18"));
            Play.Drive(p.CheckBoothExhibit("18"));
            Play.Drive(p.NotFreeBooths());
            // Releasing answers with the reservation it removed, after which booth 18 is free
            // again.
            Assert.Equal("bob@expo.example", p.REMboothExhibitorData().ExhibitorEmail);
            Assert.Null(p.CHboothExhibitorData());
            Assert.DoesNotContain(p.NotboothData(), b => b.BoothId == 18);
        }
        finally
        {
            // Releases booth 18 if an assertion stopped the test before the release.
            Play.Drive(p.REMBoothExhibit("18"));
        }
    }

    [Fact]
    public void BoothItems_AddListRemoveClear()
    {
        W p = new W();
        // Position, rotation and scale. The fractions 1.5, -2.25 and 0.5 make a comma decimal
        // separator visible, and they are exact in binary, so the assertions can use equality.
        float[] at = { 1.5f, 0f, -2.25f, 0f, 90f, 0f, 1f, 2f, 0.5f };
        CultureInfo culture = CultureInfo.CurrentCulture;
        // InvariantCulture is read-only, so a clone is changed to use a comma.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        try
        {
            Play.Drive(p.ItemInBooth(17));
            Assert.Empty(p.boothItemData());
            // A device that writes a decimal comma sends the same placement.
            CultureInfo.CurrentCulture = comma;
            Play.Drive(p.AddItem(17, 2, at[0], at[1], at[2], at[3], at[4], at[5], at[6], at[7], at[8]));
            // The culture is restored straight away, so only AddItem runs under the comma.
            CultureInfo.CurrentCulture = culture;
            Play.Drive(p.ItemInBooth(17));
            Assert.Equal("Table", p.AddItemData().item.ItemName);
            // Both the add answer and the listing hold the exact placement sent.
            Assert.Equal(at, Place(p.AddItemData()));
            Assert.Equal(at, Place(p.boothItemData().Single()));
            Play.Drive(p.RemoveBoothITems("17", "2"));
            Play.Drive(p.ItemInBooth(17));
            // Removing gives back the row the add made.
            Assert.Equal(p.AddItemData().BoothItemId, p.RemoveItemData().BoothItemId);
            Assert.Empty(p.boothItemData());
            Play.Drive(p.AddItem(17, 1, 0, 0, 0, 0, 0, 0, 1, 1, 1));
            Play.Drive(p.AddItem(17, 3, 0, 0, 0, 0, 0, 0, 1, 1, 1));
            Play.Drive(p.ClearItemInBooth("17"));
            Play.Drive(p.ItemInBooth(17));
            Assert.Empty(p.boothItemData());
            Play.Drive(p.ItemInBooth(1));
            // Clearing booth 17 leaves booth 1's three seeded items in place.
            Assert.Equal(3, p.boothItemData().Length);
        }
        finally
        {
            // Restores the culture even when AddItem or an assertion threw while the comma was
            // set.
            CultureInfo.CurrentCulture = culture;
            Play.Drive(p.ClearItemInBooth("17"));
        }
    }

    [Fact]
    public void Items_AddDeleteClearUsers()
    {
        W p = As("bob@expo.example");
        const string url = "http://www.expo-files.example/l.png";
        try
        {
            Play.Drive(p.AddItem("Lamp", url));
            Item lamp = p.itemData();
            // The new item carries the session user's exhibitor id, compared as text.
            Assert.Equal(new[] { "Lamp", url, "4" }, new[] { lamp.ItemName, lamp.ItemImageURL, lamp.ExhibitorId });
            Play.Drive(p.RemoveItem(lamp.ItemId.ToString()));
            Assert.Equal(lamp.ItemId, p.DitemData().ItemId);
            Play.Drive(p.AddItem("Vase", ""));
            int vase = p.itemData().ItemId;
            Play.Drive(p.AddItem("Sofa", ""));
            int sofa = p.itemData().ItemId;
            Play.Drive(p.ClearItem());
            // ClearItem removes all of Bob's items and answers with the vase, the first one added.
            Assert.Equal(vase, p.ClearItemData().ItemId);
            Play.Drive(p.RemoveItem(sofa.ToString()));
            // The sofa was already cleared, so removing it gives no row.
            Assert.Null(p.DitemData());
            Play.Drive(p.ItemInBooth(1));
            // Removing Bob's items leaves booth 1's items untouched.
            Assert.Equal(3, p.boothItemData().Length);
        }
        finally
        {
            Play.Drive(p.ClearItem());
        }
    }
}
