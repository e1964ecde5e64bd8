/*
 * Entry screen offering login, registration or guest access; each button closes this view, and
 * login and register then spawn their own views. On Shown it slides in with no callback. On close
 * it uses the same cancel-then-close-again pattern so a slide-out can play first.
 */
using System;
using Pelnoria.ComponentModel;
using Pelnoria.MagicAutoLinker;
using Pelnoria.WindowsAndWidgets;
using Pelnoria.WindowsAndWidgets.Forms;
using UnityEngine;

internal class WelcomeView: Window
{
  [SerializeField]
  [AutoLink]
  private Button LoginButton;
  [SerializeField]
  [AutoLink]
  private Button RegisterButton;
  [SerializeField]
  [AutoLink]
  private Button GuestButton;
  /// <summary>
  /// Lets the second Close, issued after the slide-out, pass through.
  /// </summary>
  private bool ClosingDelayedForSlide;

  protected WelcomeView(WidgetDriver Driver): base(Driver)
  {
    this.Initialized += new EventHandler(this.WelcomeView_Initialized);
    this.Shown += new EventHandler(this.WelcomeView_Shown);
    this.Closing += new WindowClosingEventHandler(this.WelcomeView_Closing);
  }

  public static WelcomeView Construct()
  {
    // Spawns a new instance from the app's template under the UI root.
    return (WelcomeView)AppMaster.WelcomeViewTemplate.Spawn(AppMaster.UIRoot);
  }

  private void WelcomeView_Initialized(object Sender, EventArgs E)
  {
    this.RegisterButton.Click += new EventHandler(this.RegisterButton_Click);
    this.LoginButton.Click += new EventHandler(this.LoginButton_Click);
    this.GuestButton.Click += new EventHandler(this.GuestButton_Click);
  }

  private void WelcomeView_Shown(object Sender, EventArgs E)
  {
    MainView.SlideHorizontal(this, true, false, null);
  }

  /// <summary>
  /// Cancels the first close request and slides out, calling Close again when the slide finishes.
  /// </summary>
  private void WelcomeView_Closing(object Sender, WindowClosingEventArgs E)
  {
    if (this.ClosingDelayedForSlide)
      return;

    E.Cancel = true;
    this.ClosingDelayedForSlide = true;
    MainView.SlideHorizontal(this, false, false, new Action(this.Close));
  }

  /// <summary>
  /// Guests just leave this screen; no other view is opened here.
  /// </summary>
  private void GuestButton_Click(object Sender, EventArgs E)
  {
    this.Close();
  }

  private void RegisterButton_Click(object Sender, EventArgs E)
  {
    // Close is requested before the next view is spawned, so both slides start together.
    this.Close();
    RegisterView.Construct();
  }

  private void LoginButton_Click(object Sender, EventArgs E)
  {
    this.Close();
    LoginView.Construct();
  }
}
