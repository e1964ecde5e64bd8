/*
 * Login form that slides in from the side when shown and sends the user name and password to
 * WooClient.Instance.Login. While waiting it locks the form and shows a busy icon. Success closes
 * the view; failure re-enables the form and shows the error, replacing any message containing
 * "Lost your password" with a generic incorrect-credentials text. Closing is deferred once for the
 * slide-out, and a Cancel result reopens the welcome view. The register button closes this view
 * before constructing the register view, and forgot password opens an external page.
 */
using System;
using UnityEngine;
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.MagicAutoLinker;
using TMPro;
using AdvancedInputFieldPlugin;

internal class LoginView : ViewWithHeader
{
    [AutoLink]
    [SerializeField]
    private Button LoginButton;
    [AutoLink]
    [SerializeField]
    private Button RegisterButton;
    [AutoLink]
    [SerializeField]
    private Button ForgotPasswordButton;
    [AutoLink]
    [SerializeField]
    private AdvancedInputField UserNameTextBox;
    [AutoLink]
    [SerializeField]
    private AdvancedInputField PasswordTextBox;
    [AutoLink]
    [SerializeField]
    private TextMeshProUGUI ErrorLabel;
    [AutoLink]
    [SerializeField]
    private GameObject BusyIcon;

    private CanvasGroup CanvasGroup;

    /// <summary>
    /// Set on the first Closing and never cleared, so every later Closing passes through without
    /// restarting the slide.
    /// </summary>
    private bool ClosingDelayedForSlide;

    protected LoginView(Pelnoria.ComponentModel.WidgetDriver Driver) : base(Driver)
    {
        Initialized += LoginView_Initialized;
        Shown += LoginView_Shown;
        Closing += LoginView_Closing;
    }

    public static LoginView Construct()
    {
        return (LoginView)AppMaster.LoginViewTemplate.Spawn(AppMaster.UIRoot);
    }

    private void LoginView_Initialized(object sender, EventArgs e)
    {
        CanvasGroup = this.Driver.GetComponent<CanvasGroup>();
        LoginButton.Click += LoginButton_Click;
        RegisterButton.Click += RegisterButton_Click;
        ForgotPasswordButton.Click += ForgotPasswordButton_Click;
    }

    private void LoginView_Shown(object sender, EventArgs e)
    {
        MainView.SlideHorizontal(this, true, true);
    }

    private void LoginView_Closing(object sender, WindowClosingEventArgs e)
    {
        // Unlike FavoriteList, the second phase neither clears the flag nor changes Destroy, so
        // the close after the slide proceeds with default settings.
        if (!ClosingDelayedForSlide)
        {
            e.Cancel = true;
            ClosingDelayedForSlide = true;
            MainView.SlideHorizontal(this, false, true, Close);
            // Read during the first Closing; only a Cancel result brings back WelcomeView, and a
            // close with any other DialogResult does not.
            if (DialogResult == DialogResult.Cancel)
                WelcomeView.Construct();
        }
    }

    private void RegisterButton_Click(object Sender, EventArgs E)
    {
        Close();
        RegisterView.Construct();
    }

    private static void ForgotPasswordButton_Click(object Sender, EventArgs E)
    {
        Application.OpenURL("https://shop.example/wp/my-account/lost-password");
    }

    private void LoginButton_Click(object sender, EventArgs e)
    {
        CanvasGroup.interactable = false;
        BusyIcon.SetActive(true);
        ErrorLabel.gameObject.SetActive(false);

        WooClient.Instance.Login(UserNameTextBox.Text, PasswordTextBox.Text, Error =>
            {
                if (string.IsNullOrWhiteSpace(Error))
                    Close();
                else
                {
                    CanvasGroup.interactable = true;
                    BusyIcon.SetActive(false);
                    // Error text containing that phrase is treated as a credentials failure and
                    // replaced with a short message; other errors are shown as returned.
                    ShowErrorMessage(Error.Contains("Lost your password") ? "Username or password is incorrect!" : Error);
                }
            });
    }

    private void ShowErrorMessage(string Message)
    {
        ErrorLabel.gameObject.SetActive(true);
        ErrorLabel.text = Message;
    }
}
