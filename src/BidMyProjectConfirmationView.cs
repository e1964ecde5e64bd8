/*
 * Shows a confirmation view whose continue button switches to the Home tab and then closes the
 * view. Every close clears the Destroy flag, so the view is kept rather than destroyed.
 */
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;
using UnityEngine.UI;
using System;

using Button = UnityEngine.UI.Button;

internal class BidMyProjectConfirmationView : ViewWithHeader
{
	public Button ContinueShoppingButton { get; set; }

	protected BidMyProjectConfirmationView(WidgetDriver Driver)
		: base(Driver)
	{
		Initialized += Screen_Initialized;
		Closing += Screen_Closing;
	}

	private static void Screen_Closing(object Sender, WindowClosingEventArgs E)
	{
		E.Destroy = false;
	}

	private void Screen_Initialized(object Sender, EventArgs E)
	{
		ContinueShoppingButton.onClick.AddListener(ContinueShoppingButton_Click);
	}
	private void ContinueShoppingButton_Click()
	{
		TabBar.ShowTab(MainView.Tab.Home);
		Close();
	}


}
