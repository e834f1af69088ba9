namespace BelmeZa.CommonInterface.Common
{
    /// <summary>
    /// A component whose work ends some frames after it is created; a launcher waits on every
    /// IDelayedAction of an instance before it goes on to the next object.
    /// </summary>
    public interface IDelayedAction
    {
        /// <summary>
        /// True once the work has ended well.
        /// </summary>
        bool IsCompleted { get; }

        /// <summary>
        /// True once the work has failed; the launcher logs it and goes on.
        /// </summary>
        bool ErrorFound { get; }
    }
}
