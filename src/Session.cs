/*
 * Holds the logged-in user, the current booth's items and a friends flag in static fields that
 * every caller shares across scenes, until End_Session resets them to null and false.
 */
using UnityEngine;

public class Session:MonoBehaviour 
{
    static jsonUser userData = null; //current user session
    /// <summary>
    /// Each booth change replaces Items as a whole; nothing is merged.
    /// </summary>
    static BoothItem[] Items;
    static bool friendsHere = false;

    //setter variables
    public static void setUser(jsonUser user)
    {
        userData = user;
    }
    //getter variables
    public static jsonUser getUser()
    {
        return userData;
    }

    public static void setBoothItems(BoothItem[] items)
    {
        Items = items;
    }

    public static BoothItem[] getItems()
    {
        return Items;
    }

    public static void setfriendsHere(bool arrived)
    {
        friendsHere = arrived;
    }

    public static bool getfriendsHere()
    {
        return friendsHere;
    }


    public static void End_Session()
    {
        userData = null;
        Items = null;
        friendsHere = false;
    }


}
