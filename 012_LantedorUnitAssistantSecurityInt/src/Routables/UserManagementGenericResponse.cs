/*
 * Base reply carrying one UserManagementErrorCode. Its internal constructor means only this
 * assembly can create instances.
 */
using System.Runtime.Serialization;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables
{
    public class UserManagementGenericResponse
    {
        internal UserManagementGenericResponse(UserManagementErrorCode result)
        {
            Result = result;
        }

        [DataMember]
        public UserManagementErrorCode Result { get; }
    }
}
