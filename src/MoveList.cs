/*
 * Slides a list panel in or out by setting two Animator bools, "In" and "Out", opposite to each
 * other. It swaps which of two buttons is active so that only the button for the next action
 * shows.
 */
using UnityEngine;

public class MoveList : MonoBehaviour {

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
    public GameObject button_In;
    public GameObject button_Out;
    #endregion

    #region Communication Functions

    /// <summary>
    /// Interfaces initializers
    /// </summary>
    private void Start()
    {
        animator = GetComponent<Animator>();
        button_Out.active = false;
        button_In.active = true;
        // Both bools start false, so the animator holds its initial state until PlayIn is first
        // called.
        animator.SetBool("In",false);
        animator.SetBool("Out",false);
    }

    #endregion

    #region Other Functions

    #region methods

    /// <summary>
    /// Delegated to the button who deploy the player_list
    /// </summary>
    public void PlayIn()
    {
        animator.SetBool("In",true);
        animator.SetBool("Out",false);
        button_Out.active = true;
        button_In.active = false;
    }

    /// <summary>
    /// Delegated to the button who hide the player_list
    /// </summary>
    public void PlayOut()
    {
        animator.SetBool("In",false);
        animator.SetBool("Out",true);
        button_Out.active = false;
        button_In.active = true;
    }
    #endregion
    #endregion
}
