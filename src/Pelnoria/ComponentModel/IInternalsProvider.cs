namespace Pelnoria.ComponentModel
{
    /// <summary>
    /// Lets each class of a widget hierarchy construct its own Internals and hand them to the
    /// classes below it.
    /// </summary>
    public interface IInternalsProvider
    {
        object ConstructInternals();

        void SetInternals(object Value);
    }
}
