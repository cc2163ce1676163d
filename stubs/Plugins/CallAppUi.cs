// Plain stand-in for the voice and video call library's UI and its devices: it records and prints
// the channel joined and whether video is on.
using UnityEngine;

public class CallAppUi : MonoBehaviour
{
    #region variables
    public string channel;
    public bool videoOn;
    #endregion

    #region methods
    /// <summary>
    /// Joins the call channel, with or without video.
    /// </summary>
    public void JoinButtonPressed(string channelName, bool video)
    {
        channel = channelName;
        videoOn = video;
        Debug.Log("Call joined: channel " + channelName + (video ? ", video on" : ", video off"));
    }
    #endregion
}
