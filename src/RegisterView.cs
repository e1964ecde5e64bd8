/*
 * Registration form that checks the two password fields match, then sends the user name, email and
 * password to WooClient and waits for its callback. While the request runs, the form takes no
 * input and a busy icon shows. Success closes the form and opens the user profile view. Failure
 * restores the form and shows the returned text. Closing waits for a slide-out animation, and a
 * close with a Cancel result also brings up the welcome view.
 */
using System;
using Pelnoria;
using MagicAutoLinker = Pelnoria.MagicAutoLinker;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;
using TMPro;
using UnityEngine;

class RegisterView : ViewWithHeader
{
    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private Button LoginButton;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private Button RegisterButton;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private AdvancedInputFieldPlugin.AdvancedInputField UserNameTextBox;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private AdvancedInputFieldPlugin.AdvancedInputField EmailTextBox;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private AdvancedInputFieldPlugin.AdvancedInputField PasswordTextBox;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private AdvancedInputFieldPlugin.AdvancedInputField ConfirmPasswordTextBox;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private TextMeshProUGUI ErrorLabel;

    [MagicAutoLinker.AutoLink]
    [SerializeField]
    private GameObject BusyIcon;

    /// <summary>
    /// Fetched from the driver object on initialization; setting interactable to false blocks input
    /// across the whole form during the request.
    /// </summary>
    private CanvasGroup CanvasGroup;
    private bool ClosingDelayedForSlide;

    protected RegisterView(WidgetDriver Driver) : base(Driver)
    {
        Initialized += RegisterView_Initialized;
        Shown += RegisterView_Shown;
        Closing += RegisterView_Closing;
    }

    public static RegisterView Construct() => (RegisterView)AppMaster.RegisterViewTemplate.Spawn(AppMaster.UIRoot);

    private void RegisterView_Initialized(object Sender, EventArgs E)
    {
        CanvasGroup = Driver.GetComponent<CanvasGroup>();

        LoginButton.Click += LoginButton_Click;
        RegisterButton.Click += RegisterButton_Click;

        ErrorLabel.text = string.Empty;
    }

    private void RegisterView_Shown(object Sender, EventArgs E) => MainView.SlideHorizontal(this, true, true);

    private void RegisterView_Closing(object Sender, WindowClosingEventArgs E)
    {
        // The first close request is cancelled and the slide's completion calls Close again;
        // because the flag is then set, that second request is allowed through.
        if (!ClosingDelayedForSlide)
        {
            E.Cancel = true;
            ClosingDelayedForSlide = true;
            MainView.SlideHorizontal(this, false, true, () => Close());

            // A Cancel result sends the user back to the welcome view as the form slides away.
            if (DialogResult == DialogResult.Cancel)
                WelcomeView.Construct();
        }
    }

    private void RegisterButton_Click(object Sender, EventArgs E)
    {
        // On a mismatch no request is sent; no other field is checked before sending.
        if (PasswordTextBox.Text != ConfirmPasswordTextBox.Text)
        {
            ShowErrorMessage("Password and Confirm Password don't match");
            return;
        }

        CanvasGroup.interactable = false;
        BusyIcon.SetActive(true);
        // Clears any earlier error so a stale message is not shown while waiting.
        ErrorLabel.text = string.Empty;

        WooClient.Instance.RegisterUser(UserNameTextBox.Text, EmailTextBox.Text, PasswordTextBox.Text, Error =>
        {
            // Null, empty or whitespace-only error text counts as success.
            if (string.IsNullOrWhiteSpace(Error))
            {
                Close();
                UserProfileView.Construct();
            }
            else
            {
                CanvasGroup.interactable = true;
                BusyIcon.SetActive(false);
                ShowErrorMessage(Error);
            }
        });
    }

    private void LoginButton_Click(object Sender, EventArgs E)
    {
        Close();
        LoginView.Construct();
    }

    private void ShowErrorMessage(string Message) => ErrorLabel.text = Message;
}
