namespace Pelnoria.ComponentModel
{
    /// <summary>
    /// Serialization state.
    /// </summary>
    public enum SerializationState
    {
        /// <summary>
        /// Means Serialization inactive.
        /// </summary>
        None = 0,
        /// <summary>
        /// Serializing.
        /// </summary>
        Serializing = 1,
        /// <summary>
        /// Deserializing.
        /// </summary>
        Deserializing = 2
    }
}
