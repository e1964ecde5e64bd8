/*
 * Shows a share screen that slides in when shown, fills in the signed-in user's first and last
 * name, and shares a bundled PNG with a fixed message through NativeShare when the invite button
 * is pressed. The image is copied from streaming assets into persistent data only when it is
 * missing there. On Android it is read by a coroutine, and sharing runs in that coroutine's
 * callback. The Done button stays hidden until an invite is pressed. The first close is cancelled
 * so the view can slide out, and the end of the slide calls Close again.
 */
using System;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.MagicAutoLinker;
using TMPro;
using System.IO;
using ButtonRounded = Pelnoria.WindowsAndWidgets.Forms.Button;
using System.Collections;
using UnityEngine;

class ShareView : ViewWithHeader
{
	[AutoLink, SerializeField]
	private ButtonRounded InviteButton;
	[AutoLink, SerializeField]
	private ButtonRounded DoneButton;
	[AutoLink, SerializeField]
	private TMP_Text UserNameLabel;

	/// <summary>
	/// Set on the first close attempt so that the second Close, made when the slide-out finishes,
	/// is let through instead of being cancelled again.
	/// </summary>
	private bool ClosingDelayedForSlide;

	protected ShareView(WidgetDriver Driver) : base(Driver)
	{
		Initialized += ShareView_Initialized;
		Shown += ShareView_Shown;
		Showing += ShareView_Showing;
		Closing += ShareView_Closing;
	}

	public static ShareView Construct()
	{
		return (ShareView)AppMaster.ShareViewTemplate.Spawn(AppMaster.UIRoot);
	}

	private void ShareView_Initialized(object Sender, EventArgs E)
	{
		InviteButton.Click += InviteButton_Click;
		DoneButton.Click += DoneButton_Click;
	}
	
	private void ShareView_Showing(object Sender, EventArgs E)
	{
		if(Singleton<WooClient>.Instance.Authenticator.IsAuthenticated) {
			// When UserProfile is null, the null-conditional reads concatenate as empty strings,
			// and the label shows a single space.
			UserNameLabel.text = Singleton<WooClient>.Instance.Authenticator.UserProfile?.FirstName + " " + Singleton<WooClient>.Instance.Authenticator.UserProfile?.LastName;
		}
		// Hidden again on each showing, and shown only after the invite button has been pressed.
		DoneButton.Driver.gameObject.SetActive(false);
	}

	private void ShareView_Shown(object Sender, EventArgs E)
	{
		MainView.SlideHorizontal(this, true, true, null);
	}
	
	private void ShareView_Closing(object Sender, WindowClosingEventArgs E)
	{
		if (!ClosingDelayedForSlide)
		{
			E.Cancel = true;
			ClosingDelayedForSlide = true;
			MainView.SlideHorizontal(this, false, true, Close);
		}
	}

	private void DoneButton_Click(object Sender, EventArgs E)
	{
		Close();
	}

	private void InviteButton_Click(object Sender, EventArgs E)
	{
		string ShareFileLocation = Path.Combine(Application.persistentDataPath, "Image_to_share.png");

		// A copy already present in persistent data is reused, so the bundled image is copied only
		// when that file is missing.
		if (!File.Exists(ShareFileLocation)) {

			// On Android, streaming assets sit inside the app package and cannot be read with File
			// APIs, so the file is fetched with WWW instead.
			if(Application.platform == RuntimePlatform.Android) {
				Driver.StartCoroutine(SaveShareFileOnAndroid(ShareFileLocation, () => { ExcecuteShare(ShareFileLocation); }));
			}
			else {
				File.Copy(Path.Combine(Application.streamingAssetsPath, "Image_to_share.png"), Path.Combine(Application.persistentDataPath, "Image_to_share.png"));
				ExcecuteShare(ShareFileLocation);
			}
		}
		else {
			ExcecuteShare(ShareFileLocation);
		}

		// This runs right away, even while an Android share is still waiting for its file to be
		// written.
		DoneButton.Driver.gameObject.SetActive(true);

	}

	private static IEnumerator SaveShareFileOnAndroid(string ShareFileLocation, Action Callback)
	{
		string ShareFileUrl = Path.Combine(Application.streamingAssetsPath, "Image_to_share.png");
		using var WWW = new WWW(ShareFileUrl);
		// Yields until the read completes. The bytes are then written to persistent data, and the
		// callback shares that file.
		yield return WWW;

		File.WriteAllBytes(ShareFileLocation, WWW.bytes);

		Callback();
	}

	private static void ExcecuteShare(string ShareFileLocation)
	{
		NativeShare.Share("I'm using Raltaro to source and buy all my slabs and tiles and I thought you'd like it too. To download - http://download.example/app", ShareFileLocation, "http://download.example/app", "RaltaRo", "image/png");
	}
}
