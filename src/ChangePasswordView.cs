/*
 * Presents a password-change form. The button handler first checks locally that the new and
 * confirm fields match. It then locks the form, shows a busy icon and sends all three fields to
 * WooClient.Instance.ChangePassword. The callback closes the view on success, or on the
 * token_refresh_failed error after setting TokenRefreshFailed; for any other error it re-enables
 * the form and shows the returned text. CanvasGroup is fetched in the Initialized handler, so the
 * click handler relies on initialization having run first.
 */
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;
using AdvancedInputFieldPlugin;
using System;
using TMPro;
using UnityEngine;
using IO.Swagger.Model;

internal class ChangePasswordView : ViewWithHeader
{
    [AutoLink]
    [SerializeField]
    private Button ChangePasswordButton;
    [AutoLink]
    [SerializeField]
    private AdvancedInputField OldPasswordTextBox;
    [AutoLink]
    [SerializeField]
    private AdvancedInputField NewPasswordTextBox;
    [AutoLink]
    [SerializeField]
    private AdvancedInputField ConfirmPasswordTextBox;
    [AutoLink]
    [SerializeField]
    private TextMeshProUGUI ErrorLabel;
    [AutoLink]
    [SerializeField]
    private GameObject BusyIcon;

    /// <summary>
    /// Looked up on the driver's GameObject at initialization; its interactable flag is switched
    /// off during the request and back on after an error.
    /// </summary>
    private CanvasGroup CanvasGroup;

    protected ChangePasswordView(Pelnoria.ComponentModel.WidgetDriver Driver) : base(Driver)
    {
        Initialized += ChangePasswordView_Initialized;
    }

    public static ChangePasswordView Construct()
    {
        return (ChangePasswordView)AppMaster.ChangePasswordViewTemplate.Spawn(AppMaster.UIRoot);
    }

    private void ChangePasswordView_Initialized(object Sender, EventArgs E)
    {
        CanvasGroup = this.Driver.GetComponent<CanvasGroup>();
        ChangePasswordButton.Click += ChangePasswordButton_Click;
    }

    private void ChangePasswordButton_Click(object Sender, EventArgs E)
    {
        // Ordinary string comparison, so a mismatch is reported without sending any request and
        // the form stays interactive.
        if (NewPasswordTextBox.Text != ConfirmPasswordTextBox.Text)
        {
            ShowErrorMessage("New Password and Confirm Password don't match");
            return;
        }

        CanvasGroup.interactable = false;
        BusyIcon.SetActive(true);
        ErrorLabel.gameObject.SetActive(false);
        StartTokenRefreshCheck();

        WooClient.Instance.ChangePassword(OldPasswordTextBox.Text, NewPasswordTextBox.Text, ConfirmPasswordTextBox.Text, (string Error, UserProfileAPIResult Result) =>
        {
            // An empty or whitespace-only error string counts as success.
            if (string.IsNullOrWhiteSpace(Error))
                Close();
            else if (Error == "token_refresh_failed")
            {
                // This error closes the view instead of showing a message; the flag is set before
                // Close is called.
                TokenRefreshFailed = true;
                Close();
            }
            else
            {
                CanvasGroup.interactable = true;
                BusyIcon.SetActive(false);
                ShowErrorMessage(Error);
            }
        });
    }

    private void ShowErrorMessage(string Message)
    {
        ErrorLabel.gameObject.SetActive(true);
        ErrorLabel.text = Message;
    }
}
