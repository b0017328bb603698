// Stand-in for the host's Lantedor.Sentinel.Common.XmlBusinessObjects.User.UserTask; the host is not shipped.
using System;
using Lantedor.Synergis.Windows.Data.Tasks;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    /// <summary>
    /// A private task stored in the user's layouts.
    /// </summary>
    public class UserTask : IUserTask
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public Guid TaskType { get; set; }

        public Guid TaskSubType { get; set; }

        public string Context { get; set; }
    }
}
