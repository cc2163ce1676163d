using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownloadPriceList : MonoBehaviour
{

    /// <summary>
    /// This value is the exhibitor lookup key.
    /// </summary>
    string email = "Test@test.com";
    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadPriceList(email));
    }

    IEnumerator LoadPriceList(string email)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.Exihibitor(email));
        string link = procedures.exihibitorData().PriceList;
        // The stored path has its "~" removed before it is appended to the host.
        string newLink = link.Replace("~", string.Empty);
        //WWW download
        WWW www = new WWW("http://www.expo-files.example" + newLink);
        // Wait until file downloaded or things ready
        while (!www.isDone)
        {
            Debug.Log("Download on progress" + www.progress);
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Download failed" + www.bytesDownloaded + www);
        }
        else
        {
            Debug.Log("Download succes");
            // Saved under the exhibitor's name in the persistent data folder. On error nothing is written.
            File.WriteAllBytes(Application.persistentDataPath + "/" + string.Format("{0}PriceList.pdf", email), www.bytes);
        }
        www.Dispose();

    }
}
