/*
 * Drives the bottom tab bar of five buttons, tinting the selected tab's icon and showing a badge
 * with the number of cart entries. The most recently constructed bar is kept in a static Instance,
 * so the static ShowTab and ShowHomeTabRoot act on it and pass the chosen tab to its MainView
 * owner. Construct spawns the bar from a template and sets that owner, which must happen before
 * any tab is shown. Button and cart subscriptions are made in the framework's Initializing step,
 * and the cart one is removed on dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.MagicAutoLinker;


using UnityEngine;
using UnityEngine.UI;

using TMPro;


using System.Collections.Specialized;

using Button = Pelnoria.WindowsAndWidgets.Forms.Button;


[SuppressMessage("ReSharper", "PartialTypeWithSinglePart"), SuppressMessage("ReSharper", "NotResolvedInText")]
internal class TabBar : Control, IInternalsProvider
{

	/// <summary>
	/// Set in the constructor, so a later bar replaces an earlier one here.
	/// </summary>
	private static TabBar Instance;

	[AutoLink, SerializeField]
	private Button HomeButton, OffersButton, OrderHistoryButton, FavoritesButton, ShoppingCartButton;

	[AutoLink, SerializeField]
	private Image HomeButtonImage, OffersButtonImage, OrderHistoryButtonImage, FavoritesButtonImage, ShoppingCartButtonImage;

	[AutoLink, SerializeField]
	private GameObject ShoppingCartButtonNotification;

	[AutoLink, SerializeField]
	private TextMeshProUGUI ShoppingCartButtonNotificationText;


	private readonly BaseClassExplicitInterfaceInvoker<TabBar> BaseInvoker
		= new BaseClassExplicitInterfaceInvoker<TabBar>();

	private MainView Owner;

	protected TabBar(WidgetDriver Driver) : base(Driver)
	{
		Instance = this;

		Disposed += TabBar_Disposed;
	}

	public Color SelectedButtonColor { get; set; }

	public static TabBar Construct(MainView Owner, Transform ParentTransform)
	{
		var instance = (TabBar)AppMaster.TabBarTemplate.Spawn(ParentTransform);
		instance.Owner = Owner;
		return instance;
	}

	internal static void ShowTab(MainView.Tab Tab)
	{
		Instance.HighlightButton(Tab);
		Instance.Owner.ShowTab(Tab);
	}

	private void TabBar_Initializing()
	{
		// Edit mode and the template copy get no subscriptions; only spawned bars in play mode
		// react to clicks and cart changes.
		if (!Application.isPlaying || IsTemplate) return;

		HomeButton.Click += TabButton_Click;
		OffersButton.Click += TabButton_Click;
		OrderHistoryButton.Click += TabButton_Click;
		FavoritesButton.Click += TabButton_Click;
		ShoppingCartButton.Click += TabButton_Click;

		((INotifyCollectionChanged)Singleton<DataLayer>.Instance.Cart.Entries).CollectionChanged += CartEntries_CollectionChanged;
		// The handler ignores its arguments, so calling it with nulls syncs the badge with the
		// cart as it stands at start.
		CartEntries_CollectionChanged(null, null);
	}

	private void TabBar_Disposed(object Sender, EventArgs E)
	{
		((INotifyCollectionChanged)Singleton<DataLayer>.Instance.Cart.Entries).CollectionChanged -= CartEntries_CollectionChanged;
	}

	private void CartEntries_CollectionChanged(object Sender, NotifyCollectionChangedEventArgs E)
	{
		// Counts entries, not summed amounts: two products with amounts 3 and 1 give a badge of 2.
		int itemCount = Singleton<DataLayer>.Instance.Cart.Entries.Count;
		ShoppingCartButtonNotification.SetActive(itemCount > 0);
		ShoppingCartButtonNotificationText.text = itemCount.ToString();
	}

	internal void PerformClickOnHomeButton()
	{
		// Passing HomeButton as the sender runs the same path as a real tap, including the return
		// to the home root when Home is already current.
		TabButton_Click(HomeButton, null);
	}

	private void TabButton_Click(object Sender, EventArgs E)
	{
		MainView.Tab tab;
		// Maps the clicked button to its tab. Any sender that matches none of the first four
		// buttons, ShoppingCartButton included, selects the shopping cart tab.
		if (Sender == HomeButton)
		{
			tab = MainView.Tab.Home;
			// Tapping Home while already on Home returns to the root of the home tab before
			// ShowTab runs.
			if (MainView.CurrentTab == MainView.Tab.Home)
				Instance.Owner.GoToHomeTabRoot();
		}

		else if (Sender == OffersButton)
			tab = MainView.Tab.Offers;

		else if (Sender == OrderHistoryButton)
			tab = MainView.Tab.OrderHistory;

		else if (Sender == FavoritesButton)
			tab = MainView.Tab.Favorites;

		else
			tab = MainView.Tab.ShoppingCart;

		ShowTab(tab);
	}

	internal static void ShowHomeTabRoot()
	{
		// Switches tab only when needed, then always returns the home tab to its root.
		if (MainView.CurrentTab != MainView.Tab.Home) ShowTab(MainView.Tab.Home);
		Instance.Owner.GoToHomeTabRoot();
	}

	private void HighlightButton(MainView.Tab Value)
	{
		// The icon matching the tab gets SelectedButtonColor and every other icon is reset to
		// white, so no earlier selection stays tinted.
		HomeButtonImage.color = Value == MainView.Tab.Home ? SelectedButtonColor : Color.white;
		OffersButtonImage.color = Value == MainView.Tab.Offers ? SelectedButtonColor : Color.white;
		OrderHistoryButtonImage.color = Value == MainView.Tab.OrderHistory ? SelectedButtonColor : Color.white;
		FavoritesButtonImage.color = Value == MainView.Tab.Favorites ? SelectedButtonColor : Color.white;
		ShoppingCartButtonImage.color = Value == MainView.Tab.ShoppingCart ? SelectedButtonColor : Color.white;
	}


	#region Internals

	[SuppressMessage("ReSharper", "CheckNamespace")]
	protected new class Internals : Control.Internals
	{
		public Internals(TabBar Owner)
			: base(Owner)
		{
			// Hooks TabBar_Initializing into the base internals' Initializing event.
			base.Initializing += Owner.TabBar_Initializing;
		}
	}

	object IInternalsProvider.ConstructInternals()
	{
		return new Internals(this);
	}
	void IInternalsProvider.SetInternals(object Value)
	{
		// Explicit interface members can't be reached through base, so BaseInvoker passes the
		// value to the base class's SetInternals.
		BaseInvoker.Invoke(this, "SetInternals", Value);
	}

	#endregion
}
