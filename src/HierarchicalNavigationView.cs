/*
 * Base for views that open a next view in a chain and keep a link to it in NextView. A cancelled
 * close of the next view drops that link and unsubscribes from it. A cancel can also be pushed
 * down the whole chain.
 */
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;


internal abstract class HierarchicalNavigationView : ViewWithHeader
{
	protected Window NextView;

	protected HierarchicalNavigationView(WidgetDriver Driver)
		: base(Driver) { }

	protected void NextView_Closing(object Sender, WindowClosingEventArgs E)
	{
		if (NextView == null)
			return;

		var senderWindow = (Window)Sender;

		if (senderWindow.DialogResult == DialogResult.Cancel)
		{
			NextView.Closing -= NextView_Closing;
			NextView = null;
		}
	}

	internal void SetDialogResultToCancelForNavigationChain()
	{
		DialogResult = DialogResult.Cancel;

		if (NextView == null)
			return;

		if (NextView is HierarchicalNavigationView)
			((HierarchicalNavigationView)NextView).SetDialogResultToCancelForNavigationChain();

		else
			NextView.DialogResult = DialogResult.Cancel;
	}
}
