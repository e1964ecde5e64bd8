using Pelnoria.ComponentModel;
using System;
using UnityEngine;



namespace Pelnoria.WindowsAndWidgets.Forms.Layout
{
    /// <summary>
    /// The base interface for all arranged elements (containers or windows and widgets). This
    /// interface defines functions for setting and getting the bounds of the element and for
    /// performing its layout.
    /// </summary>
    internal interface IArrangedElement : IWidget, IDisposable
    {

        /// <summary>
        /// Retrieves the size of a rectangular area into which a control can be fitted.
        /// </summary>
        /// <param name="ProposedSize">
        /// The custom-sized area for a control.
        /// </param>
        /// <returns>
        /// An ordered pair of type Vector2 representing the width and height of a rectangle.
        /// </returns>
        Vector2 GetPreferredSize(Vector2 ProposedSize);

        /// <summary>
        /// Forces a re-calculation of the layout of the element.
        /// </summary>
        /// <param name="AffectedElement">
        /// The element affected by the layout change.
        /// </param>
        /// <param name="PropertyName">
        /// The layout property that has been changed.
        /// </param>
        void PerformLayout(IArrangedElement AffectedElement, string PropertyName);

        /// <summary>
        /// Sets the bounds of the element.
        /// </summary>
        /// <param name="Bounds">
        /// A rectangle representing the bounds of the element.
        /// </param>
        /// <param name="Specified">
        /// A bitwise combination of the BoundsSpecified values, defining which values from the
        /// Bounds are used to arrange the element.
        /// </param>
        void SetBounds(Rect Bounds, BoundsSpecified Specified);

        /// <summary>
        /// Gets the dimensions of the element.
        /// </summary>
        /// <value>
        /// A Rect representing the bounds of the element.
        /// </value>
        Rect Bounds { get; }

        /// <summary>
        /// Gets the collection of child elements.
        /// </summary>
        /// <value>
        /// An ArrangedElementCollection representing the collection of child elements.
        /// </value>
        ArrangedElementCollection Children { get; }

        /// <summary>
        /// Gets the container of the element.
        /// </summary>
        /// <value>
        /// An IArrangedElement that contains the element.
        /// </value>
        IArrangedElement Container { get; }

        /// <summary>
        /// Gets the dimensions of the display area of the element.
        /// </summary>
        /// <value>
        /// A Rect representing the display rectangle of the element.
        /// </value>
        Rect DisplayRectangle { get; }

        /// <summary>
        /// Gets a value indicating whether the element participates in layouts in its container.
        /// </summary>
        /// <value>
        /// true if the element is included in the layout of the container; otherwise, false.
        /// </value>
        bool ParticipatesInLayout { get; }

        /// <summary>
        /// Gets an object that contains properties and their values for this element.
        /// </summary>
        /// <value>
        /// A PropertyStore holding the properties of the element.
        /// </value>
        PropertyStore Properties { get; }
    }
}
