// Stand-in for the host's Lantedor.Sentinel.Common.XmlBusinessObjects.User.UserLayouts; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    /// <summary>
    /// What a user stores in the directory: the private tasks among others.
    /// </summary>
    public class UserLayouts
    {
        public List<UserTask> PrivateTasks { get; } = new List<UserTask>();

        /// <summary>
        /// The layouts stored as XML; null when the text is not valid.
        /// </summary>
        public static UserLayouts Deserialize(string xml)
        {
            return null;
        }
    }
}
