/*
 * Serializable data classes whose public fields match the web service's JSON keys, so JsonUtility
 * can fill them. Booth nests an Exhibit, Exhibit nests a Country and a Category, and BoothItem
 * nests a Booth and an Item together with the item's saved placement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//model classess for converting json objects to unity and set it to the assingned variables
[Serializable]
public class Exhibit
{
    public int ExhibitId;
    public string ExhibitName;
    public int CategoryId;
    public int CountryId;
    public int BoothsCount;
    public Country country;
    public Category category;

}

/// <summary>
/// Wraps a list of jsonFriend so that a friends array can be read as the field of a single object.
/// </summary>
[Serializable]
public class list
{
    public List<jsonFriend> friend;

}


[Serializable]
public class Country
{
    public int CountryId;
    public string CountryName;
}

[Serializable]
public class Category
{
    public int CategoryId;
    public string CategoryName;
}

[Serializable]
public class Booth
{
    public int BoothId;
    public string BoothName;
    public int ExhibitId;
    public Exhibit exhibit;

  

}

[Serializable]
public class Item
{
    public int ItemId;
    public string ItemName;
    public string ItemImageURL;
    /// <summary>
    /// ExhibitorId is a string here and in the classes below, unlike the integer ids.
    /// </summary>
    public string ExhibitorId;


}



[Serializable]
public class BoothItem
{
    public int BoothItemId;
    public int BoothId;
    public int ItemId;
    public Booth booth;
    public Item item;

    //for moving the box
    public float location_x;
    /// <summary>
    /// Location, rotation and scale are kept one axis per field; rotation is in Euler degrees, the
    /// way AddItem saves it.
    /// </summary>
    public float location_y;
    public float location_z;

    //for moving the rotation
    public float rotation_x;
    public float rotation_y;
    public float rotation_z;

    //for moving the scale
    public float scale_x;
    public float scale_y;
    public float scale_z;
}

[Serializable]
public class BoothExhibitor
{
    public int BoothExhibitorId;
    public int BoothId;
    public string ExhibitorId;

    public Booth booth;
    public DateTime ReservationDate;
}

/// <summary>
/// Flattens BoothExhibitor, carrying the exhibitor's email in place of a nested booth.
/// </summary>
[Serializable]
public class jsonBoothExhibitor
{
    public int BoothExhibitorId;
    public int BoothId;
    public string ExhibitorId;
    public string ExhibitorEmail;
    public DateTime ReservationDate;
   
}

[Serializable]
public class Specialization
{
    public int SpecializationId;
    public string SpecializationName;
}


[Serializable]
public class Friend
{
    public int FriendshipId;
    public string ExhibitorId;
    public string FriendId;

    public DateTime Friendshipdate;
}

/// <summary>
/// Adds both emails to the fields that Friend has.
/// </summary>
[Serializable]
public class jsonFriend
{
    public int FriendshipId;
    public string ExhibitorId;
    public string FriendId;
    public string ExhibitorEmail;
    public string FriendEmail;
    public DateTime Friendshipdate;
}
[Serializable]
public class jsonUser
{
    public string Company;
    public string Specialization;
    public string Product;
    public string BoothName;
    public string CellNumberKey;
    public string CellNumber;
    public string LandLineKey;
    public string LandLine;
    public string Address;
    public string City;
    public string ZipCode;
    /// <summary>
    /// State, Country, BoothLocation and Character are integers, so their JSON values must be
    /// numbers, not names.
    /// </summary>
    public int State;
    public int Country;
    public string FirstName;
    public string LastName;
    public string Gender;
    public string Designation;
    public string Plan;
    public int BoothLocation;
    public int Character;
    public string UserType;
    public string Email;
    public string UserName;
    public string TwitterLink;
    public string FacebookLink;
    public string Paner;
    public string PriceList;
    public string ECard;
    public string ECatalog;

}
