/*
 * Keeps a room name and a room size, and on Start turns on the network manager's matchmaker if the
 * singleton does not have one yet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Hosting : MonoBehaviour
{
    string roomName;
    [SerializeField] uint roomSize = 10;
    NetworkManager networkManager;
    void Start()
    {
        networkManager = NetworkManager.singleton;
        if (networkManager.matchMaker == null)
        {
            networkManager.StartMatchMaker();
        }
    }
    public void Set_Room_Name(string _name)
    {
        roomName = _name;
    }

}
