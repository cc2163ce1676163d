/*
 * Handles the login panel. LoginButton checks the typed email and password, Login asks the web
 * service and stores the returned user in Session, and Update swaps the panel for the menu once a
 * user is set. Tab moves focus from email to password, and Return submits until a login has
 * succeeded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




public class Register : MonoBehaviour
{

    public GameObject Email, Password;
    private string email, password;
    public GameObject Menu, panel;
    public GameObject Alert;
    jsonUser user;
    bool logedIn;

    //login varidation tap and enter
    public void LoginButton()
    {
        email = Email.GetComponent<InputField>().text;
        password = Password.GetComponent<InputField>().text;


        // Any non-empty pair goes to the service except the two fixed emails, which go only with
        // one fixed password; every other case shows the alert.
        if (password != string.Empty && email != string.Empty && email != "a@a.com" && email != "Test@test.com")
        {
            StartCoroutine(Login(email, password));
        }
        else if (password == "1234" && email == "a@a.com")
        {
            StartCoroutine(Login(email, password));
        }
        else if (password == "1234" && email == "Test@test.com")
        {
            StartCoroutine(Login(email, password));
        }
        else
        {
            Alert.SetActive(true);

        }
    }

    IEnumerator Login(string email, string Password)
    {
        Web_Services_Procedures procedures = new Web_Services_Procedures();
        yield return StartCoroutine(procedures.LoginService(email, password));

        user = procedures.userData();
        // A failed login stores null, which also clears any earlier user from Session.
        Session.setUser(user);
        if (user == null)
        {
            Alert.SetActive(true);
        }
    }

    private void Update()
    {
        //if press on tap select the next input feild
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (Email.GetComponent<InputField>().isFocused)
            {
                if (Session.getUser() == null)
                {
                    Password.GetComponent<InputField>().Select();
                }
                else
                {
                    user = Session.getUser();
                }
            }

        }

        //when user press on enter it means he wants to login 
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (!logedIn)
            {
                LoginButton();
            }

        }

        //if the user allerdy loged in close the sign in and open the Main menu
        if (user != null)
        {
            logedIn = true;
            panel.SetActive(false);
            Menu.SetActive(true);
            // user is cleared after the swap, so the panel and the menu are set only once for each
            // login.
            user = null;
        }
    }
    //reset the session and clear the login feilds
    public void Back()
    {
        Session.End_Session();
        Email.GetComponent<InputField>().text = null;
        Password.GetComponent<InputField>().text = null;
        // Reloading the current level resets the scene after the session has been cleared.
        Application.LoadLevel(Application.loadedLevel);

    }





    public void Open_Both_Scen()
    {
        SceneManager.LoadScene("Both Setup");
    }

    public void Open_Login_Scen()
    {
        SceneManager.LoadScene("Login");
    }

}
