/*
 * Connects to Photon and moves the player between the lobby, the exhibit hall and booth rooms,
 * each one a Photon room named by roomName: "-1" is the lobby, "0" the exhibit hall and any other
 * value a booth id whose scene, named by boothsTag, is loaded additively. ChangeRoom leaves the
 * current room and sets DisConnected; Update then calls roomChanging until OnJoinedLobby sets
 * joinedToLobby, and JoinRoom picks the scene, joins or creates the room and clears the flags.
 * OnJoinedRoom spawns the player at the spawn point for that kind of room.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PhotonNetworkManger : MonoBehaviour
{
    const string VERSION = "v0.0.3";
    string roomName;
    [SerializeField] GameObject JoinList;
    string boothsTag;
    /// <summary>
    /// ExhabitOrBooth is true only for booth rooms and is sent to the spawned player; readyToJoin
    /// records a join asked for before Photon was ready, to be tried again on joining the lobby.
    /// </summary>
    bool joinedToLobby, DisConnected, joinedToRoom, ExhabitOrBooth, readyToJoin;
    public ChatGui chatGui;
    public Text text;
    [HideInInspector] public string userName;
    public GameObject spawnPoint, spawnPoint2, spawnPoint3;
    Vector3 defaultSpawnPosition;
    Quaternion defaultSpawnRotation;
    public NamePickGui pickGui;
    [SerializeField] string playerPrefabName = "MainCharcter";
    [SerializeField] int numberOfPlayers = 10;
    public GameObject exhibitScene;
    public GameObject lobbyScene;
    public GameObject VideoAndVoice;
    // Use this for initialization
    void Start()
    {
        //keeps this game object alive when the scene restarts
        DontDestroyOnLoad(this);
        roomName = "-1";
        PhotonNetwork.ConnectUsingSettings(VERSION); // connecting to photon pun and setting the game version
        chatGui = GetComponent<ChatGui>();
        pickGui = GetComponent<NamePickGui>();
        // The hall's starting place is kept as values, so moving spawnPoint leaves it as it was.
        defaultSpawnPosition = spawnPoint.transform.position;
        defaultSpawnRotation = spawnPoint.transform.rotation;

        JoinList.SetActive(false);

        lobbyScene.SetActive(false);
        exhibitScene.SetActive(false);
  
    }


    void OnJoinedLobby()
    {
        PhotonNetwork.playerName = "Player {" + (PhotonNetwork.playerList.Length) + "}";
        joinedToLobby = true;
        JoinList.SetActive(true);
        if (readyToJoin)
        {
            JoinRoom();
        }

    }
    public void setRoomName(string _roomName)
    {
        roomName = _roomName;
    }
    public void setUserName(string _UserName)
    {
        userName = _UserName;
    }
    /// <summary>
    /// boothID defaults to -1, so a call without it goes to the lobby; a null retuernPosition puts
    /// the exhibit-hall spawn point back at its starting place.
    /// </summary>
    public  void ChangeRoom(string boothtype,Transform retuernPosition, int boothID = -1)
    {

        if (retuernPosition == null)
        {
            spawnPoint.transform.position = defaultSpawnPosition;
            spawnPoint.transform.rotation = defaultSpawnRotation;
        }
        else
        {
            spawnPoint.transform.position = retuernPosition.position;
            spawnPoint.transform.rotation = retuernPosition.rotation;
        }
        PhotonNetwork.LeaveRoom(true);
        // The booth's items are fetched at the same time and put into Session only when the
        // request ends, so until then Session still holds the items it had before.
        StartCoroutine(GetBothItems(boothID));
        setRoomName(boothID.ToString());

        boothsTag = boothtype;
        // Setting DisConnected makes Update call roomChanging every frame until JoinRoom succeeds
        // and clears it.
        DisConnected = true;
    }

    IEnumerator GetBothItems(int boothID)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.ItemInBooth(boothID));

        Session.setBoothItems(procedures.boothItemData());
    }

    void roomChanging()
    {
        if (joinedToLobby)
        {
            JoinRoom();
        }
    }

    public void JoinRoom()
    {
        // Without a ready Photon connection or a network, nothing is joined and readyToJoin asks
        // OnJoinedLobby to try again.
        if (PhotonNetwork.connectedAndReady && Application.internetReachability != NetworkReachability.NotReachable)
        {
            int photonIndex = select.getspot();
            RoomOptions options = new RoomOptions { isVisible = false, maxPlayers = (byte)numberOfPlayers};
            if (roomName == "-1")
            {
                ExhabitOrBooth = false;
                exhibitScene.SetActive(false);
                lobbyScene.SetActive(true);

            }
            else if (roomName == "0")
            {
                ExhabitOrBooth = false;

                // The count of loaded scenes shows whether a booth scene is open on top of the
                // main one; only then is the scene named by boothsTag unloaded.
                Scene[] loadedScenes = new Scene[SceneManager.sceneCount];
                for (int i = 0; i < SceneManager.sceneCount; i++)
                {
                    loadedScenes[i] = SceneManager.GetSceneAt(i);
                }
                if (loadedScenes.Length > 1)
                {
                    SceneManager.UnloadScene(boothsTag);
                }
                lobbyScene.SetActive(false);
                exhibitScene.SetActive(true);
            }
            else
            {
                ExhabitOrBooth = true;
                exhibitScene.SetActive(false);
                Application.LoadLevelAdditive(boothsTag);
                
            }
            // Rooms are made hidden and hold up to numberOfPlayers; because of the byte cast,
            // values above 255 wrap around.
            PhotonNetwork.JoinOrCreateRoom(roomName, options, TypedLobby.Default);
            joinedToRoom = true;
            joinedToLobby = false;
            DisConnected = false;
        }
        else
        {
            readyToJoin = true;
        }


    }

    public void JoinRoom(string _roomName, int _modelIndex)
    {
        PhotonNetwork.JoinRoom(_roomName); // join if room exists
    }

    void OnJoinedRoom()
    {
        // Index 0 holds the chosen spot and index 1 the booth flag, passed as instantiation data
        // to the spawned player.
        object[] playerStats = new object[]{
                 select.getspot(),// 0
                 ExhabitOrBooth,// 1
               };

        // Each kind of room spawns at its own point: spawnPoint3 in the lobby, spawnPoint in the
        // exhibit hall and spawnPoint2 in a booth; if that point is missing, no player is spawned.
        if (roomName == "-1")
        {
            if (spawnPoint3 != null)
            {
                GameObject player = PhotonNetwork.Instantiate(playerPrefabName, spawnPoint3.transform.position, spawnPoint3.transform.rotation, 0, playerStats);
            }
        
        }
        else if (roomName == "0")
        {
            if (spawnPoint != null)
            {
                GameObject player = PhotonNetwork.Instantiate(playerPrefabName, spawnPoint.transform.position, spawnPoint.transform.rotation, 0, playerStats);
            }
         
        }
        else
        {
            if (spawnPoint2 != null)
            {
                GameObject player = PhotonNetwork.Instantiate(playerPrefabName, spawnPoint2.transform.position, spawnPoint2.transform.rotation, 0, playerStats);
            }
           
        }

    }



    void Update()
    {
        UpdateSetatus(text);
        if (DisConnected)
        {
            roomChanging();
        }

    }

    public void UpdateSetatus(Text _text)
    {
        // Losing the network or falling back to PeerCreated hides the join list and reconnects;
        // otherwise the detailed state is shown until it reads Joined.
        if (PhotonNetwork.connectionStateDetailed.ToString() == "PeerCreated" || Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Managers made with new, as PhotonServerManger's, have no JoinList.
            if (JoinList != null)
            {
                JoinList.SetActive(false);
            }
            PhotonNetwork.ConnectUsingSettings(VERSION);
            Debug.Log("No internet Connection");
        }
        else if (PhotonNetwork.connectionStateDetailed.ToString() != "Joined" && Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_text != null)
            {
                _text.text = PhotonNetwork.connectionStateDetailed.ToString();
            }
          
        }
    }



}
