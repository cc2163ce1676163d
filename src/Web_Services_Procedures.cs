/*
 * Wraps the exhibition web service's endpoints in Unity coroutines, each of which builds a form,
 * sends one POST, and stores the parsed reply in a private field. Callers start a method with
 * StartCoroutine, wait for it to finish, and then read the matching getter at the end of the
 * class, so the order is always request first and getter after. Many requests take the current
 * user's email from Session, so a user must already be set there. Each field keeps only the latest
 * reply, and a new call to the same method overwrites it. A failed request sets that field to
 * null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Each coroutine writes one or two private fields and each getter returns one of them, so the
/// fields are the only state shared between a request and the code that later reads its result.
/// </summary>
public class Web_Services_Procedures : MonoBehaviour
{

  

    /// <summary>
    /// Holds the account parsed by LoginService and is returned by userData. It is null before a
    /// login completes, after a transport error, and when the reply parses to null.
    /// </summary>
    private jsonUser jsonUser;

    private jsonUser[] userList;


    /// <summary>
    /// Filled by AddFacebook and returned by FacebookData.
    /// </summary>
    private jsonUser facebookUser;
    /// <summary>
    /// Filled by AddTwitter and returned by TwitterData.
    /// </summary>
    private jsonUser twitterUser;


    /// <summary>
    /// Filled by Exihibitor from the reply to the lookup by email, and returned by exihibitorData.
    /// </summary>
    private jsonUser exihibitotr;

    /// <summary>
    /// Reply of AddFriend, returned by addFriendData; its FriendEmail is logged when the parse
    /// succeeds.
    /// </summary>
    private jsonFriend FriendUser;

    /// <summary>
    /// Array parsed by Friendlist through JsonHelper, returned by FriendListData.
    /// </summary>
    private jsonUser[] FriendList;
    /// <summary>
    /// Reply of RemoveFriend, returned by RemoveFriendData.
    /// </summary>
    private jsonFriend REFriendUser;

    /// <summary>
    /// Reply of ClFriend, returned by ClearFriendData.
    /// </summary>
    private jsonFriend ClearFriend;


    /// <summary>
    /// can comes from AllCountries (getter Cndata), and Tcan comes from Categories (getter
    /// TCndata). Both hold the Country type.
    /// </summary>
    private Country can;
    private Country Tcan;

    /// <summary>
    /// cat comes from AllCategories (Cadata), and Ncat comes from Countries (NCadata). Both hold
    /// the Category type, so the type of the field follows the method that fills it.
    /// </summary>
    private Category cat;
    private Category Ncat;

    /// <summary>
    /// Tex comes from CTExhibit (TexData), and Nex comes from CNExhibit (NexData).
    /// </summary>
    private Exhibit Tex;
    private Exhibit Nex;

    /// <summary>
    /// Each booth and exhibitor request has its own field, so replies to different booth calls do
    /// not overwrite one another. exhibitor comes from BoothExhibit, CHexhibitor from
    /// CheckBoothExhibit, and Countexhibitor from BoothOfExhibit.
    /// </summary>
    private jsonBoothExhibitor exhibitor;
    private jsonBoothExhibitor CHexhibitor;
    private jsonBoothExhibitor Countexhibitor;

    /// <summary>
    /// RESexhibitor is written by RESBoothExhibit and REMexhibitor by REMBoothExhibit. REMexhibitor
    /// is returned by REMboothExhibitorData.
    /// </summary>
    private jsonBoothExhibitor RESexhibitor;
    private jsonBoothExhibitor REMexhibitor;

    /// <summary>
    /// Item is filled by the two-argument AddItem, Ditem by RemoveItem, and ClearedItem by
    /// ClearItem.
    /// </summary>
    private Item Item;
    private Item Ditem;
    private Item ClearedItem;

    /// <summary>
    /// booth holds one object parsed by FreeBooths, while Notbooth and Bitem are arrays parsed by
    /// JsonHelper from NotFreeBooths and ItemInBooth.
    /// </summary>
    private Booth booth;
    private Booth[] Notbooth;
    private BoothItem[] Bitem;

    /// <summary>
    /// Add holds the reply of the eleven-argument AddItem, which places an item in a booth. It is
    /// returned by AddItemData.
    /// </summary>
    private BoothItem REitem; // Remove Item
    private BoothItem Clitem; // Clear Item
    private BoothItem Add;




    /// <summary>
    /// Coroutine that logs a user in. It must run under StartCoroutine, and userData is meaningful
    /// only after it finishes.
    /// </summary>
    public IEnumerator LoginService(string Email, string Password)
    {


        WWWForm form = new WWWForm();
        form.AddField("userName", Email);
        form.AddField("Password", Password);


        // The service looks up the user by the username in the query string, while the form sends
        // both fields in the POST body.
        string url = "http://www.expo-portal.example/api/users?username=" + Email;

        // The form carries the password to the service for its check.
        var www = UnityWebRequest.Post(url, form);

        // Suspends the coroutine until the request has completed, so the code below always sees a
        // finished response.
        yield return www.Send();

        // The reply text is read only when there is no error, so a failed request can never be
        // parsed.
        jsonUser = www.error != null ? null : JsonUtility.FromJson<jsonUser>(www.downloadHandler.text);

        // A transport error and a reply that parses to null both end with jsonUser set to null. A
        // caller therefore checks userData for null to learn that the login failed.
        if (www.error != null)
        {
            Debug.Log("Error : " + www.error);
            jsonUser = null;
        }
        else if (jsonUser == null)
        {
            // Not Founded
            Debug.Log("Error : User is Not Exist!!");
            jsonUser = null;
        }
    }


    // Check User in Service
    public IEnumerator Exihibitor(string exihibitor)
    {

        // Looks up an exhibitor by email. The email goes into the form and also, as typed, into
        // the query string.
        WWWForm form = new WWWForm();
        
        form.AddField("email", exihibitor);
     
         var url = "http://www.expo-portal.example/api/ExhibitinServices/ExhibitorByEmail?Email=" + exihibitor;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        // After this line exihibitorData holds the parsed exhibitor, or null on error. The
        // branches below only log.
        exihibitotr = www.error != null ? null : JsonUtility.FromJson<jsonUser>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);
          
        }
        else if(www.downloadHandler.text != null)
        {
            Debug.Log("all"+www.downloadHandler.text);
        }
    }


    public IEnumerator AllCountries()
    {


        // This request sends an empty form, and the endpoint takes no parameters. On success the
        // body is parsed into a single Country object.
        WWWForm form = new WWWForm();

    

        var url = "http://www.expo-portal.example/api/ExhibitinServices/AllCountries";
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        // Overwrites can on every call. On error it becomes null, and Cndata returns that null.
        can = www.error != null ? null : JsonUtility.FromJson<Country>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }


    public IEnumerator AllCategories()
    {


        // Same pattern as AllCountries, but the result goes into cat and is read through Cadata.
        WWWForm form = new WWWForm();



        var url = "http://www.expo-portal.example/api/ExhibitinServices/AllCategories";
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        cat = www.error != null ? null : JsonUtility.FromJson<Category>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator Countries(string cat)
    {


        // The argument cat is sent as the Category form field and as the CountryName query value.
        // The reply is stored in Ncat, not in cat.
        WWWForm form = new WWWForm();
        form.AddField("Category", cat);


        var url = "http://www.expo-portal.example/api/ExhibitinServices/CountriesInCategory?CountryName=" + cat;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        Ncat = www.error != null ? null : JsonUtility.FromJson<Category>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator Categories(string can)
    {


        // The argument can is sent as the Country form field and as the CategoryName query value.
        // The parsed Country goes into Tcan, which leaves can from AllCountries untouched.
        WWWForm form = new WWWForm();
        form.AddField("Country", can);
     

        var url = "http://www.expo-portal.example/api/ExhibitinServices/CategoriesInCountry?CategoryName=" + can;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        Tcan = www.error != null ? null : JsonUtility.FromJson<Country>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator CTExhibit(string cat)
    {


        // Fetches the exhibits in a category and stores them in Tex. Calling CNExhibit does not
        // overwrite this result, because it writes Nex.
        WWWForm form = new WWWForm();

        form.AddField("Category", cat);

        var url = "http://www.expo-portal.example/api/ExhibitinServices/ExhibitsInCategory?CategoryName=" + cat;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        Tex = www.error != null ? null : JsonUtility.FromJson<Exhibit>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator CNExhibit(string can)
    {


        // Country counterpart of CTExhibit, writing Nex for NexData.
        WWWForm form = new WWWForm();


        form.AddField("Country", can);
        var url = "http://www.expo-portal.example/api/ExhibitinServices/ExhibitsInCountry?CountryName=" + can;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        Nex = www.error != null ? null : JsonUtility.FromJson<Exhibit>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator AddFacebook(string link)
    {


        // Saves a Facebook link for the user held in Session. Session.getUser() is dereferenced
        // before any request is sent, so a session user must exist first.
        WWWForm form = new WWWForm();


        form.AddField("link", link);
        var email = Session.getUser().Email;
        // The link is escaped because a link usually contains characters such as ?, & and =.
        // Unescaped, these would end the Link value early and add stray query parameters, and an &
        // would cut off the email parameter.
        var url = "http://www.expo-portal.example/api/ExhibitinServices/AddFacebookLink?Link=" + System.Uri.EscapeDataString(link) + "&email=" + email;

        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        facebookUser = www.error != null ? null : JsonUtility.FromJson<jsonUser>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator AddTwitter(string link)
    {

        // Same flow as AddFacebook, with the result stored in twitterUser for TwitterData.
        WWWForm form = new WWWForm();


        form.AddField("link", link);

        var email = Session.getUser().Email;
        // EscapeDataString turns ? into %3F and & into %26, so the whole link arrives as the
        // single Link value.
        var url = "http://www.expo-portal.example/api/ExhibitinServices/AddTwitterLink?Link=" + System.Uri.EscapeDataString(link) + "&email=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        twitterUser = www.error != null ? null : JsonUtility.FromJson<jsonUser>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator AddFriend(string Friend)
    {


        // Adds Friend to the friend list of the user held in Session. Both names travel in the
        // query string, and the friend also goes in the form.
        WWWForm form = new WWWForm();


        form.AddField("friend", Friend);

        var email = Session.getUser().Email;
        var url = "http://www.expo-portal.example/api/ExhibitinServices/AddFriend?UserName=" + email + "&FriendUserName=" + Friend;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        // The reply is parsed as a jsonFriend, which is a different type from the jsonUser
        // elements that Friendlist returns.
        FriendUser = www.error != null ? null : JsonUtility.FromJson<jsonFriend>(www.downloadHandler.text);

       
       
        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (FriendUser != null)
        {
            Debug.Log("all" + FriendUser.FriendEmail);
        }


        Debug.Log("Friend Added");
    }

    public IEnumerator Friendlist()
    {

        // Reads the friend list of the user held in Session. The reply is a JSON array, so it goes
        // through JsonHelper instead of JsonUtility.FromJson.
        WWWForm form = new WWWForm();

        var email = Session.getUser().Email;
        var url = "http://www.expo-portal.example/api/ExhibitinServices/UserFriendsList?UserName=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        // JsonHelper.getJsonArray turns the body into a jsonUser array. On error FriendList
        // becomes null, so callers of FriendListData check for null before they read its length.
        FriendList = www.error != null ? null : JsonHelper.getJsonArray<jsonUser>(www.downloadHandler.text);

       
        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (FriendList != null)
        {
           
        }
    }

    public IEnumerator RemoveFriend(string Friend)
    {


        // Removes one friend of the user held in Session. The reply goes into REFriendUser, so the
        // AddFriend result in FriendUser stays as it was.
        WWWForm form = new WWWForm();


        form.AddField("friend", Friend);

        var email = Session.getUser().Email;
        var url = "http://www.expo-portal.example/api/ExhibitinServices/RemoveFriend?UserName=" + email + "&FriendUserName=" + Friend;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        REFriendUser = www.error != null ? null : JsonUtility.FromJson<jsonFriend>(www.downloadHandler.text);

       
        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator ClFriend()
    {


        // Clears every friend of the user held in Session. The request needs no form fields,
        // because the user name travels in the query string.
        WWWForm form = new WWWForm();


       

        var email = Session.getUser().Email;
        var url = " http://www.expo-portal.example/api/ExhibitinServices/ClearFriends?UserName=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        ClearFriend = www.error != null ? null : JsonUtility.FromJson<jsonFriend>(www.downloadHandler.text);

       
       
        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator CheckBoothExhibit(string Booth)
    {




        // Asks whether the booth id is linked to the user held in Session, with the booth id sent
        // as text. The reply goes into CHexhibitor and is read through CHboothExhibitorData.
        WWWForm form = new WWWForm();
       
        
        form.AddField("Booth", Booth);
       
        var email = Session.getUser().Email;
        var url = "http://www.expo-portal.example/api/ExhibitinServices/CheckBoothWithExhibitor_M?BoothId=" + Booth + "&Email=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        CHexhibitor = www.error != null ? null : JsonUtility.FromJson<jsonBoothExhibitor>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator RESBoothExhibit(string Booth)
    {




        // Reserves the booth for the user held in Session. On success the exhibitor email from the
        // reply is logged.
        WWWForm form = new WWWForm();

     

        form.AddField("booth", Booth);
     

        var email = Session.getUser().Email;
        var url = "http://www.expo-portal.example/api/ExhibitinServices/ReserveBoothToExhibitor_M?BoothID=" + Booth + "&Email=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        RESexhibitor = www.error != null ? null : JsonUtility.FromJson<jsonBoothExhibitor>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (RESexhibitor != null)
        {
            Debug.Log("all" + RESexhibitor.ExhibitorEmail);
        }
    }

    public IEnumerator REMBoothExhibit(string Booth)
    {

        // Releases the booth from the user held in Session. The reply goes into REMexhibitor for
        // REMboothExhibitorData.
        WWWForm form = new WWWForm();
      

        form.AddField("Booth", Booth);
      

        var email = Session.getUser().Email;
        var url = "http://www.expo-portal.example/api/ExhibitinServices/ReleaseBoothFromExhibitor_M?BoothId=" + Booth + "&Email=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        REMexhibitor = www.error != null ? null : JsonUtility.FromJson<jsonBoothExhibitor>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator BoothExhibit()
    {




        // Asks whether the user held in Session has any booth. The body is parsed into a single
        // jsonBoothExhibitor, which boothExhibitorData returns.
        WWWForm form = new WWWForm();
        var email = Session.getUser().Email;
        var url = " http://www.expo-portal.example/api/ExhibitinServices/isExhibitorHasAnyBooths_M?Email=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        exhibitor = www.error != null ? null : JsonUtility.FromJson<jsonBoothExhibitor>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator BoothOfExhibit()
    {




        // Fetches the booths of the user held in Session into Countexhibitor, which
        // CountboothExhibitorData returns.
        WWWForm form = new WWWForm();


        var email = Session.getUser().Email;
        var url = "http://www.expo-portal.example/api/ExhibitinServices/BoothsOfExhibitor_M?Email=" + email;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        Countexhibitor = www.error != null ? null : JsonUtility.FromJson<jsonBoothExhibitor>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator FreeBooths()
    {




        // Free booths are parsed as one Booth object with JsonUtility.FromJson.
        WWWForm form = new WWWForm();

      

        var url = "http://www.expo-portal.example/api/ExhibitinServices/FreeBooths";
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        booth = www.error != null ? null : JsonUtility.FromJson<Booth>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator NotFreeBooths()
    {




        // Unlike FreeBooths, this reply is parsed as a Booth array through JsonHelper, so
        // NotboothData returns an array, or null on error.
        WWWForm form = new WWWForm();

        

        var url = "http://www.expo-portal.example/api/ExhibitinServices/NotFreeBooths";
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        Notbooth = www.error != null ? null : JsonHelper.getJsonArray<Booth>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    // Get Booth Items
    public IEnumerator ItemInBooth(int BoothId)
    {

        // Takes the booth id as an int and uses the int overload of AddField. The parsed BoothItem
        // array goes into Bitem for boothItemData.
        WWWForm form = new WWWForm();
       
        
        form.AddField("Booth", BoothId);
       


        var url = "http://www.expo-portal.example/api/ExhibitinServices/ItemsInBooth?BoothId=" + BoothId;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        Bitem = www.error != null ? null : JsonHelper.getJsonArray<BoothItem>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    // Add Item
    public IEnumerator AddItem(int BoothId, int ItemId ,float location_x, float location_y, float location_z,
                                float rotation_x, float rotation_y, float rotation_z,
                                float scale_x,   float scale_y,   float scale_z)
    {

        // Places item ItemId in booth BoothId with its position, rotation and scale. Every value
        // is sent twice: in the form and in the query string.
        WWWForm form = new WWWForm();


        form.AddField("BoothId", BoothId);
        form.AddField("ItemID", ItemId);
        // Invariant culture always writes a dot as the decimal sign. For example, 1.5f becomes
        // "1.5" even on a device set to a comma culture, where the default would give "1,5".
        form.AddField("x",location_x.ToString(CultureInfo.InvariantCulture));
        form.AddField("y",location_y.ToString(CultureInfo.InvariantCulture));
        form.AddField("Z",  location_z.ToString(CultureInfo.InvariantCulture));

        form.AddField("R_x", rotation_x.ToString(CultureInfo.InvariantCulture));
        form.AddField("R_y", rotation_y.ToString(CultureInfo.InvariantCulture));
        form.AddField("R_z", rotation_z.ToString(CultureInfo.InvariantCulture));

        form.AddField("S_x" , scale_x.ToString(CultureInfo.InvariantCulture));
        form.AddField("S_y", scale_y.ToString(CultureInfo.InvariantCulture));
        form.AddField("S_z",  scale_z.ToString(CultureInfo.InvariantCulture));




        // Query names are written out here, unlike the short form keys. Each float is formatted
        // with the invariant culture again, so the URL and the form carry identical digits.
        var url = "http://www.expo-portal.example/api/ExhibitinServices/AddItemInBooth?BoothId=" + BoothId + "&ItemId=" + ItemId + "&location_x=" + location_x.ToString(CultureInfo.InvariantCulture) + "&location_y=" + location_y.ToString(CultureInfo.InvariantCulture) + "&location_z=" + location_z.ToString(CultureInfo.InvariantCulture) +
                                                                                                "&rotation_x=" + rotation_x.ToString(CultureInfo.InvariantCulture) + "&rotation_y=" + rotation_y.ToString(CultureInfo.InvariantCulture) + "&rotation_z=" + rotation_z.ToString(CultureInfo.InvariantCulture)+
                                                                                                "&scale_x=" + scale_x.ToString(CultureInfo.InvariantCulture) + "&scale_y=" + scale_y.ToString(CultureInfo.InvariantCulture) + "&scale_z=" + scale_z.ToString(CultureInfo.InvariantCulture);
        
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();
        // This overload stores its reply in Add, separate from the Item field that the other
        // AddItem writes.
        Add = www.error != null ? null : JsonUtility.FromJson<BoothItem>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator RemoveBoothITems(string Booth, string Item)
    {
        // Removes one item from a booth, with both ids passed as text. The reply goes into REitem
        // for RemoveItemData.
        WWWForm form = new WWWForm();


        form.AddField("bOOTH", Booth);
        form.AddField("Password", Item);

        var url = "http://www.expo-portal.example/api/ExhibitinServices/RemoveItemFromBooth?BoothId=" + Booth + "&ItemId=" + Item;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();

        REitem = www.error != null ? null : JsonUtility.FromJson<BoothItem>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("Error : " + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    // Clear Item In Booth
    public IEnumerator ClearItemInBooth(string b)
    {

        // Clears every item from booth b. The result goes into Clitem.
        WWWForm form = new WWWForm();

        form.AddField("Booth", b);


        string url = "http://www.expo-portal.example/api/ExhibitinServices/ClearItemsFromBooth?BoothId=" + b;

        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();

        Clitem = www.error != null ? null : JsonUtility.FromJson<BoothItem>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator RemoveItem(string id)
    {

        // Deletes the item with this id. The reply is parsed as an Item into Ditem for DitemData.
        WWWForm form = new WWWForm();


        form.AddField("item", id);

        var url = "http://www.expo-portal.example/api/ExhibitinServices/DeleteItem?ItemId=" + id;
        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();

        Ditem = www.error != null ? null : JsonUtility.FromJson<Item>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator ClearItem()
    {

        // Clears the items of the user held in Session, storing the reply in ClearedItem for
        // ClearItemData.
        WWWForm form = new WWWForm();

        var email = Session.getUser().Email;
        string url = "http://www.expo-portal.example/api/ExhibitinServices/ClearUserItems?UserName=" + email;

        var www = UnityWebRequest.Post(url, form);
        yield return www.Send();

        ClearedItem = www.error != null ? null : JsonUtility.FromJson<Item>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }

    public IEnumerator AddItem(string item, string url)
    {
        // Overload chosen by two string arguments. It creates an item from a name and an image
        // address, and the parameter url is that address, not the request address, which is url1.
        WWWForm form = new WWWForm();



        form.AddField("item", item);
        form.AddField("url", url);

        var email = Session.getUser().Email;


        // The item name, image address and session email are joined into the query string without
        // escaping.
        var url1 = "http://www.expo-portal.example/api/ExhibitinServices/AddItem?ItemName=" + item + "&ItemImageURL=" + url + "&Email=" + email;
        var www = UnityWebRequest.Post(url1, form);
        yield return www.Send();

        // The field Item has the same name as its type, so this. makes the assignment read plainly
        // as a field write.
        this.Item = www.error != null ? null : JsonUtility.FromJson<Item>(www.downloadHandler.text);

        if (www.error != null)
        {
            Debug.Log("error" + www.error);

        }
        else if (www.downloadHandler.text != null)
        {
            Debug.Log("all" + www.downloadHandler.text);
        }
    }



    // Get Functions
    public Country Cndata()
    {
        // Every getter below only returns the value its request last stored. It is null until that
        // coroutine first finishes, and again after a failed request.
        return can;
    }

    public Country TCndata()
    {
        return Tcan;
    }

    public Category Cadata()
    {
        return cat;
    }

    public Category NCadata()
    {
        return Ncat;
    }

    public Exhibit TexData()
    {
        return Tex;
    }

    public Exhibit NexData()
    {
        return Nex;
    }


    public jsonUser userData()
    {
        return jsonUser;
    }

    public Booth boothData()
    {
        return booth;
    }

    public Booth[] NotboothData()
    {
        // Returns the array filled by NotFreeBooths. It is null when that request failed.
        return Notbooth;
    }

    public BoothItem[] boothItemData()
    {
        // Returns the item array of the booth passed to the latest ItemInBooth call, not of any
        // particular booth.
        return Bitem;
    }

    public BoothItem RemoveItemData()
    {
        return REitem;
    }

    public jsonBoothExhibitor boothExhibitorData()
    {
        return exhibitor;
    }

    public jsonBoothExhibitor CHboothExhibitorData()
    {
        return CHexhibitor;
    }

    public jsonBoothExhibitor CountboothExhibitorData()
    {
        return Countexhibitor;
    }

    public jsonBoothExhibitor REMboothExhibitorData()
    {
        return REMexhibitor;
    }

    public Item itemData()
    {
        // Returns the result of the two-argument AddItem. The booth-placement overload is read
        // through AddItemData instead.
        return Item;
    }

    public Item DitemData()
    {
        return Ditem;
    }

    public Item ClearItemData()
    {
        return ClearedItem;
    }

    // Get Facebook Data
    public jsonUser FacebookData()
    {
        return facebookUser;
    }

    // Get Twitter Data
    public jsonUser TwitterData()
    {
        return twitterUser;
    }

    // Get Add Friend Data
    public jsonFriend addFriendData()
    {
        return FriendUser;
    }

    public jsonUser[] FriendListData()
    {
        // Returns the array from the latest Friendlist call. It is not refreshed by AddFriend or
        // RemoveFriend.
        return FriendList;
    }

    public jsonFriend RemoveFriendData()
    {
        return REFriendUser;
    }

    public jsonFriend ClearFriendData()
    {
        return ClearFriend;
    }

    public BoothItem AddItemData()
    {
        // Returns the reply of the eleven-argument AddItem that placed an item in a booth.
        return Add;
    }

    public jsonUser[] userListData()
    {
        return userList;
    }

    public jsonUser exihibitorData()
    {
        // Returns the exhibitor found by the latest Exihibitor call, or null if that request
        // failed.
        return exihibitotr;
    }

}
