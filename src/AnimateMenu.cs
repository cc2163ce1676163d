using UnityEngine;

public class AnimateMenu : MonoBehaviour
{

    #region Constructers

    #endregion

    #region inputs

    #endregion

    #region outputs

    #endregion

    #region parameters

    #endregion

    #region variables

    private bool _open;
    #endregion

    #region Communication Functions

    /// <summary>
    /// To test if the UI might be working from the beginning...
    /// </summary>
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }


    /// <summary>
    /// Animate the menu into the game...
    /// </summary>
    public void ToggleMenu()
    {
        // Only this call flips the flag, so the menu starts closed and the Animator "open" bool
        // always follows the last toggle.
        _open = !_open;
        // The object must carry an Animator.
        GetComponent<Animator>().SetBool("open", _open);
    }
    #endregion

    #region Other Functions

    #endregion
}
