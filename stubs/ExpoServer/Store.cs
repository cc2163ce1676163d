// Stands in for the exhibition web service's database and its /api endpoints: an in-memory
// store seeded from seed.json; field names are those of src/JsonModelClass.cs.
using System.Globalization;
using System.Text.Json;

#region Records
public class User
{
    public string Id, Company, Specialization, Product, BoothName, CellNumberKey, CellNumber, LandLineKey, LandLine,
        Address, City, ZipCode;
    public int State, Country;
    public string FirstName, LastName, Gender, Designation, Plan;
    public int BoothLocation, Character;
    public string UserType, Email, UserName, TwitterLink, FacebookLink, Paner, PriceList, ECard, ECatalog;
}
public class Country
{
    public int CountryId; public string CountryName;
}
public class Category
{
    public int CategoryId; public string CategoryName;
}
public class Exhibit
{
    public int ExhibitId; public string ExhibitName; public int CategoryId, CountryId, BoothsCount;
    public Country country; public Category category;
}
public class Booth
{
    public int BoothId; public string BoothName; public int ExhibitId; public Exhibit exhibit;
}
public class Item
{
    public int ItemId; public string ItemName, ItemImageURL, ExhibitorId;
}
public class BoothItem
{
    public int BoothItemId, BoothId, ItemId; public Booth booth; public Item item;
    public float location_x, location_y, location_z, rotation_x, rotation_y, rotation_z, scale_x, scale_y, scale_z;
}
public class Friend
{
    public int FriendshipId; public string ExhibitorId, FriendId, ExhibitorEmail, FriendEmail;
}
public class Reservation
{
    public int BoothExhibitorId, BoothId; public string ExhibitorId, ExhibitorEmail;
}
#endregion

/// <summary>
/// The store, read from the seed, its lists kept in id order. Each endpoint answers one record (the first match in id
/// order), a list, an int (a status with an empty body) or null (404 with an empty body).
/// </summary>
public class Store
{
    public List<User> users;
    public List<Country> countries;
    public List<Category> categories;
    public List<Exhibit> exhibits;
    public List<Booth> booths;
    public List<Item> items;
    public List<BoothItem> boothItems;
    public List<Friend> friends;
    public List<Reservation> reservations;

    static readonly JsonSerializerOptions Opts = new()
    {
        IncludeFields = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
    };

    public static Store Load(string path) => JsonSerializer.Deserialize<Store>(File.ReadAllText(path), Opts);

    public IResult Answer(string name, IQueryCollection query)
    {
        lock (this)
        {
            object r = Run(name, k => query[k].ToString());
            return r is null ? Results.StatusCode(404) : r is int code ? Results.StatusCode(code)
                : Results.Text(JsonSerializer.Serialize(r, r.GetType(), Opts), "application/json");
        }
    }

    #region Endpoints
    /// <summary>
    /// Query keys match case-insensitively ("username"/"UserName", "BoothId"/"BoothID").
    /// </summary>
    object Run(string name, Func<string, string> q)
    {
        User u = U(q("UserName")) ?? U(q("Email")), v = U(q("FriendUserName"));
        int boothId = Int(q("BoothId"));
        Booth b = booths.Find(x => x.BoothId == boothId);
        int itemId = Int(q("ItemId"));
        switch (name)
        {
            case "users":
            case "ExhibitorByEmail": return u;
            case "AllCountries": return countries.FirstOrDefault();
            case "AllCategories": return categories.FirstOrDefault();
            case "CountriesInCategory":
                // The key says CountryName but carries a category; the answer holds both records.
                return Both(categories.Find(k => Eq(k.CategoryName, q("CountryName"))), null);
            case "CategoriesInCountry": return Both(null, countries.Find(c => Eq(c.CountryName, q("CategoryName"))));
            case "ExhibitsInCategory": return Ex(exhibits.Find(e => Eq(categories.Find(k => k.CategoryId == e.CategoryId)?.CategoryName, q("CategoryName"))));
            case "ExhibitsInCountry": return Ex(exhibits.Find(e => Eq(countries.Find(c => c.CountryId == e.CountryId)?.CountryName, q("CountryName"))));
            case "AddFacebookLink":
                if (u != null) u.FacebookLink = q("Link");
                return u;
            case "AddTwitterLink":
                if (u != null) u.TwitterLink = q("Link");
                return u;
            case "AddFriend":
                if (u == null || v == null || u == v) return null;
                var f = friends.Find(x => Pair(x, u, v));
                if (f == null) friends.Add(f = new Friend { FriendshipId = Next(friends.Select(x => x.FriendshipId)), ExhibitorId = u.Id, FriendId = v.Id });
                return Fr(f);
            case "UserFriendsList":
                return u == null ? null : friends.Where(x => Has(x, u))
                    .Select(x => users.Find(y => y.Id == (x.ExhibitorId == u.Id ? x.FriendId : x.ExhibitorId))).Distinct().ToList();
            case "RemoveFriend": return Fr(Drop(friends, x => v != null && Pair(x, u, v)));
            case "ClearFriends": return Fr(Drop(friends, x => Has(x, u)));
            case "CheckBoothWithExhibitor_M": return Rv(reservations.Find(r => r.BoothId == b?.BoothId && r.ExhibitorId == u?.Id));
            case "ReserveBoothToExhibitor_M":
                if (b == null || u == null) return null;
                var res = reservations.Find(r => r.BoothId == b.BoothId);
                if (res == null) reservations.Add(res = new Reservation { BoothExhibitorId = Next(reservations.Select(r => r.BoothExhibitorId)), BoothId = b.BoothId, ExhibitorId = u.Id });
                return res.ExhibitorId == u.Id ? Rv(res) : 409;
            case "ReleaseBoothFromExhibitor_M": return Rv(Drop(reservations, r => r.BoothId == b?.BoothId && r.ExhibitorId == u?.Id));
            case "isExhibitorHasAnyBooths_M":
            case "BoothsOfExhibitor_M": return Rv(reservations.Find(r => r.ExhibitorId == u?.Id));
            case "FreeBooths": return Bo(booths.Find(x => !Taken(x)));
            case "NotFreeBooths": return booths.Where(Taken).Select(Bo).ToList();
            case "ItemsInBooth": return boothItems.Where(i => i.BoothId == boothId).Select(Bi).ToList();
            case "AddItemInBooth":
                var it = items.Find(i => i.ItemId == itemId);
                if (b == null || it == null) return null;
                var n = new BoothItem { BoothItemId = Next(boothItems.Select(i => i.BoothItemId)), BoothId = b.BoothId, ItemId = it.ItemId };
                foreach (var p in typeof(BoothItem).GetFields().Where(p => p.FieldType == typeof(float)))
                {
                    // location_x .. scale_z: the query keys are the field names.
                    p.SetValue(n, F(q(p.Name)));
                }
                boothItems.Add(n);
                return Bi(n);
            case "RemoveItemFromBooth":
                var one = boothItems.Find(i => i.BoothId == b?.BoothId && i.ItemId == itemId);
                boothItems.Remove(one);
                return Bi(one);
            case "ClearItemsFromBooth": return Bi(Drop(boothItems, i => i.BoothId == b?.BoothId));
            case "DeleteItem": return Orphans(Drop(items, i => i.ItemId == itemId));
            case "ClearUserItems": return Orphans(Drop(items, i => i.ExhibitorId == u?.Id));
            case "AddItem":
                if (u == null) return null;
                var item = new Item { ItemId = Next(items.Select(i => i.ItemId)), ItemName = q("ItemName"), ItemImageURL = q("ItemImageURL"), ExhibitorId = u.Id };
                items.Add(item);
                return item;
            default: return null;
        }
    }
    #endregion

