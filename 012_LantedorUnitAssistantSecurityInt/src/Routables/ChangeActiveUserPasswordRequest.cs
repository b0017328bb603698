/*
 * Carries a unit id and a new password value to the UnitAssistant role, serialized through its
 * data contract members. Before it is sent, the request lists the privilege each recipient
 * requires.
 */
using System;
using System.Runtime.Serialization;

using Lantedor.Security;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.ActionRequests;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables
{
    [DataContract]
    public class ChangeActiveUserPasswordRequest : IPrivilegedActionRequest
    {
        public ChangeActiveUserPasswordRequest(Guid unitGuid, SecureStringContainer password)
        {
            UnitGuid = unitGuid;
            Password = password;
        }

        [DataMember]
        public Guid UnitGuid { get; }

        [DataMember]
        public SecureStringContainer Password { get; }

        /// <summary>
        /// Adds the ModifyVideoUnits privilege as a requirement for every recipient of the request.
        /// With no recipients, nothing is added.
        /// </summary>
        public void EvaluateSecurityParameters(IPrivilegeCheckContext securityContext, IActionRequestContext requestContext)
        {
            foreach (var recipient in requestContext.Recipients)
            {
                securityContext.AddRequiredPrivilege(recipient, Privilege.ModifyVideoUnits);
            }
        }
    }
}
