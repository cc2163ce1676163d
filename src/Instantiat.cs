/*
 * Spawns networked items from the Items prefab list for the local player's character, keeps them
 * in list, and shows or hides that character. A character must first be given through
 * AssignCharcter; until then the other methods do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Instantiat : MonoBehaviour
{
    public List<GameObject> Items;
    public List<GameObject> list;
    public Transform instantiate_Position;
    [SerializeField] private GameObject charcter;
    [SerializeField] private GameObject assetsParent;


    void Start()
    {
        list = new List<GameObject>();
        assetsParent = GameObject.Find("Spawon Every Thing");
    }
    public void InstantiateNew(int Item_ID)
    {
        if (charcter != null)
        {
            if (charcter.GetPhotonView().isMine)
            {
                // Item_ID indexes Items directly, so it must be from 0 to Items.Count - 1; Photon
                // spawns the prefab by its name, using the prefab's own rotation.
                list.Add(PhotonNetwork.Instantiate(Items[Item_ID].name, instantiate_Position.position, Items[Item_ID].transform.rotation,0));
                // Parenting to instantiate_Position and zeroing the local position puts the item
                // exactly on that point before it is moved under assetsParent.
                list[list.Count - 1].transform.parent = instantiate_Position;
                list[list.Count - 1].transform.localPosition = Vector3.zero;
                list[list.Count - 1].transform.parent = assetsParent.transform;
            }
        }
    }


    public void AssignCharcter(GameObject gameObject)
    {
        charcter = gameObject;
    }

    public void EnableCharcter()
    {
        if (charcter != null)
        {
            charcter.SetActive(true);
            charcter.GetComponent<PlayerSetup>().ActiveChatPanel();
        }
    }
    public void DisabeleCharcter()
    {
        if (charcter != null)
        {
            charcter.SetActive(false);
            charcter.GetComponent<PlayerSetup>().ActiveChatPanel();
        }

    }
}
