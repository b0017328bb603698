/*
 * Checks the two helpers that turn a condition into a verification result. For true, FailIf gives
 * Failed and WarnIf gives PassedWithWarnings; for false, both give Passed.
 */
using Lantedor.AccessControl.Extensions;
using Xunit;
using Result = Lantedor.AccessControl.Extensions.UnitHealthReport.VerificationResultItem.VerificationResult;

namespace ClientModules.Tests
{
    public class DeviceExtensionTests
    {
        [Fact]
        public void UnitHealthReport_FailIfAndWarnIf()
        {
            Assert.Equal(Result.Failed, UnitHealthReport.VerificationResultItem.FailIf(true));
            Assert.Equal(Result.Passed, UnitHealthReport.VerificationResultItem.FailIf(false));
            Assert.Equal(Result.PassedWithWarnings, UnitHealthReport.VerificationResultItem.WarnIf(true));
            Assert.Equal(Result.Passed, UnitHealthReport.VerificationResultItem.WarnIf(false));
        }
    }
}
