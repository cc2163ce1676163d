using UnityEngine;

/// <summary>
/// Starts the chat of the "_Manager" object under the logged-in user's email.
/// </summary>
public class NamePickGui : MonoBehaviour
{
    #region Communication Functions

    public void StartChat()
    {
        ChatGui chatGui = GetComponent<ChatGui>();
        chatGui.UserName = Session.getUser().Email;
        Debug.Log("Chat: started as " + chatGui.UserName);
    }

    #endregion
}
