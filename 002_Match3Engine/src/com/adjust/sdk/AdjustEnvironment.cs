namespace com.adjust.sdk
{
    /// <summary>
    /// Adjust environment.
    /// </summary>
    public enum AdjustEnvironment
    {
        /// <summary>
        /// Sandbox environment.
        /// </summary>
        Sandbox,

        /// <summary>
        /// Production Environment.
        /// </summary>
        Production,
    }
}