    #region Helpers
    static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    static int Int(string s) => int.TryParse(s, out int v) ? v : -1;
    static int Next(IEnumerable<int> ids) => ids.DefaultIfEmpty(0).Max() + 1;

    /// <summary>
    /// Floats are read with a decimal point, as the service reads its query; anything else is 0.
    /// </summary>
    static float F(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;

    static bool Has(Friend f, User a) => a != null && (f.ExhibitorId == a.Id || f.FriendId == a.Id);
    static bool Pair(Friend f, User a, User b) => Has(f, a) && Has(f, b);
    User U(string name) => users.Find(x => Eq(x.Email, name) || Eq(x.UserName, name));
    bool Taken(Booth x) => reservations.Exists(r => r.BoothId == x.BoothId);

    /// <summary>
    /// Removes every match and answers the first one.
    /// </summary>
    static T Drop<T>(List<T> list, Predicate<T> match)
    {
        T first = list.Find(match);
        list.RemoveAll(match);
        return first;
    }

    /// <summary>
    /// Removes booth items whose item is gone.
    /// </summary>
    Item Orphans(Item gone)
    {
        boothItems.RemoveAll(i => !items.Exists(t => t.ItemId == i.ItemId));
        return gone;
    }

    /// <summary>
    /// A country and a category joined by an exhibit; the one not given is the first in id order.
    /// </summary>
    object Both(Category k, Country c)
    {
        bool Joined(Category x, Country y) => exhibits.Exists(e => e.CategoryId == x.CategoryId && e.CountryId == y.CountryId);
        c ??= k == null ? null : countries.Find(y => Joined(k, y));
        k ??= c == null ? null : categories.Find(x => Joined(x, c));
        return c == null || k == null ? null : new { c.CountryId, c.CountryName, k.CategoryId, k.CategoryName };
    }

    /// <summary>
    /// Fill the nested records and e-mails of a record before it is sent.
    /// </summary>
    Exhibit Ex(Exhibit e)
    {
        if (e == null) return null;
        e.country = countries.Find(c => c.CountryId == e.CountryId);
        e.category = categories.Find(c => c.CategoryId == e.CategoryId);
        e.BoothsCount = booths.Count(x => x.ExhibitId == e.ExhibitId);
        return e;
    }
    Booth Bo(Booth x)
    {
        if (x != null) x.exhibit = Ex(exhibits.Find(e => e.ExhibitId == x.ExhibitId));
        return x;
    }
    BoothItem Bi(BoothItem i)
    {
        if (i == null) return null;
        i.booth = Bo(booths.Find(x => x.BoothId == i.BoothId));
        i.item = items.Find(t => t.ItemId == i.ItemId);
        return i;
    }
    Friend Fr(Friend f)
    {
        if (f == null) return null;
        f.ExhibitorEmail = users.Find(x => x.Id == f.ExhibitorId)?.Email;
        f.FriendEmail = users.Find(x => x.Id == f.FriendId)?.Email;
        return f;
    }
    Reservation Rv(Reservation r)
    {
        if (r != null) r.ExhibitorEmail = users.Find(x => x.Id == r.ExhibitorId)?.Email;
        return r;
    }
    #endregion
}

