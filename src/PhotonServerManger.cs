/*
 * Connects to Photon and, once in the lobby, creates three hidden rooms named 1, 2 and 3. Each
 * frame it hands one status text to each of three PhotonNetworkManger objects, and since all of
 * them read the same static PhotonNetwork state, every text shows the same connection state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PhotonServerManger : MonoBehaviour
{
    const string VERSION = "v0.0.1";
    PhotonNetworkManger  photonNetworkManger_room1, photonNetworkManger_room2, photonNetworkManger_room3;
    public Text text1,text2,text3;
    [SerializeField] string roomName = "Demo Room";
    [SerializeField] string playerPrefabName = "MainCharcter";
    [SerializeField] int numberOfPlayers = 5;



    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
        PhotonNetwork.ConnectUsingSettings(VERSION);
        // These managers are made with new rather than added as components, so only their methods
        // are used and none of their Unity messages run.
        photonNetworkManger_room1 = new PhotonNetworkManger();
        photonNetworkManger_room2 = new PhotonNetworkManger();
        photonNetworkManger_room3 = new PhotonNetworkManger();
 


    }

    void OnJoinedLobby()
    {
        RoomOptions options = new RoomOptions { isVisible = false, maxPlayers = (byte)numberOfPlayers };
        // The same options serve all three rooms, each capped at numberOfPlayers.
        PhotonNetwork.CreateRoom("1", options, TypedLobby.Default);
        PhotonNetwork.CreateRoom("2", options, TypedLobby.Default);
        PhotonNetwork.CreateRoom("3", options, TypedLobby.Default);


    }


    public void setRoomName(string _roomName)
    {
        roomName = _roomName;
    }

    public void Masters_Mangers_Join()
    {
    }


    // Update is called once per frame
    void Update()
    {
        Masters_Mangers_Join();
        photonNetworkManger_room1.UpdateSetatus(text1);
        photonNetworkManger_room2.UpdateSetatus(text2);
        photonNetworkManger_room3.UpdateSetatus(text3);
    }



}
