namespace BelmeZa
{
    ///<summary>
    /// Abstract class to make a component able to show an error...
    /// </summary>
    public abstract class ObsoleteComponent : UnityBehaviour{
        /// <summary>
        /// Each derived component supplies the error text it shows.
        /// </summary>
        public abstract string Message{ get; }
    }
}
