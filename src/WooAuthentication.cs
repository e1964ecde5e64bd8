/*
 * Keeps login state for the WooClient and provides a test UI that drives it. Authentication holds
 * the token, user name and password. It reads each one lazily from LocalData when the in-memory
 * value is empty, and writes the token straight back to storage on every change. WooClientTestUI
 * passes form input to the WooClient singleton for register, login, logout and search. It listens
 * to WooClient.AuthStatusEvent to colour a status light.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using IO.Swagger.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using UnityEngine.Events;

public class WooClientTestUI : MonoBehaviour
{
    public UnityEngine.UI.InputField UserNameField;
    public UnityEngine.UI.InputField PWField;

    public UnityEngine.UI.InputField RegUserNameField;
    public UnityEngine.UI.InputField RegEmailField;
    public UnityEngine.UI.InputField RegPasswordField;

    public UnityEngine.UI.Image StatusLight;

    void Start()
    {
        WooClient.AuthStatusEvent.AddListener(OnAuthStatusChanged);
        // The light is set once at start from the current state: AuthSuccess (green) if a token
        // exists, otherwise AuthMissing (cyan).
        OnAuthStatusChanged(Singleton<WooClient>.Instance.Authenticator.IsAuthenticated ? Authentication.StatusChange.AuthSuccess : Authentication.StatusChange.AuthMissing);
    }

    void OnDestroy()
    {
        // Removing the listener stops the static event from calling into this destroyed component.
        WooClient.AuthStatusEvent.RemoveListener(OnAuthStatusChanged);
    }


    public void AttemptRegister()
    {
        // A null errorMsg in the callback means success and is logged as such.
        Singleton<WooClient>.Instance.RegisterUser(RegUserNameField.text,RegEmailField.text,RegPasswordField.text,(errorMsg) =>
        {
            Debug.Log("UI Got Login Callback: " + (errorMsg ?? "success"));
        });
    }

    public void AttemptLogin()
    {
        if (Singleton<WooClient>.Instance.Authenticator.IsAuthenticated)
            Debug.Log("Already Authenticated. Will get a new token");

        Singleton<WooClient>.Instance.Login(UserNameField.text,PWField.text, (errorMsg) =>
        {
            Debug.Log("UI Got Login Callback: " + (errorMsg ?? "success"));
        });
    }

    public void CheckAuthentication()
    {
        if (Singleton<WooClient>.Instance.Authenticator.IsAuthenticated)
        {
            // The password and token are masked. Reading Password may reload the saved login info
            // from LocalData when the in-memory value is empty.
            string outp = "Authenticated with: ";
            outp += "UName: " + Singleton<WooClient>.Instance.Authenticator.UserName + "\n";
            outp += "Password: " + (string.IsNullOrEmpty(Singleton<WooClient>.Instance.Authenticator.Password) ? "(none)" : "********") + "\n";
            outp += "Token: " + (string.IsNullOrEmpty(Singleton<WooClient>.Instance.Authenticator.Token) ? "(none)" : "********") + "\n";
            Debug.Log(outp);
        }
        else
        {
            Debug.Log("You are not authenticated. You should login");
        }


    }

    public void Logout()
    {
        Singleton<WooClient>.Instance.Logout();
    }

    public void TestSearch()
    {
        Singleton<WooClient>.Instance.SearchProducts((success,result) => {
            Debug.LogWarning(">>>> Search Result: " + result.ToString());
        });
    }

    /// <summary>
    /// Each status maps to a light colour: failure red, missing cyan, removed yellow, success
    /// green. Any other value leaves the colour unchanged.
    /// </summary>
    private void OnAuthStatusChanged(Authentication.StatusChange status)
    {
        Debug.Log("Received auth status change event: " + status.ToString());
        switch (status)
        {
            case Authentication.StatusChange.AuthFailure:
                StatusLight.color = Color.red;
                break;
            case Authentication.StatusChange.AuthMissing:
                StatusLight.color = Color.cyan;
                break;
            case Authentication.StatusChange.AuthRemoved:
                StatusLight.color = Color.yellow;
                break;
            case Authentication.StatusChange.AuthSuccess:
                StatusLight.color = Color.green;
                break;
            default:
                break;
        }
    }
}



public class Authentication
{
    private const string TokenLocalDataKey = "AuthenticationToken";
    private const string SavedLoginInfoKey = "AuthenticationSavedLoginInfo";


    private string token;
    /// <summary>
    /// Reading this may trigger the lazy load of the stored token, so it stays true across restarts
    /// until Logout clears the token.
    /// </summary>
    public bool IsAuthenticated { get { return !string.IsNullOrEmpty(Token); } }
    public string Token
    {
        get
        {
            // An empty cached token counts as not loaded, so every read while logged out queries
            // LocalData again.
            if (string.IsNullOrEmpty(token))
                token = Singleton<LocalData>.Instance.GetString(TokenLocalDataKey, string.Empty);
            return token;
        }
        protected set
        {
            token = value;
            // Every assignment writes through to storage, including the empty string that Logout
            // sets.
            Singleton<LocalData>.Instance.SetString(TokenLocalDataKey, token);
        }
    }

    private string userName;
    public string UserName
    {
        get
        {
            //if for some reason the value is missing, load it from local save
            if (string.IsNullOrEmpty(userName))
            {
                LoadLoginInfo();
            }
            return userName;
        }
        protected set
        {
            userName = value;
        }
    }

    private string _Password;
    public string Password
    {
        get
        {
            // After a restart the stored password is empty, so every read reloads the saved info,
            // which also resets UserName to the stored name.
            if (string.IsNullOrEmpty(_Password))
            {
                LoadLoginInfo();
            }
            return _Password;
        }
        protected set
        {
            _Password = value;
        }
    }

    private void LoadLoginInfo()
    {
        string savedInfo = Singleton<LocalData>.Instance.GetString(SavedLoginInfoKey, string.Empty);
        if (!string.IsNullOrEmpty(savedInfo))
        {
            // Split at the first separator only, so a password holding one is kept whole.
            string[] nameInfo = savedInfo.Split(new char[] { '|' }, 2);
            // Saved info with no separator yields one part and is rejected, leaving both fields as
            // they were. "user1|" gives "user1" and an empty password.
            if (nameInfo.Length == 2)
            {
                UserName = nameInfo[0];
                Password = nameInfo[1];
            }
            else
            {
                Debug.LogError("Failed to break apart username/password from the stored info");
            }
        }
    }

    private void SaveLoginInfo(string UserName, string Password)
    {
        this.UserName = UserName;
        this.Password = Password;
        // The password is kept in memory only, for renewing the token in this run; the saved info
        // leaves it empty, so after a restart an expired token asks the user to log in again.
        string data = UserName + "|";
        Singleton<LocalData>.Instance.SetString(SavedLoginInfoKey, data);
    }

    /// <summary>
    /// Storage is cleared before the fields, so later reads of the emptied fields find nothing to
    /// reload. The Token setter also writes the empty token to LocalData.
    /// </summary>
    public void Logout()
    {
        //clear out saved login username and password
        Singleton<LocalData>.Instance.SetString(SavedLoginInfoKey, string.Empty);
        //clear out the member variables
        UserName = string.Empty;
        Password = string.Empty;
        //clear out token
        Token = string.Empty;
        //clear out userprofile
        UserProfile = null;
    }

    public void OnLoginTokenSuccess(string token, string userName, string Password)
    {
        // Both the token and the user name are saved to storage, so a later run starts
        // authenticated under the saved user name.
        Token = token;
        SaveLoginInfo(userName, Password);
    }

    public WooUserProfile UserProfile { get; set; }

    /// <summary>
    /// These are the status values carried by WooClient.AuthStatusEvent, and the test UI gives each
    /// one its own light colour.
    /// </summary>
    public enum StatusChange
    {
        AuthSuccess,
        AuthFailure,
        AuthRemoved,
        AuthMissing
    }
}
