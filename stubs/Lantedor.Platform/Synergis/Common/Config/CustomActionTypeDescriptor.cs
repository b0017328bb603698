// Stand-in for the host's Lantedor.Synergis.Common.Config.CustomActionTypeDescriptor; the host is not shipped.
using System;
using System.Globalization;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    /// <summary>
    /// The description of a custom action type.
    /// </summary>
    public class CustomActionTypeDescriptor
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid IconGuid { get; set; }

        public Privilege Privilege { get; set; }

        public string GetTypeName(CultureInfo culture) => Name;

        public Guid GetIconGuid() => IconGuid;

        /// <summary>
        /// The privilege needed to use the action; false when it needs none.
        /// </summary>
        public bool GetPrivilege(out Privilege privilege)
        {
            privilege = Privilege;
            return privilege != null;
        }
    }
}
