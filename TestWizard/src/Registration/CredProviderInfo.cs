namespace Registration
{
    /// <summary>
    /// What CredProviderManager.ExecuteDefaultAction does with the credential provider.
    /// </summary>
    public enum OperationMode
    {
        INSTALL,
        UNINSTALL,
        ENABLE,
        DISABLE
    }

    /// <summary>
    /// The action a CredProviderManager carries out next.
    /// </summary>
    public class CredProviderInfo
    {
        /// <summary>
        /// The action ExecuteDefaultAction carries out; INSTALL until set.
        /// </summary>
        public OperationMode OpMode { get; set; }
    }
}
