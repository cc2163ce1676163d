/*
 * Reads the position, rotation and scale of the item object and sends them, with a booth id and an
 * item id, to the web service through a coroutine, then logs one field of the reply. saveLocatin
 * gathers the values and AddItemInBooth waits for Web_Services_Procedures.AddItem to finish before
 * it reads AddItemData.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AddItem : MonoBehaviour
{
    public int boothIdl =1;
    public int itemID=7;
    public GameObject item;

    void start()
    {
       
        saveLocatin();
    }

    //start save all the changings
    public void saveLocatin()
    {
        float locat_x = item.transform.position.x;
        float locat_y =item.transform.position.y;
        float locat_z = item.transform.position.z;

        // Euler angles in degrees, as Instantiate_Both_Items reads them back.
        float rotat_x = item.transform.rotation.eulerAngles.x;
        float rotat_y = item.transform.rotation.eulerAngles.y;
        float rotat_z = item.transform.rotation.eulerAngles.z;

        float sc_x =item.transform.localScale.x;
        float sc_y = item.transform.localScale.y;
        float sc_z = item.transform.localScale.z;

        // Position comes from world space but scale from localScale, so an item under a parent
        // saves its scale relative to that parent.
        StartCoroutine(AddItemInBooth(boothIdl, itemID, locat_x,locat_y,locat_z,rotat_x, rotat_y, rotat_z, sc_x, sc_y, sc_z));
    }

//method calling the webservice
    IEnumerator AddItemInBooth(int boothId, int itemId, float locat_x, float locat_y, float locat_z, float rotat_x, float rotat_y, float rotat_z, float sc_x, float sc_y, float sc_z)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.AddItem(boothId,itemId,locat_x,locat_y,locat_z,rotat_x,rotat_y,rotat_z,sc_x,sc_y,sc_z));

        // AddItemData is read only after the yield, once the request coroutine has run to its end.
        Debug.Log("hello" + procedures.AddItemData().rotation_z);
    }
}
