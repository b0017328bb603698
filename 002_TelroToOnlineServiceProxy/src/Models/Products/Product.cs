namespace TelroTo.OnlineServiceProxy.Models.Products
{
    /// <summary>
    /// Members are spaced in blocks of 100000 per product family, leaving room for variants such as
    /// a second code in the same block.
    /// </summary>
    public enum ProductType
    {
        None = 0,

        //Lantedor
        /// <summary>
        /// Lantedor Update Service
        /// </summary>
        LantedorUpdateService = 100000,

        /// <summary>
        /// Lantedor Self Updater
        /// </summary>
        LantedorSelfUpdater = 100001,

        //Lantedor Products
        /// <summary>
        /// System Availability Monitor
        /// </summary>
        SystemAvailabilityMonitor = 200000,

        //Security Center
        /// <summary>
        /// Security Center
        /// </summary>
        SecurityCenter = 300000,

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

    /// <summary>
    /// Abstract; a concrete subclass carries product-specific fields alongside Type and Version.
    /// </summary>
    public abstract class Product
    {
        public ProductType Type { get; set; }
        public string Version { get; set; }
    }
}
