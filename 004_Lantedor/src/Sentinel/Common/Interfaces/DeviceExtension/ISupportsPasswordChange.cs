/*
 * Changes the unit password or tests a candidate, both passed as SecureString rather than string.
 */
using System.Security;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportsPasswordChange
    {
        Task ChangePassword(SecureString newPassword, bool waitForSafeRestart);

        Task<bool> TestPassword(SecureString newPassword);
    }
}
