using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Downloads the exhibitor's e-catalogue as a file; no image or sprite is created.
/// </summary>
public class LoadImage : MonoBehaviour
{

    /// <summary>
    /// This value is the exhibitor lookup key.
    /// </summary>
    string email = "Test@test.com";
    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadECatalog(email));
    }
    /// <summary>
    /// newLink is the pdf postform link. link is postform link with ~ signs.
    /// 
    /// With the help of www postform logic, script get pdf or image. Then the script save it to the persistent data folder.
    /// </summary>
    /// <param name="email">the exhibitor's email from Profile</param>
    /// <returns></returns>
    IEnumerator LoadECatalog(string email)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.Exihibitor(email));
        string link = procedures.exihibitorData().ECatalog;
        // The stored path has its "~" removed before it is appended to the host.
        string newLink = link.Replace("~", string.Empty);
        //WWW download
        WWW www = new WWW("http://www.expo-files.example" + newLink);
        // Wait until file downloaded or things ready
        while (!www.isDone)
        {
            // Polls once per frame until the download is done.
            Debug.Log("Download image on progress" + www.progress);
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Download failed" + www.bytesDownloaded + www);
        }
        else
        {
            Debug.Log("Download succes");
            // Saved under the exhibitor's name in the persistent data folder. On error only a log line is written.
            File.WriteAllBytes(Application.persistentDataPath + "/" + string.Format("{0}Ecatalog.pdf", email), www.bytes);
        }
        www.Dispose();
    }
}
