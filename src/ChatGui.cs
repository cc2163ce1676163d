using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The chat of the local user on the "_Manager" object: its friends, the users present in the room
/// by actor number, and the partner of the private chat. Friends and requests are written
/// "First Last,email", and a user's chat name is their email.
/// </summary>
public class ChatGui : MonoBehaviour
{
    #region variables

    public string UserName;
    public List<string> friends = new List<string>();
    /// <summary>
    /// Chat name of each user present, by Photon actor number.
    /// </summary>
    public Dictionary<int, string> usersPresent = new Dictionary<int, string>();
    public string privateChatFriend;

    #endregion

    #region Communication Functions

    /// <summary>
    /// Adds a friend once per email.
    /// </summary>
    public void AddFriend(string friendData)
    {
        string email = friendData.Split(',').Last();
        if (friends.Any(f => f.Split(',').Last() == email))
        {
            return;
        }
        friends.Add(friendData);
        Debug.Log("Chat: friend added " + friendData);
    }

    public void AcknowladgeArrivaleChat(string ArrivalID, int ArrivalPhotonID, int ArrivalPhotonViewID)
    {
        usersPresent[ArrivalPhotonID] = ArrivalID;
        Debug.Log("Chat: " + ArrivalID + " is here as player " + ArrivalPhotonID);
    }

    /// <summary>
    /// True when the user present under this actor number is a friend.
    /// </summary>
    public bool CheckFriendExistance(int photonID)
    {
        string id;
        return usersPresent.TryGetValue(photonID, out id) && friends.Any(f => f.Split(',').Last() == id);
    }

    public void OnPrivateChatFriend(string friendData)
    {
        privateChatFriend = friendData;
        Debug.Log("Chat: private chat with " + friendData);
    }

    public void AcknowladgeLeavingChat(string ArrivalID)
    {
        foreach (int photonID in usersPresent.Where(u => u.Value == ArrivalID).Select(u => u.Key).ToList())
        {
            usersPresent.Remove(photonID);
        }
        Debug.Log("Chat: " + ArrivalID + " left");
    }

    /// <summary>
    /// Leaves the chat and forgets its friends, the users present and the partner.
    /// </summary>
    public void Disconnect()
    {
        Debug.Log("Chat: " + UserName + " left the chat");
        UserName = null;
        friends.Clear();
        usersPresent.Clear();
        privateChatFriend = null;
    }

    #endregion
}
