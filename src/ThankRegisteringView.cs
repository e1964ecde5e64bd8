/*
 * Post-registration screen spawned from a template under the UI root. Both buttons close it, and
 * the profile button also builds the user profile view.
 */
using System;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;
using ButtonRounded = Pelnoria.WindowsAndWidgets.Forms.Button;
using UnityEngine;

class ThankRegisteringView : ViewWithHeader
{
	[AutoLink, SerializeField]
	private ButtonRounded CompleteProfileButton;
	[AutoLink, SerializeField]
	private ButtonRounded ExploreButton;

	protected ThankRegisteringView(WidgetDriver Driver) : base(Driver)
	{
		Initialized += ThankRegisteringView_Initialized;
	}
	
	public static ThankRegisteringView Construct()
	{
		// The cast relies on the app-wide template spawning a ThankRegisteringView.
		return (ThankRegisteringView)AppMaster.ThankRegisteringViewTemplate.Spawn(AppMaster.UIRoot);
	}

	private void ThankRegisteringView_Initialized(object Sender, EventArgs E)
	{
		CompleteProfileButton.Click += CompleteProfileButton_Click;
		ExploreButton.Click += ExploreButton_Click;
	}

	private void ExploreButton_Click(object Sender, EventArgs E)
	{
		Close();
	}

	private void CompleteProfileButton_Click(object Sender, EventArgs E)
	{
		Close();
		// The profile view is built after this view has been asked to close, so it opens as a
		// separate view.
		UserProfileView.Construct();
	}
}
