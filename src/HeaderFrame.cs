/*
 * Provides the header frame drawn around a view: a logo or a title label, plus a share button.
 * SetTitle and EnableShare are called from outside to change what it shows. Clicking share logs an
 * analytics event and opens the share view. Its Internals hook the framework's Initializing step,
 * which hides the share button in play mode until sharing is turned on.
 */
using UnityEngine;
using UnityEngine.UI;

using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.MagicAutoLinker;

using TMPro;

using System.Diagnostics.CodeAnalysis;

using Button = UnityEngine.UI.Button;


[SuppressMessage("ReSharper", "PartialTypeWithSinglePart"), SuppressMessage("ReSharper", "NotResolvedInText")]
internal class HeaderFrame : WindowFrame, IInternalsProvider
{
	[AutoLink, SerializeField]
	private Image LogoImage;

	[AutoLink, SerializeField]
	private TextMeshProUGUI TitleLabel;

	[AutoLink, SerializeField]
	private Button ShareButton;

	private readonly BaseClassExplicitInterfaceInvoker<HeaderFrame> BaseInvoker
		= new BaseClassExplicitInterfaceInvoker<HeaderFrame>();

	protected HeaderFrame(WidgetDriver Driver)
		: base(Driver)
	{

	}

	private void HeaderFrame_Initializing()
	{
		// Outside play mode the button is left as it is.
		if (!Application.isPlaying) return;
		ShareButton.gameObject.SetActive(false);
	}

	internal void SetTitle(string Value)
	{
		// A null, empty or whitespace title shows the logo in its place and hides the label.
		bool titleIsBlank = string.IsNullOrWhiteSpace(Value);
		LogoImage.gameObject.SetActive(titleIsBlank);
		TitleLabel.gameObject.SetActive(!titleIsBlank);
		TitleLabel.text = Value;
	}

	internal void EnableShare(bool ShouldEnable)
	{
		ShareButton.gameObject.SetActive(ShouldEnable);

		if (ShouldEnable)
			ShareButton.onClick.AddListener(ShareButton_OnClick);
	}

	private static void ShareButton_OnClick()
	{
		AppMaster.LogGoogleAnalyticsEvent(new EventHitBuilder()
				.SetEventCategory("Actions")
				.SetEventAction("Share Initiated"));
		ShareView.Construct();
	}

	#region Internals

	object IInternalsProvider.ConstructInternals()
	{
		return new Internals(this);
	}
	void IInternalsProvider.SetInternals(object Value)
	{
		// An explicit interface member can't be called through base, so BaseInvoker passes the
		// value on to the base class's SetInternals.
		BaseInvoker.Invoke(this, "SetInternals", Value);
	}

	[SuppressMessage("ReSharper", "CheckNamespace")]
	protected new class Internals : WindowFrame.Internals
	{
		public Internals(HeaderFrame Owner)
			: base(Owner)
		{
			// Subscribes HeaderFrame_Initializing to the base internals' Initializing event for
			// this owner.
			base.Initializing += Owner.HeaderFrame_Initializing;
		}
	}

	#endregion
}
