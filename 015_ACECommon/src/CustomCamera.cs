using System;

using Lantedor.Sdk.Administration.Entities;
using Lantedor.Sdk.Entities;

namespace ACECommon
{
    public struct CustomCamera
    {
        #region CXML members

        /// <summary>
        /// Value is the registered custom entity type name; changing it stops existing entities
        /// matching this type.
        /// </summary>
        public static readonly string Name = "TORRINORNetLink";
        /// <summary>
        /// Identifies the custom entity type; must stay fixed or entities created earlier no longer
        /// resolve to this type.
        /// </summary>
        public static readonly Guid TypeGuid = new Guid("758c5e08-2d08-4d4c-975f-9227373554e9");

#pragma warning disable IDE1006 // Naming Styles
        // These are defined by Lantedor's guidelines for naming these properties
        public static Guid AddPrivilege = new Guid("{7577FC68-08EA-4235-A813-ECBD6D90494A}");
        /// <summary>
        /// These Guids must stay unchanged, as saved privilege assignments refer to them.
        /// </summary>
        public static Guid RemovePrivilege = new Guid("{4AB6DE6f-747E-4F9D-9793-EC5DA416CB7A}");
        public static Guid ViewPrivilege = new Guid("{EDF9D621-4802-4F8B-B985-3B8221F08B19}");
        public static Guid ModifyPrivilege = new Guid("{39A52BC8-4DBF-476D-8991-B6C1756EC329}");
#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// Flags combine with bitwise OR; dropping one removes that capability from the entity
        /// type.
        /// </summary>
        public static readonly CustomEntityTypeCapabilities Capabilities = CustomEntityTypeCapabilities.ProvidesProperties | CustomEntityTypeCapabilities.ProvidesCommands | CustomEntityTypeCapabilities.CanRecordDiagnostics | CustomEntityTypeCapabilities.CanGenerateCustomEvents | CustomEntityTypeCapabilities.CanBackupConfiguration;

        // Lantedor Misc
        public struct CustomEventNames
        {
            //Say what text do you need to see passed into Plan Manager from Action  v5.4
            public static readonly string CustomCameraAlert = "TORRINORNetlinkAlert";
        }
        //TORRINORNetlinkv5.4 - these values that are keep things the same as 5.2 to avoid duplicate events
        public struct CustomEventNamesOld
        {
            //Generates off 1 cam status change even if there is a consequenct alert 2
            public static readonly string CustomCameraOn = "TORRINORNetlinkOn";
            /// <summary>
            /// Strings here must match the names raised before, so events stay single rather than
            /// duplicated.
            /// </summary>
            public static readonly string CustomCameraOff = "TORRINORNetlinkOff";

            //Specific to alert when it occurs
            public static readonly string CustomCameraAlert = "TORRINORNetlinkAlert";
        }

        #endregion
    }
}
