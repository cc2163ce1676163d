/*
 * Holds a reference to a room setup object and does nothing else.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class StartSetup : MonoBehaviour
{
    public GameObject roomSetup;



}
