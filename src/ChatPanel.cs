using UnityEngine;

/// <summary>
/// Unity adds an Animator if one is missing, and Start fetches it for StatusChanger.
/// </summary>
[RequireComponent(typeof(Animator))]
public class ChatPanel : MonoBehaviour {

    #region Constructers

    #endregion

    #region inputs

    #endregion

    #region outputs
    
    #endregion

    #region parameters

    #endregion

    #region variables

    private Animator animator;
    public GameObject OptionList;
    public bool Hided;
    #endregion

    #region Communication Functions

    private void Start()
    {
        animator = GetComponent<Animator>();
        // Overrides the inspector value, so the first StatusChanger call always shows the chat.
        Hided = true;
    }

    #endregion

    #region Other Functions

    #region methods

    /// <summary>
    /// Delegated to the button that deploy/hide the chat
    /// </summary>
    public void StatusChanger()
    {
        if(Hided)
        {
            IntiatePanel();
            
        }
        else
        {
            DisablePanel();
        }
        Hided = !Hided;
    }

    /// <summary>
    /// It deploy the chat
    /// </summary>
    private void IntiatePanel()
    {
        animator.Play("ShowChatPanel");
    }

    /// <summary>
    /// It hide the chat
    /// </summary>
    private void DisablePanel()
    {
        animator.Play("HideChatPanel");
    }
    #endregion


    /// <summary>
    /// Delegate to the button that deploy/hide the options for write in the chat
    /// </summary>
    public void IntiateOptionList()
    {
        // The options panel keeps no flag; show and hide are separate button calls, and OptionList
        // needs its own Animator.
        OptionList.GetComponent<Animator>().Play("ShowOptionsPanel");
    }

    /// <summary>
    /// Disable the options for write in the chat
    /// </summary>
    public void DisableOptionList()
    {
        OptionList.GetComponent<Animator>().Play("HideOptionsPanel");
    }
    #endregion
}
