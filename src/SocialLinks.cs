using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;

using System;

/// <summary>
/// Opens the exhibitor's Facebook or Twitter page. The link is fetched from the web service on
/// every button press.
/// </summary>
public class SocialLinks : MonoBehaviour
{
    //link of the webservice with the exhibitor id wich will be send by the main menu and save it as asession
    private String email = "Test@test.com";

    private IEnumerator LoadFacebook(String email)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.Exihibitor(email));
        String link = procedures.exihibitorData().FacebookLink;

        // The link is opened exactly as returned and is not checked for null or empty values.
        Application.OpenURL(link);
    }

    public void Facebook()
    {
        StartCoroutine(LoadFacebook(email));
    }

    private IEnumerator LoadTwitter(String email)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.Exihibitor(email));
        String link = procedures.exihibitorData().TwitterLink;
        Application.OpenURL(link);
    }

    public void Twiitter()
    {
        StartCoroutine(LoadTwitter(email));
    }


}
