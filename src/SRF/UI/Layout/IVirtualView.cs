namespace SRF.UI.Layout
{
    /// <summary>Defines a virtual view component</summary>
    public interface IVirtualView
    {
        /// <summary>Called when the virtual view is to represent a certain data object</summary>
        void SetDataContext(object data);
    }
}
