using UnityEngine;

public class ChannelAndFriendList : MonoBehaviour {

    #region Constructers

    #endregion

    #region inputs

    #endregion

    #region outputs

    #endregion

    #region parameters

    #endregion

    #region variables

    public Animator FriendsList;
    public Animator ChannelList;
    public bool FriendsHided;
    public bool ChannelsHided;
    #endregion

    #region Communication Functions

    /// <summary>
    /// Interface initializer, establish some parameters of the component
    /// </summary>
    private void Start()
    {
        // These assignments override any inspector value, so both lists count as hidden and the
        // first call to each changer plays its show clip.
        FriendsHided = true;
        ChannelsHided = true;
    }

    #endregion

    #region Other Functions

    #region methods

    #region Methods of FriendsList

    /// <summary>
    /// Delegated to the buttons that deploy the friend's bar 
    /// </summary>
    public void FriendsStatusChanger()
    {
        // The flag records which clip was last played, not the Animator's real state; playing
        // these clips from anywhere else puts the two out of step.
        if(FriendsHided)
        {
            IntiateFriendsPanel();
        }
        else
        {
            DisableFriendsPanel();
        }
        // The flag flips after the clip is played, so the next press plays the opposite clip.
        FriendsHided = !FriendsHided; 
    }

    /// <summary>
    /// Initiate the Friends panel
    /// </summary>
    private void IntiateFriendsPanel()
    {
        // The string must match a state name in this Animator's controller; the same holds for the
        // other clip names below.
        FriendsList.Play("ShowFriendList");
    }

    /// <summary>
    /// Disable the Friends panel
    /// </summary>
    private void DisableFriendsPanel()
    {
        FriendsList.Play("HideFriendList");
    }
    #endregion

    #region Methods of ChannelsBar

    /// <summary>
    /// Delegated to the button that deploy the channel's bar
    /// </summary>
    public void ChannelsStatusChanger()
    {
        if(ChannelsHided)
        {
            IntiateChannelsPanel();
        }
        else
        {
            DisableChannelsPanel();
        }
        ChannelsHided = !ChannelsHided;
    }

    /// <summary>
    /// Initiate the Channels panel
    /// </summary>
    private void IntiateChannelsPanel()
    {
        ChannelList.Play("ShowChannelsBar");
    }

    /// <summary>
    /// Disable the Channels panel
    /// </summary>
    private void DisableChannelsPanel()
    {
        ChannelList.Play("HideChannelsBar");
    }
    #endregion
    #endregion
    #endregion

}
