/*
 * Sets up each networked player avatar in a Photon room and carries requests between players. On
 * the owning client it picks the model from instantiation data, takes over the main camera, loads
 * saved friends and announces its arrival. On other clients it disables the listed components and
 * learns the model and player ID from the serialized stream. Friend, private chat, voice and video
 * requests share one path: a click stores the target, a Send method calls an RPC on the target's
 * view, the receiver stores the sender in targetTempData, and its Accept_Decline method answers
 * through SendRequestResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Photon;

public class PlayerSetup : Photon.MonoBehaviour, IPunObservable
{
    /// <summary>
    /// Behaviours that only the owner should run; copies owned by other clients disable all of them
    /// in Start. Order matters: element 1 must carry the PlayerController, and element 2 must carry
    /// the CameraScript and be the player's camera object, because Start, RoomSetup and
    /// BackToCharacter index them directly.
    /// </summary>
    [SerializeField]
    Behaviour[] componentsToDisable;
    public GameObject roomSetupButton;
    public GameObject backToCharcterButton;
    public GameObject contactsButton;
    public GameObject addFriendButton;
    [SerializeField]
    Camera cameraScene;
    [SerializeField]
    GameObject spawnInExhabit;
    [SerializeField]
    GameObject spawnInBoth;
    [SerializeField]
    GameObject setupRoom;
    [SerializeField]
    GameObject chatPanel;
    [SerializeField]
    // List of avatars to spawn with based on the requested model
    Avatar[] avatarList;
    [SerializeField]
    // List of models to instantiate for the requested player
    GameObject[] ModelList;
    [SerializeField]
    // Variable to the manager of photon network
    PhotonNetworkManger _Manger;
    bool acknowladged;
    Animator animator;
    /// <summary>
    /// Index into ModelList, read from instantiation data on the owner and sent to other clients
    /// through OnPhotonSerializeView.
    /// </summary>
    int modelNumber;
    /// <summary>
    /// Photon player ID of the owning client. It is set in Awake on the owner and overwritten from
    /// the stream on other clients. It is the RPC recipient whenever others target this avatar.
    /// </summary>
    int PlayerID;
    /// <summary>
    /// True only on the owner's instance; AddFriendGUI waits on it before handing friendTemp to the
    /// chat list.
    /// </summary>
    private bool can_friend;
    /// <summary>
    /// Holds both halves of a request. As sender, target holds the clicked avatar. As receiver, the
    /// ID fields hold the requester's view ID, player ID and "name,email" string until the answer
    /// is sent, after which they are reset to zero and empty.
    /// </summary>
    private TargetData targetTempData;

    [SerializeField]
    private GameObject ConnectivityPanel;

    [Header("Friends")]
    [SerializeField]
    private GameObject friendRequestPanel;
    [SerializeField]
    private GameObject friendResponsePanel;

    [Header("Chatting")]
    [SerializeField]
    private GameObject privateChatRequestPanel;
    [SerializeField]
    private GameObject privateChatResponsePanel;

    [Header("Voice Call")]
    [SerializeField]
    private GameObject VoiceCallRequestPanel;
    [SerializeField]
    private GameObject VoiceCallResponsePanel;
    [SerializeField]
    private GameObject VideoAndVoice;

    [Header("Video Call")]
    [SerializeField]
    private GameObject VideoCallRequestPanel;
    [SerializeField]
    private GameObject VideoCallResponsePanel;

    [Header("Targets")]
    [SerializeField]
    private GameObject TargetSettingsPanel;
    private RaycastHit hit;
    private Ray ray;
    /// <summary>
    /// Whether the target settings panel is currently shown, so a click elsewhere only plays the
    /// hide animation when the panel is out.
    /// </summary>
    bool pannelOut;
    /// <summary>
    /// Set from outside through Set_inTargetList; while it is true, clicking a non-player object
    /// keeps the current target and the panel.
    /// </summary>
    bool inTargetList;
    GameObject booth;
    /// <summary>
    /// First child of the last booth trigger entered. It is also passed to ChangeRoom for the lobby
    /// and the exhibit, and Back_To_Exhabit clears it.
    /// </summary>
    Transform returnPosition;
    /// <summary>
    /// Upper bound for booth numbers accepted by EnterBoth; only numbers 1 to this value change
    /// room.
    /// </summary>
    public int numberOfBooths = 18;
    //Ping System
    double m_LastPhotonACKTime;
    /// <summary>
    /// Network time at which a new acknowledgement send time was last seen. It stays zero until the
    /// first one, which keeps CheckConnection from timing out before any acknowledgement.
    /// </summary>
    double m_LastPhotonACKTimeReceived;
    // Temp friend name
    string friendTemp = string.Empty;


    /// <summary>
    /// On Awake Setup the player local prefrence
    /// </summary>
    void Awake()
    {
        animator = GetComponent<Animator>();
        GameObject local_manager = GameObject.FindGameObjectWithTag("Manager");
        // Every instance, owned or not, needs the manager, because RPC handlers running on other
        // clients' copies also reach the chat GUI through it.
        _Manger = local_manager.GetComponent<PhotonNetworkManger>();
        // Only the owning client wires up the scene objects, the chat and the chosen model; other
        // clients get the model later from the stream.
        if (photonView.isMine)
        {
            friendTemp = string.Empty;

            chatPanel = GameObject.Find("Chat Panel");
            spawnInBoth = GameObject.Find("SpawnPoint 3");
            spawnInExhabit = GameObject.Find("SpawnPoint 1");
            VideoAndVoice = _Manger.VideoAndVoice;
            VideoAndVoice.SetActive(false);
            // Stored so it can be serialized to other clients, who use it to address RPCs to this
            // player.
            PlayerID = PhotonNetwork.player.ID;
            _Manger.pickGui.StartChat();
            ModelAndAvatarChossing();
            can_friend = true;
        }
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
    /// 
    /// Check if this is my photon view
    /// if not setup "not me"
    /// if so setup "me"
    /// </summary>
    private void Start()
    {
        // Copies owned by other clients are tagged Player and lose their local-control components.
        // The tag makes them clickable in TargetPlayer and findable by GetSavedFriends.
        if (!photonView.isMine)
        {
            gameObject.tag = "Player";
            for (int i = 0; i < componentsToDisable.Length; i++)
            {
                componentsToDisable[i].enabled = false;
            }
            can_friend = false;
        }
        else
        {
            // The scene camera is kept in cameraScene so OnDestroy can turn it back on when this
            // avatar goes away.
            cameraScene = Camera.main;
            if (cameraScene != null)
            {
                cameraScene.gameObject.SetActive(false);
            }

            // Tagging the avatar's own camera object makes Camera.main return it, which
            // TargetPlayer relies on for raycasts.
            componentsToDisable[2].tag = "MainCamera";
            // The session flag keeps the friend list from being loaded again when another owned
            // avatar starts.
            if (!Session.getfriendsHere())
            {
                StartCoroutine(GetSavedFriends());
            }

        }
    }

    /// <summary>
    /// Loads saved friends from the web service and adds them as "First Last,email" entries, then
    /// marks them loaded in the session. It then sends each avatar tagged Player an
    /// AcknowladgeArrivale RPC addressed to that avatar's owner, carrying this user's chat name,
    /// player ID and view ID.
    /// </summary>
    IEnumerator GetSavedFriends()
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.Friendlist());
        jsonUser[] Friends;
        Friends = procedures.FriendListData();
        if (Friends != null)
        {
            foreach (jsonUser friend in Friends)
            {
                string temp = (friend.FirstName + " " + friend.LastName);
                string friendData = string.Format("{0},{1}", temp, friend.Email);
                _Manger.chatGui.AddFriend(friendData);
            }
        }
        Session.setfriendsHere(true);
        GameObject[] others = GameObject.FindGameObjectsWithTag("Player");
        if (others != null)
        {
            foreach (GameObject target in others)
            {
                target.GetComponent<PhotonView>().RPC("AcknowladgeArrivale", PhotonPlayer.Find(target.GetComponent<PlayerSetup>().getPlayerPhoton()), _Manger.chatGui.UserName, getPlayerPhoton(), getPlayer());
            }
        }
    }

    /// <summary>
    /// Runs on an existing player when a newcomer arrives. It registers the newcomer in the chat
    /// and replies on the newcomer's view, so that side also learns about this player. Nothing is
    /// sent back if the view ID does not resolve here.
    /// </summary>
    [PunRPC]
    public void AcknowladgeArrivale(string ArrivalID, int ArrivalPhotonID, int ArrivalPhotonViewID)
    {
        _Manger.chatGui.AcknowladgeArrivaleChat(ArrivalID, ArrivalPhotonID, ArrivalPhotonViewID);
        PhotonView arrivalView = PhotonView.Find(ArrivalPhotonViewID);
        if (arrivalView != null)
        {
            arrivalView.RPC("Responnse_Arrivale_Acknowladge", PhotonPlayer.Find(ArrivalPhotonID), _Manger.chatGui.UserName, getPlayerPhoton(), getPlayer());
        }
    }
    /// <summary>
    /// Reply half of the arrival handshake: it only registers the answering player and sends
    /// nothing further, so the exchange ends here.
    /// </summary>
    [PunRPC]
    public void Responnse_Arrivale_Acknowladge(string ArrivalID, int ArrivalPhotonID, int ArrivalPhotonViewID)
    {
        _Manger.chatGui.AcknowladgeArrivaleChat(ArrivalID, ArrivalPhotonID, ArrivalPhotonViewID);
    }

    /// <summary>
    /// Models chossing is getting the number of the model from the photon data.
    /// </summary>
    private void ModelAndAvatarChossing()
    {

        // instantiationData must hold the model index at position 0 and the in-booth flag at
        // position 1. The owner takes the avatar from the model's own Animator, while other
        // clients use avatarList.
        modelNumber = (int)photonView.instantiationData[0];
        ModelList[modelNumber].SetActive(true);
        animator.avatar = ModelList[modelNumber].GetComponent<Animator>().avatar;

        bool inBooth = (bool)photonView.instantiationData[1];

        // Booth controls appear only for the owner inside a booth, and the room setup button also
        // needs a non-empty product on the session user. Booth items are spawned only when this
        // owner is also the master client.
        if (inBooth && photonView.isMine)
        {
            if (Session.getUser().Product != string.Empty)
            {
                roomSetupButton.SetActive(true);
            }
            backToCharcterButton.SetActive(true);
            contactsButton.SetActive(true);
            if (PhotonNetwork.player.IsMasterClient)
            {
                Instantiate_Both_Items();
            }

        }
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// 
    /// Update all player punRpc each frame.
    /// </summary>
    private void Update()
    {
        // Per-frame order: the connection watchdog runs first and can disconnect and leave the
        // room, then click targeting, then any pending friend entry.
        CheckConnection();

        TargetPlayer();

        AddFriendGUI();
    }

    /// <summary>
    /// Do not use this one, it is created from photon.
    /// Photon put whatever to send and whatever to recieve
    /// the info is sent every so often
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="info"></param>
    void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Writes and reads must stay in the same order, model number then player ID. A received
        // model index outside ModelList is ignored, and the avatar is only set when avatarList
        // also has that index.
        if (stream.isWriting)
        {
            stream.SendNext(modelNumber);
            stream.SendNext(PlayerID);            
        }
        else
        {
            int model_num = (int)stream.ReceiveNext();
            PlayerID = (int)stream.ReceiveNext();
            if (model_num >= 0 && model_num < ModelList.Length)
            {
                ModelList[model_num].SetActive(true);
                if (animator != null && model_num < avatarList.Length)
                {
                    animator.avatar = avatarList[model_num];
                }
            }
        }

    }

    #region Friends


    /// <summary>
    /// Sends a friend request to the clicked avatar's owner. The RPC runs on that avatar's view and
    /// is addressed to the player ID it carries. It passes this view ID, this player ID and "First
    /// Last,email" so the receiver can answer.
    /// </summary>
    public void Send_Friend_Request()
    {
        if (targetTempData.target != null)
        {
            string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
            string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);
            int pID = getPlayerPhoton();
            targetTempData.target.GetComponent<PlayerSetup>().photonView.RPC("Friend_Request", PhotonPlayer.Find(targetTempData.target.GetComponent<PlayerSetup>().getPlayerPhoton()), getPlayer(), pID, requestID);
            Debug.Log("Friend Request has been sent");
            HideTargetSettingsPanel();
        }
    }

    /// <summary>
    /// Receiver side: remembers the requester for Accept_Decline_Friend and shows the requester's
    /// name, taken as the text before the first comma.
    /// </summary>
    [PunRPC]
    public void Friend_Request(int view_ID, int senderID, string RequestID, PhotonMessageInfo info)
    {
        targetTempData.targetViewID = view_ID;
        targetTempData.targetPhotonID = senderID;
        targetTempData.targetID = RequestID;

        friendRequestPanel.SetActive(true);
        string[] targetIDTemp = RequestID.Split(',');
        friendRequestPanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " had send you a Friend Request";

    }

    /// <summary>
    /// Sender side of the answer. A non-empty response is the accepter's "name,email" and triggers
    /// the web service add; an empty string means decline. The clicked target is cleared either
    /// way.
    /// </summary>
    [PunRPC]
    public void Friend_Request_response(string TargetResponse)
    {
        friendResponsePanel.SetActive(true);
        if (TargetResponse != string.Empty)
        {
            StartCoroutine(AddFriendWithService(TargetResponse));
            string[] targetIDTemp = TargetResponse.Split(',');
            friendResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " Accepted your Friend Request";
        }
        else
        {
            friendResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "User had Decline your Friend Request";
        }

        targetTempData.target = null;
    }

    /// <summary>
    /// Answers the stored requester with this user's "name,email", or with an empty string to
    /// decline, then clears the stored requester. On accept, the requester's ID is queued in
    /// friendTemp and flushed to the chat list at once. Only the requester side calls the web
    /// service.
    /// </summary>
    public void Accept_Decline_Friend(bool accepted)
    {
        if (accepted)
        {
            string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
            string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);

            SendRequestResponse("Friend_Request_response", requestID);
            friendTemp = targetTempData.targetID;
            AddFriendGUI();

        }
        else
        {
            SendRequestResponse("Friend_Request_response", string.Empty);
        }
        targetTempData.targetViewID = 0;
        targetTempData.targetPhotonID = 0;
        targetTempData.targetID = string.Empty;
        friendRequestPanel.SetActive(false);
    }

    /// <summary>
    /// Called each frame and directly after accepting. It adds the queued "name,email" to the chat
    /// friend list once and then empties the queue. Copies owned by other clients never flush,
    /// because can_friend is false there.
    /// </summary>
    public void AddFriendGUI()
    {
        if (!String.IsNullOrEmpty(friendTemp) && can_friend)
        {
            _Manger.chatGui.AddFriend(friendTemp);
            friendTemp = string.Empty;
        }
    }

    /// <summary>
    /// Needs at least "name,email". The email goes to the web service, and the entry is queued for
    /// AddFriendGUI only after that call finishes.
    /// </summary>
    IEnumerator AddFriendWithService(string TargetResponse)
    {
        string[] friendData = TargetResponse.Split(',');
        if (friendData.Length < 2)
        {
            yield break;
        }
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.AddFriend(friendData[1]));
        friendTemp = TargetResponse;
    }
    #endregion Friends

    #region Text_Chatting
    /// <summary>
    /// Same handshake as the friend request, but an accepted answer opens a private chat on the
    /// requester side instead of adding a friend.
    /// </summary>
    public void Send_Private_Chat_Request()
    {
        if (targetTempData.target != null)
        {
            string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
            string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);
            int pID = getPlayerPhoton();
            targetTempData.target.GetComponent<PlayerSetup>().photonView.RPC("Private_Chat_Request", PhotonPlayer.Find(targetTempData.target.GetComponent<PlayerSetup>().getPlayerPhoton()), getPlayer(), pID, requestID);
            HideTargetSettingsPanel();
        }
    }

    [PunRPC]
    public void Private_Chat_Request(int view_ID, int senderID, string RequestID, PhotonMessageInfo info)
    {
        targetTempData.targetViewID = view_ID;
        targetTempData.targetPhotonID = senderID;
        targetTempData.targetID = RequestID;

        privateChatRequestPanel.SetActive(true);
        string[] targetIDTemp = RequestID.Split(',');
        privateChatRequestPanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " wants to Whisper you.";
    }

    [PunRPC]
    public void Private_Chat_Request_response(string TargetResponse)
    {
        privateChatResponsePanel.SetActive(true);
        if (TargetResponse != string.Empty)
        {
            // Only the requester opens the private chat, using the accepter's "name,email"; the
            // accepting side does nothing beyond answering.
            _Manger.chatGui.OnPrivateChatFriend(TargetResponse);
            string[] targetIDTemp = TargetResponse.Split(',');
            privateChatResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " Accepted your Private Chat Switch channels to be in Contact Request";
        }
        else
        {
            privateChatResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "User had Decline your Private Chat Request";
        }

        targetTempData.target = null;
    }

    public void Accept_Decline_Private_Chat(bool accepted)
    {
        if (accepted)
        {
            string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
            string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);

            SendRequestResponse("Private_Chat_Request_response", requestID);

        }
        else
        {
            SendRequestResponse("Private_Chat_Request_response", string.Empty);
        }
        targetTempData.targetViewID = 0;
        targetTempData.targetPhotonID = 0;
        targetTempData.targetID = string.Empty;
        privateChatRequestPanel.SetActive(false);
    }
    #endregion Text_Chatting

    #region Voice_Calling
    /// <summary>
    /// The request is sent only while the ping is below 200; otherwise the connectivity panel is
    /// shown instead. The target panel is hidden in both cases.
    /// </summary>
    public void Send_Voice_Call_Request()
    {
        if (targetTempData.target != null)
        {
            if (PhotonNetwork.GetPing() < 200)
            {
                string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
                string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);
                int pID = getPlayerPhoton();
                targetTempData.target.GetComponent<PlayerSetup>().photonView.RPC("Voice_Call_Request", PhotonPlayer.Find(targetTempData.target.GetComponent<PlayerSetup>().getPlayerPhoton()), getPlayer(), pID, requestID);
            }
            else
            {
                ConnectivityPanel.SetActive(true);
            }
            HideTargetSettingsPanel();
        }
    }

    [PunRPC]
    public void Voice_Call_Request(int view_ID, int senderID, string RequestID, PhotonMessageInfo info)
    {
        targetTempData.targetViewID = view_ID;
        targetTempData.targetPhotonID = senderID;
        targetTempData.targetID = RequestID;

        VoiceCallRequestPanel.SetActive(true);
        string[] targetIDTemp = RequestID.Split(',');
        VoiceCallRequestPanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " wants to Start Voice Call with you.";
    }

    /// <summary>
    /// Accepting with a ping of 200 or more still answers, but with an empty string, so the
    /// requester sees a decline. With a good ping, both sides reach StartVideoAndAudio with each
    /// other's "name,email".
    /// </summary>
    public void Accept_Decline_Voice_Call(bool accepted)
    {
        if (accepted)
        {
            if (PhotonNetwork.GetPing() < 200)
            {
                string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
                string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);

                SendRequestResponse("Voice_Call_Request_response", requestID);
                StartVideoAndAudio(false, targetTempData.targetID);
            }
            else
            {
                ConnectivityPanel.SetActive(true);
                SendRequestResponse("Voice_Call_Request_response", string.Empty);
            }


        }
        else
        {
            SendRequestResponse("Voice_Call_Request_response", string.Empty);
        }
        targetTempData.targetViewID = 0;
        targetTempData.targetPhotonID = 0;
        targetTempData.targetID = string.Empty;
        VoiceCallRequestPanel.SetActive(false);
    }
    [PunRPC]
    public void Voice_Call_Request_response(string TargetResponse)
    {
        // Unlike the friend and chat responses, this one shows the panel after setting its text.
        // An accepted answer starts audio only.
        if (TargetResponse != string.Empty)
        {
            StartVideoAndAudio(false, TargetResponse);
            string[] targetIDTemp = TargetResponse.Split(',');
            VoiceCallResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " Accepted your Request to establish a Voice Call";
        }
        else
        {
            VoiceCallResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "User had Decline your Voice Call Request";
        }
        VoiceCallResponsePanel.SetActive(true);
        targetTempData.target = null;
    }
    /// <summary>
    /// Joins a call channel named after both emails and turns the video part of the call UI on or
    /// off. A TargetID that is null or has no comma is ignored.
    /// </summary>
    public void StartVideoAndAudio(bool video, string TargetID)
    {
        if (TargetID == null || TargetID.Split(',').Length < 2)
        {
            return;
        }
        VideoAndVoice.SetActive(true);
        if (!video)
        {
            VideoAndVoice.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            VideoAndVoice.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        // Hides the object named Friends while the call UI is shown.
        GameObject.Find("Friends").SetActive(false);
        
        string[] targetIDTemp = TargetID.Split(',');

        // Both peers must compute the same channel name, so the emails are put in comparison
        // order, larger first. For a@x and b@x: on a's side Compare gives -1, yielding "b@x:a@x";
        // on b's side it gives 1, yielding the same string. Equal emails keep this initial value.
        string joinChannelData = Session.getUser().Email + ":" + targetIDTemp[1];
        if (string.Compare(Session.getUser().Email, targetIDTemp[1]) == 1)
        {
            joinChannelData = Session.getUser().Email + ":" + targetIDTemp[1];
        }
        else if (string.Compare(Session.getUser().Email, targetIDTemp[1]) == -1)
        {
            joinChannelData = targetIDTemp[1] + ":" + Session.getUser().Email;
        }

        VideoAndVoice.transform.GetChild(0).gameObject.GetComponent<CallAppUi>().JoinButtonPressed(joinChannelData, video);
    }
    #endregion Voice_Calling

    #region Video_Calling 
    /// <summary>
    /// Video version of the voice request, with the same ping check.
    /// </summary>
    public void Send_Video_Call_Request()
    {
        if (targetTempData.target != null)
        {
            if (PhotonNetwork.GetPing() < 200)
            {
                string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
                string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);
                int pID = getPlayerPhoton();
                targetTempData.target.GetComponent<PlayerSetup>().photonView.RPC("Video_Call_Request", PhotonPlayer.Find(targetTempData.target.GetComponent<PlayerSetup>().getPlayerPhoton()), getPlayer(), pID, requestID);
            }
            else
            {
                ConnectivityPanel.SetActive(true);
            }
            HideTargetSettingsPanel();
        }
    }

    [PunRPC]
    public void Video_Call_Request(int view_ID, int senderID, string RequestID, PhotonMessageInfo info)
    {
        targetTempData.targetViewID = view_ID;
        targetTempData.targetPhotonID = senderID;
        targetTempData.targetID = RequestID;

        VideoCallRequestPanel.SetActive(true);
        string[] targetIDTemp = RequestID.Split(',');
        VideoCallRequestPanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " wants to Start Video Call with you.";
    }

    /// <summary>
    /// Same rules as Accept_Decline_Voice_Call, except that the call starts with video on.
    /// </summary>
    public void Accept_Decline_Video_Call(bool accepted)
    {

        if (accepted)
        {
            if (PhotonNetwork.GetPing() < 200)
            {

                string userTag = Session.getUser().FirstName + " " + Session.getUser().LastName;
                string requestID = string.Format("{0},{1}", userTag, Session.getUser().Email);

                SendRequestResponse("Video_Call_Request_response", requestID);
                StartVideoAndAudio(true, targetTempData.targetID);
            }
            else
            {
                ConnectivityPanel.SetActive(true);
                SendRequestResponse("Video_Call_Request_response", string.Empty);
            }


        }
        else
        {
            SendRequestResponse("Video_Call_Request_response", string.Empty);
        }
        targetTempData.targetViewID = 0;
        targetTempData.targetPhotonID = 0;
        targetTempData.targetID = string.Empty;
        VideoCallRequestPanel.SetActive(false);
    }

    [PunRPC]
    public void Video_Call_Request_response(string TargetResponse)
    {
        if (TargetResponse != string.Empty)
        {
            // An accepted answer starts the call with video on for the requester.
            StartVideoAndAudio(true, TargetResponse);
            string[] targetIDTemp = TargetResponse.Split(',');
            VideoCallResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "Mr./Mrs. " + targetIDTemp[0] + " Accepted your Request to establish a Video Call";
        }
        else
        {
            VideoCallResponsePanel.transform.GetChild(0).GetComponent<Text>().text = "User had Decline your Video Call Request";
        }
        VideoCallResponsePanel.SetActive(true);
        targetTempData.target = null;
    }
    #endregion Video_Calling


    /// <summary>
    /// View ID of this avatar, sent in requests so the receiver can find the view to answer on.
    /// </summary>
    public int getPlayer()
    {
        return photonView.viewID;
    }

    /// <summary>
    /// Answers through the stored requester's view, addressed to the stored player ID. If no view
    /// with that ID exists here, nothing is sent.
    /// </summary>
    private void SendRequestResponse(string method, string response)
    {
        PhotonView view = PhotonView.Find(targetTempData.targetViewID);
        if (view != null)
        {
            view.RPC(method, PhotonPlayer.Find(targetTempData.targetPhotonID), response);
        }
    }


    /// <summary>
    /// Returns the Photon player ID, not the view ID; RPC senders pass it to PhotonPlayer.Find to
    /// pick the recipient.
    /// </summary>
    public int getPlayerPhoton()
    {
        return PlayerID;
    }
    /// <summary>
    /// Plays the panel's slide-in state; HideTargetSettingsPanel plays the other state and clears
    /// pannelOut.
    /// </summary>
    void ShowTargetSettingsPanel()
    {
        TargetSettingsPanel.GetComponent<Animator>().Play("Target settings Reversied");
    }
    void HideTargetSettingsPanel()
    {
        TargetSettingsPanel.GetComponent<Animator>().Play("Target settings");
        pannelOut = false;
    }
    public void Set_inTargetList(bool target)
    {
        inTargetList = target;
    }
    /// <summary>
    /// Only clicks that hit a collider do anything. On the owner's instance, hitting another
    /// player's avatar selects it as target and shows the panel, hiding Add Friend if that player's
    /// ID is already a friend. Hitting anything else clears the target unless inTargetList is set.
    /// </summary>
    void TargetPlayer()
    {
        // Check if left mouse button is pressed
        if (Input.GetMouseButtonDown(0))
        {
            // Get the ray from the scene
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.transform.tag == "Player")
                {
                    if (hit.collider.gameObject != this.gameObject && photonView.isMine)
                    {
                        targetTempData.target = hit.collider.gameObject;
                        if (targetTempData.target.GetComponent<PlayerSetup>()._Manger.chatGui.CheckFriendExistance(targetTempData.target.GetComponent<PlayerSetup>().PlayerID))
                        {
                            addFriendButton.SetActive(false);
                        }
                        else
                        {
                            addFriendButton.SetActive(true);
                        }
                        ShowTargetSettingsPanel();
                        pannelOut = true;
                    }
                }
                else if (!inTargetList)
                {
                    targetTempData.target = null;
                    if (pannelOut)
                    {
                        HideTargetSettingsPanel();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stored as a struct field, so the methods above change it in place through targetTempData.
    /// </summary>
    private struct TargetData
    {
        public GameObject target;
        public string targetID;
        public int targetPhotonID;
        public int targetViewID;
    }

    #region Booths
    /// <summary>
    /// On trigger the player find if it needs to move to lobby, exhabit or booth
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Only the own avatar moves this client between rooms, not another player's copy.
        if (!photonView.isMine)
        {
            return;
        }
        // if in lobby
        if (other.gameObject.tag == "Lobby")
        {
            // Lobby passes -1 and Exhibit passes 0 as the room number, together with whatever
            // returnPosition was last stored.
            _Manger.ChangeRoom("Lobby", returnPosition, -1);
        }
        // if in exhibt
        else if (other.gameObject.tag == "Exhibit")
        {
            _Manger.ChangeRoom("Exhibit", returnPosition, 0);
        }
        // if is is in booth
        else if (other.gameObject.transform.parent.parent.gameObject.tag == "Booth")
        {
            // The booth trigger sits two levels below the Booth object, and its first child marks
            // where to return.
            booth = other.gameObject.transform.parent.parent.gameObject;
            returnPosition = other.gameObject.transform.GetChild(0);
            EnterBoth();
        }
    }
    /// <summary>
    /// Reads the booth object's name as a decimal number, multiplying by ten and adding each
    /// character's digit value; the name "12" gives 1, then 12. The room changes only when the
    /// number is between 1 and numberOfBooths, and the booth name is used as the room name.
    /// </summary>
    public void EnterBoth()
    {
        int boothNumber = 0;
        // convert the booth number to number
        for (int i = 0; i < booth.name.Length; i++)
        {
            boothNumber *= 10;
            boothNumber += booth.name[i] - 48;
        }
        for (int i = 0; i < numberOfBooths; i++)
        {
            if (boothNumber == i + 1)
            {
                _Manger.ChangeRoom(booth.name, returnPosition, boothNumber);
            }
        }
    }
    /// <summary>
    /// Move player position to be in exhabit room.
    /// </summary>
    public void Back_To_Exhabit()
    {
        // Clearing returnPosition first means the exhibit is entered with no return point; the
        // room name comes from the second loaded scene.
        returnPosition = null;
        _Manger.ChangeRoom(SceneManager.GetSceneAt(1).name, returnPosition, 0); 
    }
    #endregion Booths

    /// <summary>
    /// Recreates each saved booth item by prefab name as a room scene object at its stored position
    /// and Euler rotation. The scale is set afterwards on the instance returned here.
    /// </summary>
    public void Instantiate_Both_Items()
    {
        BoothItem[] items = Session.getItems();
        if (items != null)
        {
            foreach (BoothItem item in items)
            {
                Vector3 pos = new Vector3(item.location_x, item.location_y, item.location_z);
                Quaternion rot = Quaternion.Euler(item.rotation_x, item.rotation_y, item.rotation_z);
                Vector3 scale = new Vector3(item.scale_x, item.scale_y, item.scale_z);
                PhotonNetwork.InstantiateSceneObject(item.item.ItemName, pos, rot, 0, null).transform.localScale = scale;
            }
        }
    }
    /// <summary>
    /// Set the player perspective view and enable the movement of the camera.
    /// </summary>
    public void RoomSetup()
    {
        // Switches to the perspective view used for room setup, enables camera movement and hides
        // the chat panel. It falls back to the object named Chat Panel New when Awake found no
        // Chat Panel.
        if (photonView.isMine)
        {
            componentsToDisable[1].GetComponent<PlayerController>().Change_Prespective_View(true);
            componentsToDisable[2].GetComponent<CameraScript>().enabled = true;
            if (chatPanel == null)
            {
                chatPanel = GameObject.Find("Chat Panel New");
            }
            chatPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Set the player perspective view to "being character" and deactivate the movement of the camera.
    /// </summary>
    public void BackToCharacter()
    {
        if (photonView.isMine)
        {
            componentsToDisable[1].GetComponent<PlayerController>().Change_Prespective_View(false);
            componentsToDisable[2].GetComponent<CameraScript>().enabled = false;
        }
    }

    /// <summary>
    /// Removes the leaving user from the chat; Disconnect sends it to all clients through the
    /// server with buffering.
    /// </summary>
    [PunRPC]
    public void AcknowladgeLeaving(string ArrivalID)
    {
        _Manger.chatGui.AcknowladgeLeavingChat(ArrivalID);
    }

    /// <summary>
    /// Restores the scene camera hidden in Start and makes the cursor visible again; Disconnect
    /// also calls it directly before leaving.
    /// </summary>
    private void OnDestroy()
    {
        if (cameraScene != null)
        {
            cameraScene.gameObject.SetActive(true);
        }
        if (!Cursor.visible)
        {
            Cursor.visible = !Cursor.visible;
        }
    }


    public void Disconnect()
    {
        if (photonView.isMine)
        {
            // The leave notice goes out first, while the view is still in the room. Then the local
            // chat and session end, the main scene loads and the room is left.
            photonView.RPC("AcknowladgeLeaving", PhotonTargets.AllBufferedViaServer, _Manger.chatGui.UserName);
            OnDestroy();
            GameObject.Find("_Manager").GetComponent<ChatGui>().Disconnect();
            Session.End_Session();
            Application.LoadLevel("Main");
            PhotonNetwork.LeaveRoom(true);
        }
    }

    public void ActiveChatPanel()
    {
        if (photonView.isMine)
        {
            chatPanel.SetActive(true);
        }
    }

    public void DeActiveChatPanel()
    {
        if (photonView.isMine)
        {
            chatPanel.SetActive(false);
        }
    }


    /// <summary>
    /// Watchdog: each change in the last acknowledgement send time restarts a clock. If that time
    /// stays unchanged for more than 5 seconds of network time after one was seen, the player
    /// disconnects. For example, seen at 100.0 and still unchanged at 105.1, Disconnect runs.
    /// </summary>
    void CheckConnection()
    {
        //This checks if I am connected  or not
        if (PhotonNetwork.connected)
        {
            //Checks if the last send ACK differs from the other one
            if (m_LastPhotonACKTime != PhotonNetwork.networkingPeer.LastSendAckTime)
            {
                //returns the new time
                m_LastPhotonACKTime = PhotonNetwork.networkingPeer.LastSendAckTime;
                //Returns photon network time when ever it gets the ack
                m_LastPhotonACKTimeReceived = PhotonNetwork.time;
            }
            //if we didn't get the new Ack(maybe reached timeout) and we encountered a time difference this will return true.
            else if (m_LastPhotonACKTimeReceived != 0 && PhotonNetwork.time - m_LastPhotonACKTimeReceived > 5)
            {
                Debug.Log("Disconnected");
                Disconnect();
            }
        }
    }
}
