using System;

namespace TelroTo.Common.Constants
{
    /// <summary>
    /// Ids of the products the update service knows. The ids the web model's product classes list
    /// (see Api.V2.Slaves.Products) are the same.
    /// </summary>
    public static class ProductIds
    {
        /// <summary>
        /// These values must stay equal to the web model's product ids. Changing one breaks
        /// matching between the two. Guid parsing ignores case, so only the hex digits matter.
        /// </summary>
        public static readonly Guid SecurityCenter = new Guid("E57D5C53-B716-4489-9675-3A6ED4769D0D");
        public static readonly Guid SecurityCenterSdk = new Guid("6201DC93-1248-4CD9-9D7A-B74060FD0359");
        public static readonly Guid SecurityCenterMobile = new Guid("9F8F9E3E-D4D7-403D-BB41-27491948F7F1");
        public static readonly Guid LantedorUpdateService = new Guid("C69E5FA7-3D32-4C20-ADC0-3848F7F9BB43");
        public static readonly Guid LantedorSelfUpdater = new Guid("04268F01-7986-4C91-A962-FA3872EB7200");
        public static readonly Guid Windows = new Guid("4600F17C-9C6A-4DF0-B438-CD09CE5A6DE6");
        public static readonly Guid SystemAvailabilityMonitor = new Guid("64CBFC0C-4DB4-4FE2-8E29-F4E442247F27");
        public static readonly Guid StreamvaultControlPanel = new Guid("C6B80C17-C5AF-405B-9530-9CC862CA9C56");
        public static readonly Guid Patroller = new Guid("0A767E1E-CD71-4A63-9AD0-006E35DBF147");
        public static readonly Guid Talrorix = new Guid("16F998E0-DAE3-477E-B84E-92D436CF4DC5");
    }
}
