/*
 * Tells the unit whether a manual identity confirmation at a door was accepted or denied.
 */
using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportsBiometricMantrap
    {
        Task IdentityManualConfirmationAcceptedAsync(Guid doorGuid);

        Task IdentityManualConfirmationDeniedAsync(Guid doorGuid);
    }
}
