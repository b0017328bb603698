namespace TelroTo.OnlineServiceProxy.Models.Updates
{
    /// <summary>
    /// Ordered by rising urgency, with None as 0.
    /// </summary>
    public enum UpdateSeverity
    {
        None = 0,
        Optional,
        Recommended,
        Critical
    }

    /// <summary>
    /// Codes follow ProductType, but Security Center is split into SecurityCenterSr and
    /// SecurityCenterCu, and there is no self updater entry. The converter matches these names
    /// case-insensitively.
    /// </summary>
    public enum UpdateType
    {
        None = 0,
        //Lantedor
        /// <summary>
        /// Lantedor Update Service
        /// </summary>
        LantedorUpdateService = 100000,

        //Lantedor Products
        /// <summary>
        /// System Availability Monitor
        /// </summary>
        SystemAvailabilityMonitor = 200000,

        //Security Center
        /// <summary>
        /// Security Center (older than 5.12)
        /// </summary>
        SecurityCenterSr = 300000,

        /// <summary>
        /// Security Center (5.12)
        /// </summary>
        SecurityCenterCu = 300001,

        /// <summary>
        /// Security Center Software Development Kit
        /// </summary>
        SecurityCenterSdk = 400000,

        /// <summary>
        /// Security Center Mobile Server
        /// </summary>
        SecurityCenterMobile = 500000,

        /// <summary>
        /// Patroller
        /// </summary>
        Patroller = 600000,

        /// <summary>
        /// Talrorix
        /// </summary>
        Talrorix = 700000,

        /// <summary>
        /// Decision support system
        /// </summary>
        DecisionSupportSystem = 800000,

        //Microsoft
        /// <summary>
        /// Microsoft Windows
        /// </summary>
        Windows = 900000,
    }
}
