/*
 * Downloads an exhibitor's e-card through the web service, saves it as a PDF in persistent
 * storage, and mails that file as an attachment over SMTP. Start runs LoadECard for the fixed
 * email. SendEmail reads the file that LoadECard wrote, and if it is not there it first copies one
 * packed into the app's assets, then sends.
 */
using UnityEngine;
using System.Collections;
using System.Net.Mail;

using System;



using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


public class Mailsender : MonoBehaviour
{
    static RemoteCertificateValidationCallback ch;

    //link of the webservice with the exhibitor id wich will be send by the main menu and save it as asession
    private String email = "Test@test.com";
    private String smtpHost = "smtp.gmail.com";
    private String api_user = "sender@mail.example";
    private String api_key = "YOUR_SMTP_PASSWORD";

    private void Start()
    {
        StartCoroutine(LoadECard(email));
    }

    //start the procedure 
    public IEnumerator LoadECard(String email)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.Exihibitor(email));
        String link =procedures.exihibitorData().ECard;
        // The link from the service is used as a path after the host, with every tilde taken out
        // first.
        string newLink = link.Replace("~", string.Empty);
        WWW www = new WWW("http://www.ecard-host.example"+ newLink);

        // Each yield return null lets a frame pass while the download runs, logging its progress
        // from 0 to 1.
        while (!www.isDone)
        {
            Debug.Log("Download image on progress"+ www.progress);
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Download failed");
        }
        else
        {
            Debug.Log("Download succes");
            // Saved under the exhibitor's name where SendEmail reads it.
            File.WriteAllBytes(Application.persistentDataPath + "/" + string.Format("{0}Ecard.pdf", email), www.bytes);

        }
        www.Dispose();
    }

    //sending email of the ecard
    public void SendEmail()
    {
        string Destination = String.Empty;
        string ECardName = string.Format("{0}Ecard.pdf", email);

        Destination = Application.persistentDataPath + "/" + ECardName;
        if (File.Exists(Destination) == false)
        {
            // The jar:file URL reads from inside the application package, where packed assets are
            // kept on Android.
            WWW load = new WWW("jar:file://" + Application.dataPath + "!/assets/" + ECardName);
            // This loop waits without yielding, so the frame is held until the load finishes.
            while (!load.isDone)
            {
            }
            // Nothing is written or sent when the packaged copy cannot be read.
            if (!string.IsNullOrEmpty(load.error))
            {
                Debug.Log("Load failed" + load.error);
                return;
            }
            File.WriteAllBytes(Destination, load.bytes);
        }

        MailMessage Email = new MailMessage();
        Email.From = new MailAddress("sender@mail.example");
        Email.To.Add("recipient@customer.example");
        Email.Subject = "Exchange e-Card Test";
        Email.Body = "Dear";

        // Sent as Octet, the attachment carries no PDF type; its dates are copied from the file on
        // disk.
        System.Net.Mail.Attachment Attachment = new System.Net.Mail.Attachment(Destination, System.Net.Mime.MediaTypeNames.Application.Octet);
        System.Net.Mime.ContentDisposition disposition = Attachment.ContentDisposition;
        disposition.CreationDate = System.IO.File.GetCreationTime(Destination);
        disposition.ModificationDate = System.IO.File.GetLastWriteTime(Destination);
        disposition.ReadDate = System.IO.File.GetLastAccessTime(Destination);

        Email.Attachments.Add(Attachment);

        SmtpClient smtpServer = new SmtpClient(smtpHost);
        smtpServer.Port = 587;
        smtpServer.Credentials = new NetworkCredential(api_user, api_key);
        smtpServer.EnableSsl = true;
        // The callback accepts a server certificate only when SSL reports no policy errors; it is
        // set process-wide, for every later connection through ServicePointManager.
        ServicePointManager.ServerCertificateValidationCallback = delegate
       (
       object s,
       System.Security.Cryptography.X509Certificates.X509Certificate certificate,
       System.Security.Cryptography.X509Certificates.X509Chain chain,
       System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; }
       ;
        try
        {
            smtpServer.Send(Email);
        }
        catch (System.Exception ex)
        {
            // A send failure is only logged, so the caller is never told that the mail did not go
            // out.
            Debug.Log(ex.GetBaseException());
        }
        finally
        {
            // Disposing the message also closes the attachment's file.
            Email.Dispose();
            smtpServer.Dispose();
        }
    }

}
