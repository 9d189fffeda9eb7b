namespace JalleTra.Minigame
{
    /// <summary>
    /// Interface for object that can be reset.
    /// </summary>
    public interface IResettable
    {
        /// <summary>
        /// Returns the object to its initial state.
        /// </summary>
        void Reset();
    }
}
