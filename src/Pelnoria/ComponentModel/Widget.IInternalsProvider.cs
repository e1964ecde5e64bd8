/*
 * The Widget constructor calls these to build an Internals for this widget and store it.
 */
namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
       object IInternalsProvider.ConstructInternals()
       {
           return new Internals(this);
       }

        void IInternalsProvider.SetInternals(object Value)
       {
           _Internals = (Internals)Value;
       }
    }
}
