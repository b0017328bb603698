/*
 * Reply to a ChangeActiveUserPasswordRequest, carrying only the UserManagementErrorCode inherited
 * from the generic response.
 */
using System.Runtime.Serialization;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables
{
    [DataContract]
    public class ChangeActiveUserPasswordResponse : UserManagementGenericResponse
    {
        public ChangeActiveUserPasswordResponse(UserManagementErrorCode result) : base(result)
        {
        }
    }
}
