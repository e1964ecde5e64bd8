/*
 * Shows and edits the signed-in user's profile: it loads the profile through WooClient when the
 * authenticator holds none, fills the form, and sends edits back through UpdateUserProfile.
 * Company, address, phone, country and business type are shown and sent only while the "yes" trade
 * toggle is on; otherwise null is passed for each of them. During each request the canvas group
 * stops taking input and a busy icon shows, and the callback restores both. An error of
 * "token_refresh_failed" sets TokenRefreshFailed and closes the view, while any other error text
 * goes to the error label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;
using IO.Swagger.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Button = Pelnoria.WindowsAndWidgets.Forms.Button;

internal class UserProfileView: ViewWithHeader
{
  [SerializeField]
  [AutoLink]
  private TextMeshProUGUI UserNameLabel;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField FirstNameTextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField LastNameTextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField EmailTextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField CompanyTextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField Address1TextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField Address2TextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField CityTextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField ZipCodeTextBox;
  [SerializeField]
  [AutoLink]
  private Dropdown CountryDropdown;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField StateTextBox;
  [SerializeField]
  [AutoLink]
  private AdvancedInputFieldPlugin.AdvancedInputField PhoneTextBox;
  [SerializeField]
  [AutoLink]
  private Button SaveChangesButton;
  [SerializeField]
  [AutoLink]
  private Button LegalStatementButton;
  [SerializeField]
  [AutoLink]
  private Button LogoutButton;
  [SerializeField]
  [AutoLink]
  private Button ChangePasswordButton;
  [SerializeField]
  [AutoLink]
  private TextMeshProUGUI ErrorLabel;
  [SerializeField]
  [AutoLink]
  private GameObject BusyIcon;
  [SerializeField]
  [AutoLink]
  private TextMeshProUGUI ConfirmationLabel;
  [SerializeField]
  [AutoLink]
  private GameObject ConfirmationDialog;
  [SerializeField]
  [AutoLink]
  private Button StartExploringButton;
  [SerializeField]
  [AutoLink]
  private Toggle YesTradeToggle;
  [SerializeField]
  [AutoLink]
  private Toggle NoTradeToggle;
  [SerializeField]
  [AutoLink]
  private ToggleGroup BusinessTypeToggleGroup;
  [SerializeField]
  [AutoLink]
  private TextMeshProUGUI CountryLabel;
  [SerializeField]
  [AutoLink]
  private GameObject StateAndZip;
  /// <summary>
  /// Taken from the driver in Initialized; its interactable flag is switched off while a network
  /// call is pending to block input.
  /// </summary>
  private CanvasGroup CanvasGroup;
  /// <summary>
  /// Set by the first Closing so that the second Close, issued by the slide-out callback, is not
  /// cancelled again.
  /// </summary>
  private bool ClosingDelayedForSlide;

  protected UserProfileView(WidgetDriver Driver): base(Driver)
  {
    this.Initialized += new EventHandler(this.UserProfileView_Initialized);
    this.Showing += new EventHandler(this.UserProfileView_Showing);
    this.Shown += new EventHandler(this.UserProfileView_Shown);
    this.Closing += new WindowClosingEventHandler(this.UserProfileView_Closing);
  }

  /// <summary>
  /// Spawns a fresh instance from the app's template under the UI root; the cast assumes the
  /// template yields this view type.
  /// </summary>
  public static UserProfileView Construct()
  {
    return (UserProfileView)AppMaster.UserProfileViewTemplate.Spawn(AppMaster.UIRoot);
  }

  private void UserProfileView_Initialized(object Sender, EventArgs E)
  {
    // Fetched here because both the Showing fetch and the save callback toggle it.
    this.CanvasGroup = this.Driver.GetComponent<CanvasGroup>();
    this.ChangePasswordButton.Click += new EventHandler(ChangePasswordButton_Click);
    this.LogoutButton.Click += new EventHandler(this.LogoutButton_Click);
    this.SaveChangesButton.Click += new EventHandler(this.SaveChangesButton_Click);
    this.StartExploringButton.Click += new EventHandler(this.StartExploringButton_Click);
    this.LegalStatementButton.Click += new EventHandler(LegalStatementButton_Click);
  }

  private void UserProfileView_Showing(object Sender, EventArgs E)
  {
    this.ConfirmationDialog.gameObject.SetActive(false);
    // Options are added in Countries.Items order, so a dropdown index maps straight to
    // Countries.Items[index], which SetCountryDropdownValue and the save call rely on.
    this.CountryDropdown.AddOptions(Countries.Items.Select(X => new Dropdown.OptionData()
    {
      text = X.Name
    }).ToList());

    // A cached profile is shown at once; otherwise input is locked until the fetch callback runs.
    if (WooClient.Instance.Authenticator.UserProfile == null)
    {
      this.CanvasGroup.interactable = false;
      this.BusyIcon.SetActive(true);

      WooClient.Instance.FetchUserProfile(new Action<string, UserProfileAPIResult>((e, r) => {
        this.CanvasGroup.interactable = true;
        this.BusyIcon.SetActive(false);

        // An empty or whitespace error string is treated as success.
        if (string.IsNullOrWhiteSpace(e))
        {
          this.PopulateFields();
        }
        else
        {
          if (e == "token_refresh_failed")
          {
            this.TokenRefreshFailed = true;
            this.Close();
          }
          else
          {
            this.ShowErrorMessage(e);
          }
        }
      }));
    }
    else
    {
      this.PopulateFields();
    }
  }

  private void PopulateFields()
  {
    var user = WooClient.Instance.Authenticator.UserProfile;
    this.SetCountryDropdownValue(user.BillingAddress.Country);
    this.ZipCodeTextBox.Text = user.BillingAddress.PostCode;
    this.EmailTextBox.Text = user.Email;
    this.FirstNameTextBox.Text = user.FirstName;
    this.LastNameTextBox.Text = user.LastName;
    this.CompanyTextBox.Text = user.BillingAddress.Company;
    this.Address1TextBox.Text = user.BillingAddress.Address1;
    this.Address2TextBox.Text = user.BillingAddress.Address2;
    this.CityTextBox.Text = user.BillingAddress.City;
    this.StateTextBox.Text = user.BillingAddress.State;
    this.PhoneTextBox.Text = user.BillingAddress.Phone;
    this.UserNameLabel.text = WooClient.Instance.Authenticator.UserName;

    // Each toggle is matched by the text of its child Text component against user.BusinessType.
    // Toggles up to the match are cleared and the loop stops there, so toggles after a match keep
    // their earlier state; with no match every toggle ends up off.
    foreach (Toggle businessTypeToggle in this.BusinessTypeToggleGroup.GetComponentsInChildren<Toggle>())
    {
      businessTypeToggle.isOn = false;

      if (user.BusinessType.Equals(businessTypeToggle.GetComponentInChildren<Text>().text))
      {
        businessTypeToggle.isOn = true;
        break;
      }
    }

    // Keeps the trade fields in step when the user flips the yes toggle afterwards.
    this.YesTradeToggle.onValueChanged.AddListener(x => {
      this.ToggleTradeFields(this.YesTradeToggle.isOn);
    });
    // Any role containing "verified" or "vendor" turns the toggle on; for example "unverified"
    // contains "verified", so it also counts here.
    this.YesTradeToggle.isOn = user.Role.Contains("verified") || user.Role.Contains("vendor");
    this.NoTradeToggle.isOn = !this.YesTradeToggle.isOn;
    // Called directly because Unity's Toggle fires onValueChanged only when isOn actually changes,
    // so the listener may not run.
    this.ToggleTradeFields(this.YesTradeToggle.isOn);
  }

  /// <summary>
  /// Hides or shows every trade-only input and enables or disables the business type toggles
  /// together.
  /// </summary>
  private void ToggleTradeFields(bool IsTrade)
  {
    foreach (Toggle businessTypeToggle in this.BusinessTypeToggleGroup.GetComponentsInChildren<Toggle>())
    {
      businessTypeToggle.interactable = IsTrade;
    }

    this.CompanyTextBox.gameObject.SetActive(IsTrade);
    this.PhoneTextBox.gameObject.SetActive(IsTrade);
    this.Address1TextBox.gameObject.SetActive(IsTrade);
    this.Address2TextBox.gameObject.SetActive(IsTrade);
    this.CityTextBox.gameObject.SetActive(IsTrade);
    this.StateTextBox.gameObject.SetActive(IsTrade);
    this.ZipCodeTextBox.gameObject.SetActive(IsTrade);
    this.CountryLabel.gameObject.SetActive(IsTrade);
    this.CountryDropdown.gameObject.SetActive(IsTrade);
    this.BusinessTypeToggleGroup.gameObject.SetActive(IsTrade);
    this.StateAndZip.SetActive(IsTrade);
  }

  /// <summary>
  /// Linear search by country code; a null or unknown code leaves the dropdown at index 0. Example:
  /// if Countries.Items[3].Code equals Country, value becomes 3.
  /// </summary>
  private void SetCountryDropdownValue(string Country)
  {
    this.CountryDropdown.value = 0;

    for (int index = 0; index < Countries.Items.Count(); ++index)
    {
      if (Countries.Items[index].Code != Country)
        continue;

      this.CountryDropdown.value = index;
      break;
    }
  }

  private void UserProfileView_Shown(object Sender, EventArgs E)
  {
    // Slides the view in, handing StartTokenRefreshCheck to SlideHorizontal as its callback.
    MainView.SlideHorizontal(this, true, false, new Action(this.StartTokenRefreshCheck));
  }

  /// <summary>
  /// The first Close is cancelled and a slide-out runs with Close as its callback; that second
  /// Close finds the flag set and is let through.
  /// </summary>
  private void UserProfileView_Closing(object Sender, WindowClosingEventArgs E)
  {
    if (this.ClosingDelayedForSlide)
      return;

    E.Cancel = true;
    this.ClosingDelayedForSlide = true;
    MainView.SlideHorizontal(this, false, false, new Action(this.Close));
  }

  private static void ChangePasswordButton_Click(object Sender, EventArgs E)
  {
    ChangePasswordView.Construct();
  }

  /// <summary>
  /// Logs out, then closes this view and opens the welcome view in its place.
  /// </summary>
  private void LogoutButton_Click(object Sender, EventArgs E)
  {
    WooClient.Instance.Logout();
    this.Close();
    WelcomeView.Construct();
  }

  private static void LegalStatementButton_Click(object Sender, EventArgs E)
  {
    UnityEngine.Application.OpenURL("https://store.example/wp/privacy-policy-tos/");
  }

  private void StartExploringButton_Click(object Sender, EventArgs E)
  {
    this.Close();
  }

  private void SaveChangesButton_Click(object Sender, EventArgs E)
  {
    // Only first and last name are checked locally; all other fields go to the server as typed.
    if (string.IsNullOrWhiteSpace(this.FirstNameTextBox.Text) || string.IsNullOrWhiteSpace(this.LastNameTextBox.Text))
    {
      this.ShowErrorMessage("First name and last name is required.");
      return;
    }

    this.CanvasGroup.interactable = false;
    this.BusyIcon.SetActive(true);
    // Clears any error left from an earlier attempt before the new request.
    this.ErrorLabel.gameObject.SetActive(false);
    string newRole = string.Empty;

    // If more than one toggle is on, the last one found wins; with none on, newRole stays empty.
    foreach (Toggle toggle in this.BusinessTypeToggleGroup.GetComponentsInChildren<Toggle>().Where(BusinessTypeToggle => BusinessTypeToggle.isOn))
    {
      newRole = toggle.GetComponentInChildren<Text>().text;
    }

    // Runs the token refresh check before issuing the update request.
    this.StartTokenRefreshCheck();
    WooClient.Instance.UpdateUserProfile(new Action<string, UserProfileAPIResult>((e, r) => {
      this.CanvasGroup.interactable = true;
      this.BusyIcon.SetActive(false);

      if (!string.IsNullOrWhiteSpace(e))
      {
        if (e == "token_refresh_failed")
        {
          this.TokenRefreshFailed = true;
          this.Close();
        }
        else
        {
          this.ShowErrorMessage(e);
        }
      }
      else
      {
        // The message depends on the role the authenticator holds after the update. Example:
        // "verified" gives the pre-approved text, and "unverified" fails the second test and gives
        // the pending text.
        if (this.YesTradeToggle.isOn)
        {
          var approved = WooClient.Instance.Authenticator.UserProfile.Role;
          bool isTrade = approved.Contains("verified") && !approved.Contains("unverified");
          string message = isTrade ? "You are pre-approved as a member of the trade, so you'll be seeing trade prices. Enjoy!" : "Please note that you'll continue to see non-trade prices until we have approved your trade status.";
          this.ConfirmationLabel.text = message;
        }
        else
        {
          // Non-trade users get a single fixed message regardless of role.
          this.ConfirmationLabel.text = "You can now explore a wide range of products from thousands of vendors with the best prices.";
        }

        // The dialog was hidden in Showing and is revealed only on a successful save.
        this.ConfirmationDialog.gameObject.SetActive(true);
      }
    }), this.EmailTextBox.Text, this.YesTradeToggle.isOn ? newRole : null, this.FirstNameTextBox.Text, this.LastNameTextBox.Text, this.YesTradeToggle.isOn ? this.CompanyTextBox.Text : null, this.YesTradeToggle.isOn ? this.Address1TextBox.Text : null, this.YesTradeToggle.isOn ? this.Address2TextBox.Text : null, this.YesTradeToggle.isOn ? this.CityTextBox.Text : null, this.YesTradeToggle.isOn ? this.StateTextBox.Text : null, this.YesTradeToggle.isOn ? this.ZipCodeTextBox.Text : null, this.YesTradeToggle.isOn ? this.PhoneTextBox.Text : null, this.YesTradeToggle.isOn ? Countries.Items[this.CountryDropdown.value].Code : null);
  }

  /// <summary>
  /// The label stays visible until the next save attempt hides it.
  /// </summary>
  private void ShowErrorMessage(string Message)
  {
    this.ErrorLabel.gameObject.SetActive(true);
    this.ErrorLabel.text = Message;
  }
}
