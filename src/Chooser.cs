/*
 * Be_Clinet loads the scene named Main, for instance from a button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class Chooser : MonoBehaviour
{
    public void Be_Clinet()
    {
        Application.LoadLevel("Main");
    }
}
