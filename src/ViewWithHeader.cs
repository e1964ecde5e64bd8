/*
 * Base for views that show a HeaderFrame, pushing the view's Title and its EnableSharing choice
 * into that frame. Both are tracked by dirty flags that start set. The Updating hook retries them
 * each update until the frame is a HeaderFrame, then clears them. Showing the view logs a screen
 * view with its title, and closing it unloads unused assets. Subclasses can also start a coroutine
 * that waits for TokenRefreshFailed and then sends the user to login.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.MagicAutoLinker;

using UnityEngine;
using UnityEngine.UI;

[SuppressMessage("ReSharper", "PartialTypeWithSinglePart"), SuppressMessage("ReSharper", "NotResolvedInText")]
internal abstract class ViewWithHeader : Window, IInternalsProvider
{
	private readonly BaseClassExplicitInterfaceInvoker<ViewWithHeader> BaseInvoker
		= new BaseClassExplicitInterfaceInvoker<ViewWithHeader>();

	private bool TitleDirty = true, ShareDirty = true;

	protected ViewWithHeader(WidgetDriver Driver)
		: base(Driver)
	{
		Shown += ViewWithHeader_Shown;
		Closed += ViewWithHeader_Closed;
	}

	public string Title
	{
		get { return _Title; }
		set
		{
			_Title = value;
			TitleDirty = true;
			// While the driver deserializes, the frame may not exist yet, so the title is left dirty
			// and is applied on the next update.
			if (Driver.SerializationState == SerializationState.None)
				SetHeaderTitle();
		}
	}
	private string _Title;


	private void ViewWithHeader_Shown(object Sender, EventArgs E)
	{
		LogScreenView();
	}

	protected virtual void LogScreenView()
	{
		AppMaster.LogGoogleAnalyticsScreen(Title);
	}

	private static void ViewWithHeader_Closed(object Sender, EventArgs E)
	{
		Resources.UnloadUnusedAssets();
	}

	private void ViewWithHeader_Updating()
	{
		if (Application.isPlaying)
		{
			if (TitleDirty)
				SetHeaderTitle();
			if (ShareDirty)
				ConfigureSharing();
		}

		// After its own work the hook raises the nested Internals' Updating event, so handlers
		// added there run every update, whether or not the app is playing.
		_Internals.OnUpdating();
	}

	private void SetHeaderTitle()
	{
		// With no HeaderFrame yet, TitleDirty stays set and the next update tries again.
		var headerFrame = _Internals.Frame as HeaderFrame;
		if (headerFrame != null)
		{
			headerFrame.SetTitle(_Title);
			TitleDirty = false;
		}
	}

	private void ConfigureSharing()
	{
		var headerFrame = _Internals.Frame as HeaderFrame;
		if (headerFrame != null)
		{
			headerFrame.EnableShare(EnableSharing);
			ShareDirty = false;
		}
	}

	protected bool TokenRefreshFailed;
	/// <summary>
	/// ConfigureSharing reads this while ShareDirty is set, so a subclass should set it before the
	/// first update that finds the frame.
	/// </summary>
	protected bool EnableSharing = false;

	[SuppressMessage("ReSharper", "CheckNamespace")]
	protected new class Internals : Window.Internals
	{
		public Internals(ViewWithHeader Owner)
			: base(Owner)
		{
			// Hooks the base internals' Updating event. The overriding Updating event below is a
			// separate event, raised from OnUpdating.
			base.Updating += Owner.ViewWithHeader_Updating;
		}

		protected override event Action Updating;
		internal void OnUpdating()
		{
			if (Updating == null)
				return;

			Updating();
		}
	}

	#region Internals

	object IInternalsProvider.ConstructInternals()
	{
		return new Internals(this);
	}
	void IInternalsProvider.SetInternals(object Value)
	{
		// Keeps the internals so SetHeaderTitle and ConfigureSharing can reach the frame.
		_Internals = (Internals)Value;
		BaseInvoker.Invoke(this, "SetInternals", Value);
	}

	private Internals _Internals;

	#endregion

	private IEnumerator CheckTokenRefreshFailed()
	{
		// Polls once per frame until a subclass sets TokenRefreshFailed, then clears the flag and
		// redirects to login once.
		while (!TokenRefreshFailed)
			yield return null;

		TokenRefreshFailed = false;

		AppMaster.RedirectUserToLogin();
	}

	protected void StartTokenRefreshCheck()
	{
		Driver.StartCoroutine(CheckTokenRefreshFailed());
	}

}
