/*
 * Builds a bid request form, turns its fields into a plain-text message and submits it through the
 * WooClient singleton. Construct spawns the view from its template under the UI root. The
 * constructor hooks initialization, showing and closing. Initialization wires the submit button;
 * each click compiles the text and submits it, and the completion callback spawns a confirmation
 * and closes the view. ClosingDelayedForSlide is shared by the closing handler and the completion
 * callback: it turns closing into a slide followed by a real close, and it stops a late result
 * from acting once closing has begun.
 */
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets.Forms;

using UnityEngine;
using UnityEngine.UI;

using System;
using AdvancedInputFieldPlugin;

using System.Diagnostics.CodeAnalysis;

using IO.Swagger.Model;

using Pelnoria;

using Button = UnityEngine.UI.Button;

[SuppressMessage("ReSharper", "PartialTypeWithSinglePart"), SuppressMessage("ReSharper", "NotResolvedInText")]
internal class BidMyProjectView : ViewWithHeader
{
	public WidgetDriver BidMyProjectConfirmationTemplate { get; set; }

	[AutoLink, SerializeField]
	private Button SubmitButton;

	[AutoLink, SerializeField]
	private Dropdown IndustryRoleDropdown;

	[AutoLink, SerializeField]
	private AdvancedInputField PhoneContactInput;

	[AutoLink, SerializeField]
	private AdvancedInputField EmailContactInput;

	[AutoLink, SerializeField]
	private AdvancedInputField ProjectNameInputField;

	[AutoLink, SerializeField]
	private AdvancedInputField AddressInputField;

	[AutoLink, SerializeField]
	private AdvancedInputField ZipInputField;

	[AutoLink, SerializeField]
	private AdvancedInputField CityInputField;

	[AutoLink, SerializeField]
	private AdvancedInputField StateInputField;

	[AutoLink, SerializeField]
	private AdvancedInputField NumberOfUnitsInputField;

	[AutoLink, SerializeField]
	private Dropdown ApplicationDropdown;

	[AutoLink, SerializeField]
	private Dropdown ProductRequestedDropdown;

	[AutoLink, SerializeField]
	private Dropdown PrefabOrCutToSizeDropdown;

	/// <summary>
	/// Set on the first close attempt and never cleared here, so the view closes only once and
	/// later submit results are ignored.
	/// </summary>
	private bool ClosingDelayedForSlide;


	protected BidMyProjectView(WidgetDriver Driver)
		: base(Driver)
	{
		Initialized += BidMyProjectView_Initialized;
		Shown += BidMyProjectView_Shown;
		Closing += BidMyProjectView_Closing;
	}

	public static BidMyProjectView Construct()
	{
		// The cast assumes the shared template spawns a BidMyProjectView.
		return (BidMyProjectView)AppMaster.BidMyProjectViewTemplate.Spawn(AppMaster.UIRoot);
	}

	private void BidMyProjectView_Initialized(object Sender, EventArgs E)
	{
		// Added on every Initialized event; each listener added submits once per click.
		SubmitButton.onClick.AddListener(SubmitButton_Click);
	}

	private void BidMyProjectView_Shown(object Sender, EventArgs E)
	{
		MainView.ZoomControl(this);
	}

	/// <summary>
	/// The first close is cancelled so the view can slide out; the slide's callback closes again
	/// and the flag lets it pass.
	/// </summary>
	private void BidMyProjectView_Closing(object Sender, WindowClosingEventArgs E)
	{
		if (!ClosingDelayedForSlide)
		{
			E.Cancel = true;
			ClosingDelayedForSlide = true;
			// base.Close runs when the slide finishes; the flag is already true then, so this
			// handler lets that second close through.
			MainView.SlideHorizontal(this, false, true, base.Close);
		}
	}


	/// <summary>
	/// The confirmation is shown and this form closed once the shop has received the bid.
	/// </summary>
	private void SubmitButton_Click()
	{
		string contentToSend = CompileContent();
		Debug.Log("Will submit: \n" + contentToSend);
		Singleton<WooClient>.Instance.SubmitBidMyProject(contentToSend, OnSubmitComplete);
	}

	/// <summary>
	/// Builds the plain-text body sent to the shop; each dropdown contributes the text of its
	/// selected option.
	/// </summary>
	private string CompileContent()
	{
		string content = "You received the following bid my project information:\n";
		content += "--------------------------------\n";
		// Each dropdown's value is used as an index into its options, so every dropdown needs at
		// least one option.
		content += "Industry Role: " + IndustryRoleDropdown.options[IndustryRoleDropdown.value].text + " \n";
		content += "Phone: " + PhoneContactInput.Text + " \n";
		content += "Email: " + EmailContactInput.Text + " \n";
		content += "--------------------------------\n";
		content += "Project Name: " + ProjectNameInputField.Text + " \n";
		content += "Adress: " + AddressInputField.Text + " \n";
		content += "Zip: " + ZipInputField.Text + " \n";
		content += "City: " + CityInputField.Text + " \n";
		content += "State: " + StateInputField.Text + " \n";
		content += "--------------------------------\n";
		content += "Number of Units: " + NumberOfUnitsInputField.Text + " \n";
		content += "Application: " + ApplicationDropdown.options[ApplicationDropdown.value].text + " \n";
		content += "Product Requested: " + ProductRequestedDropdown.options[ProductRequestedDropdown.value].text + " \n";
		content += "Prefab Size?: " + PrefabOrCutToSizeDropdown.options[PrefabOrCutToSizeDropdown.value].text + " \n";

		return content;
	}

	/// <summary>
	/// A failed submission keeps the form open with what the user entered, so it can be sent again.
	/// </summary>
	private void OnSubmitComplete(string ErrString, BidMyProjectAPIResult Result)
	{
		// The flag check means a result that arrives after the user started closing spawns no
		// confirmation.
		if (Result == null || ClosingDelayedForSlide)
			return;
		BidMyProjectConfirmationTemplate.Widget.Spawn(AppMaster.UIRoot);
		// This close also goes through the Closing handler, so the view slides out before it
		// actually closes.
		Close();
	}

}
