/*
 * Hosts the tabbed shell. A TabBar is built in TabBarArea on Initialized, and one Window per Tab
 * is spawned lazily into MainArea, cached in Tabs and shown one at a time by ShowTab. ShowTab
 * stores in the static TabSlideDirectionIsLeft whether the new tab comes later in the Tab order,
 * and SlideTabHorizontal reads it to pick the slide direction. The static slide and zoom helpers
 * hide a Control through its CanvasGroup, then animate it with LeanTween inside a Framer.Wait
 * callback.
 */
using System.Linq;
using Pelnoria;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.Waitress;
using Pelnoria.WindowsAndWidgets.Forms;
using IO.Swagger.Model;
using UnityEngine;

internal class MainView : Window
{
    internal enum Tab { Home, Offers, OrderHistory, Favorites, ShoppingCart }
    protected MainView(WidgetDriver Driver) : base(Driver)
    {
        Initialized += MainView_Initialized;
        Shown += MainView_Shown;
        Closing += MainView_Closing;
    }
    /// <summary>
    /// Null until the first ShowTab, and true when the last switch went to a later Tab value.
    /// SlideTabHorizontal treats null the same as true.
    /// </summary>
    private static bool? TabSlideDirectionIsLeft;
    [AutoLink, SerializeField]
    private Transform MainArea;
    [AutoLink, SerializeField]
    private Transform TabBarArea;
    private readonly System.Collections.Generic.Dictionary<Tab, Window> Tabs = new System.Collections.Generic.Dictionary<Tab, Window>();
    private TabBar TabBar;
    internal static Tab? CurrentTab { get; private set; }
    public static MainView Construct()
    {
        return (MainView)AppMaster.MainViewTemplate.Spawn(AppMaster.UIRoot);
    }
    internal static void SlideTabHorizontal(Control Control, bool In, System.Action Done = null)
    {
        CanvasGroup CanvasGroup = Control.Driver.GetComponent<CanvasGroup>();
        // Only an entering view is made invisible before the callback moves it to StartX.
        if (In) CanvasGroup.alpha = 0;
        new Framer().Wait(Control.Driver, true, delegate
        {
            CanvasGroup.alpha = 1;
            // Moving to a later tab enters from the right. For example, Home to Favorites sets the
            // flag true, so StartX is 1000 and the new view moves from 1000 to 0. When sliding
            // out, ExitX is -1000, so the old view leaves on the opposite side.
            int StartX = (TabSlideDirectionIsLeft == null || TabSlideDirectionIsLeft.Value) ? 1000 : -1000;
            int EndX = 0;
            if (!In)
            {
                int ExitX = -StartX;
                StartX = EndX;
                EndX = ExitX;
            }
            Control.Driver.transform.SetLocalPositionX(StartX);
            LTDescr Move = LeanTween.moveLocalX(Control.Driver.gameObject, EndX, 0.3f).setEase(LeanTweenType.easeOutCubic);
            if (Done != null) Move.setOnComplete(Done);
        });
    }
    internal static void SlideHorizontal(Control Control, bool In, bool FromRight, System.Action Done = null)
    {
        CanvasGroup CanvasGroup = Control.Driver.GetComponent<CanvasGroup>();
        if (In) CanvasGroup.alpha = 0;
        new Framer().Wait(Control.Driver, true, delegate
        {
            CanvasGroup.alpha = 1;
            int StartX = FromRight ? 1242 : -1242;
            int EndX = 0;
            if (!In)
            {
                // Unlike SlideTabHorizontal, an exit leaves by the side it came from. With
                // FromRight true, sliding in moves from 1242 to 0 and sliding out moves from 0 to
                // 1242.
                int ExitX = StartX;
                StartX = EndX;
                EndX = ExitX;
            }
            Control.Driver.transform.SetLocalPositionX(StartX);
            LTDescr Move = LeanTween.moveLocalX(Control.Driver.gameObject, EndX, 0.3f).setEase(LeanTweenType.easeOutCubic);
            if (Done != null) Move.setOnComplete(Done);
        });
    }
    internal static void SlideVertical(Control Control, bool In, System.Action Done = null)
    {
        CanvasGroup CanvasGroup = Control.Driver.GetComponent<CanvasGroup>();
        if (In) CanvasGroup.alpha = 0;
        new Framer().Wait(Control.Driver, true, delegate
        {
            CanvasGroup.alpha = 1;
            // The current Y is the resting place, so the view enters from Y plus 1100 and exits
            // back there.
            float EndY = Control.Driver.transform.localPosition.y;
            float StartY = EndY + 1100;
            if (!In)
            {
                float ExitY = StartY;
                StartY = EndY;
                EndY = ExitY;
            }
            Control.Driver.transform.SetLocalPositionY(StartY);
            LeanTween.moveLocalY(Control.Driver.gameObject, EndY, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(delegate
            {
                // After the swap, StartY holds the resting Y. The exited view is put back in
                // place, so the next slide-in reads the right EndY from localPosition.
                if (!In) Control.Driver.transform.SetLocalPositionY(StartY);
                Done?.Invoke();
            });
        });
    }
    internal static void ZoomControl(Control Control)
    {
        CanvasGroup CanvasGroup = Control.Driver.GetComponent<CanvasGroup>();
        CanvasGroup.alpha = 0;
        Control.Driver.transform.SetLocalPositionX(0);
        new Framer().Wait(Control.Driver, true, delegate
        {
            CanvasGroup.alpha = 1;
            Control.Driver.transform.localScale = Vector3.zero;
            LeanTween.scale(Control.Driver.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutCubic);
        });
    }

    public WidgetDriver FavoriteListTemplate { get; set; }
    public WidgetDriver ShoppingCartTemplate { get; set; }
    public WidgetDriver OrderHistoryTemplate { get; set; }
    private void MainView_Closing(System.Object Sender, WindowClosingEventArgs E)
    {
        // The main view itself is not closed here; the request is handed to
        // AppMaster.CloseTopMostView for MainArea instead.
        E.Cancel = true;
        AppMaster.CloseTopMostView(MainArea);
    }
    private void MainView_Initialized(System.Object Sender, System.EventArgs E)
    {
        TabBar = global::TabBar.Construct(this, TabBarArea);
        TabBar.Driver.gameObject.SetActive(true);
    }
    private void MainView_Shown(System.Object Sender, System.EventArgs E)
    {
        TabBar.PerformClickOnHomeButton();
    }
    private void CloseAllTabs()
    {
        // Only windows whose GameObject is active are closed, so tabs that are already hidden are
        // left alone.
        foreach (Window Tab in Tabs.Values.Where(Tab => Tab.Driver.gameObject.activeSelf)) Tab.Close();
    }
    internal void ShowTab(Tab Value)
    {
        // Reselecting the shown tab does nothing. While CurrentTab is null the equality is false,
        // so the first call goes ahead.
        if (Value == CurrentTab) return;
        // This is a lifted comparison on the nullable: it is false when CurrentTab is null and
        // otherwise follows Tab declaration order, with Home lowest and ShoppingCart highest. As a
        // result the first tab slides in from the left.
        TabSlideDirectionIsLeft = Value > CurrentTab;

        CloseAllTabs();
        Window Tab;
        Tabs.TryGetValue(Value, out Tab);
        if (Tab == null) Tab = CreateTab(Value);
        CurrentTab = Value;
        Tab.Show();
    }

    private Window CreateTab(Tab Value)
    {
        Window NewTab;
        // Home and Offers come from their Construct factories. The other three spawn from
        // templates on this view, which must be set before those tabs first open.
        switch (Value)
        {
            case Tab.Home:
                NewTab = HomeView.Construct(MainArea);
                break;
            case Tab.Offers:
                NewTab = ProductList.Construct(MainArea);
                break;
            case Tab.Favorites:
                NewTab = (Window)FavoriteListTemplate.Widget.Spawn(MainArea);
                break;
            case Tab.ShoppingCart:
                NewTab = (Window)ShoppingCartTemplate.Widget.Spawn(MainArea);
                break;
            case Tab.OrderHistory:
                NewTab = (Window)OrderHistoryTemplate.Widget.Spawn(MainArea);
                break;
            default:
                throw new System.NotImplementedException();
        }
        Tabs.Add(Value, NewTab);
        return NewTab;
    }
    /// <summary>
    /// Requires that ShowTab has already created the Home tab; otherwise the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    internal void GoToHomeTabRoot()
    {
        ((HomeView)Tabs[Tab.Home]).GoToRoot();
    }
}
