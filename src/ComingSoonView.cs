/*
 * Placeholder view with no behaviour of its own; Construct spawns it from the AppMaster template
 * under the UI root, and HomeView opens it for categories that are switched off.
 */
using Pelnoria.WindowsAndWidgets.Forms;
using TMPro;
using UnityEngine;

internal class ComingSoonView : ViewWithHeader
{
    protected ComingSoonView(Pelnoria.ComponentModel.WidgetDriver Driver) : base(Driver)
    {
    }

    public static ComingSoonView Construct()
    {
        return (ComingSoonView)AppMaster.ComingSoonViewTemplate.Spawn(AppMaster.UIRoot);
    }
}
