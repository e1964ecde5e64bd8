namespace Pelnoria.ComponentModel
{
    /// <summary>
    /// Marks the objects of the widget component model.
    /// </summary>
    public interface IWidget
    {
    }
}
