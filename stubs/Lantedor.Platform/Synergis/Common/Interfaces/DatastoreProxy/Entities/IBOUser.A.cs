// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOUser; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOUser
    {
        /// <summary>
        /// Days a password stays valid; 0 when it never expires.
        /// </summary>
        int PasswordExpiration { get; }

        TimeSpan AutoLogOffDuration { get; }

        TimeSpan GetTimespanBeforePasswordExpires();

        bool IsGranted(Privilege privilege);

        void GetAllParents(ref List<Guid> parents, bool recursive);
    }
}
