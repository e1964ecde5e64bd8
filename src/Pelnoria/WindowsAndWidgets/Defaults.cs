/*
 * Holds the default skin and the control and window templates in a singleton scriptable asset. The
 * static constructor sets the asset name the base loads, and the static properties read through
 * Instance.
 */
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.ComponentModel;
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets
{
    public class Defaults : ProtectedSingletonScriptable<Defaults>
    {
        static Defaults()
        {
            AssetNameToLoad = $"{nameof(WindowsAndWidgets)}Defaults";
        }

        #region [ Properties ]
        [SerializeField] private Pelnoria.WindowsAndWidgets.Forms.Skin _Skin;
        [SerializeField] private WidgetDriver _ControlTemplate;
        [SerializeField] private WidgetDriver _WindowTemplate;

        public static Skin Skin => Instance._Skin;
        /// <summary>
        /// Yields null when no template is assigned or its widget is not a Control.
        /// </summary>
        public static Control ControlTemplate => Instance._ControlTemplate?.Widget as Control;
        public static Window WindowTemplate => Instance._WindowTemplate?.Widget as Window;

        #endregion
    }
}
