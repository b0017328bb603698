using System;

namespace Lantedor.Synergis.Reporting.AutoVu.Workspace
{
    /// <summary>
    /// Names the privilege (by Guid) a user needs to run the report.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PrivilegeSecurityAttribute : Attribute
    {
        public PrivilegeSecurityAttribute(string privilegeId)
        {
            PrivilegeId = new Guid(privilegeId);
        }

        public Guid PrivilegeId { get; }
    }
}
