/*
 * A serialized asset of window appearance settings in which every property falls back to the
 * matching field of Defaults.Skin when it has no value of its own. Color and the image type are
 * value types with no null to mark absence, so each pairs with a HasValue flag that its setter
 * sets. Every setter first calls ValidateNotReadOnly, and the asset that is Defaults.Skin marks
 * itself read-only when enabled, so assigning to it throws.
 */
#pragma warning disable IDE0032

namespace Pelnoria.WindowsAndWidgets.Forms
{
    using Pelnoria.ComponentModel;
    using System;
    using UnityEngine;
    using UI = UnityEngine.UI;

    public class Skin : ScriptableObject
    {
        #region Fields

        [SerializeField]
        WidgetDriver _WindowFrame;

        [SerializeField]
        Color _BackgroundColor;
        [SerializeField]
        bool _BackgroundColorHasValue;
        [SerializeField]
        Sprite _BackgroundImage;
        [SerializeField]
        UI.Image.Type _BackgroundImageType;
        [SerializeField]
        bool _BackgroundImageTypeHasValue;

        bool IsReadOnly;

        #endregion

        #region Properties

        public WindowFrame WindowFrame
        {
            // The frame is stored as its driver; a missing driver, or one whose widget is not a
            // WindowFrame, falls through to the default skin's frame, which can itself be null.
            get => _WindowFrame?.Widget as WindowFrame ?? Defaults.Skin._WindowFrame?.Widget as WindowFrame;
            set { ValidateNotReadOnly(); _WindowFrame = value?.Driver; }
        }

        public Color BackgroundColor
        {
            get => !_BackgroundColorHasValue ? Defaults.Skin._BackgroundColor : _BackgroundColor;
            set { ValidateNotReadOnly(); _BackgroundColor = value; _BackgroundColorHasValue = true; }
        }
        public Sprite BackgroundImage
        {
            get => _BackgroundImage ?? Defaults.Skin._BackgroundImage;
            set { ValidateNotReadOnly(); _BackgroundImage = value; }
        }
        public UI.Image.Type BackgroundImageType
        {
            get => !_BackgroundImageTypeHasValue ? Defaults.Skin._BackgroundImageType : _BackgroundImageType;
            set { ValidateNotReadOnly(); _BackgroundImageType = value; _BackgroundImageTypeHasValue = true; }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Evaluated on each enable, so only the instance that Defaults.Skin currently refers to is
        /// locked.
        /// </summary>
        void OnEnable() => IsReadOnly = Defaults.Skin == this;

        #endregion

        #region Functions

        void ValidateNotReadOnly()
        {
            if (IsReadOnly)
                throw new InvalidOperationException(WindowsAndWidgets.Strings.DefaultValuesCantBeModified);
        }

        #endregion
    }
}
