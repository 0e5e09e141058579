namespace SRF.Service
{
    /// <summary>
    /// Services expose readiness here so callers can wait before using loaded data.
    /// </summary>
    public interface IAsyncService
    {
        /// <summary>Indicates whether this service has loaded its data, and is considered ready to use.</summary>
        bool IsLoaded { get; }
    }
}
