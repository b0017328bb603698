/*
 * Checks FeaturesAvailabilityHelper against a FakeProxy reached through a mocked workspace that
 * reports itself connected. The licence info and privilege manager are Moq mocks that each test
 * reconfigures. Each check turns a feature id string into a Guid and asks the helper for
 * availability. The answer then depends on the licence counts, the fake's usage and maximum usage,
 * the privileges, the fake's feature flags and the shared FeatureAvailabilityManager switch.
 */
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.FeatureManagement;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace.Interfaces;
using Moq;
using Xunit;

namespace ClientModules.Tests
{
    /// <summary>
    /// 009's feature rules: licence counts, exceeded licences, privileges, feature flags and switches.
    /// </summary>
    public class FeaturesAvailabilityTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with its own
        /// proxy, mocks and helper.
        /// </summary>
        private readonly FakeProxy m_proxy = new FakeProxy();
        private readonly Mock<ITLicenseInfo> m_license = new Mock<ITLicenseInfo>();
        private readonly Mock<IPrivilegeManager> m_privileges = new Mock<IPrivilegeManager>();
        private readonly FeaturesAvailabilityHelper m_helper = new FeaturesAvailabilityHelper();

        public FeaturesAvailabilityTests()
        {
            m_proxy.License = m_license.Object;
            var workspace = new Mock<IWorkspace>();
            workspace.SetupGet(w => w.Proxy).Returns(m_proxy);
            workspace.SetupGet(w => w.IsConnected).Returns(true);
            workspace.SetupGet(w => w.Privileges).Returns(m_privileges.Object);
            // Initialize runs last, after the proxy has its licence and the workspace mock is
            // fully set up.
            m_helper.Initialize(workspace.Object);
        }

        /// <summary>
        /// new Guid throws FormatException if the feature id string is not in Guid form.
        /// </summary>
        private bool IsAvailable(string feature) => m_helper.CheckAvailability(new Guid(feature));

        [Fact]
        public void LicenceCount_GivesTheFeature_UnlessZeroAndNotExceeded()
        {
            // A count of 2 gives the feature. A count of 0 removes it while usage is still
            // unknown, because the fake reports -1 for both usage and maximum.
            m_license.SetupGet(l => l.iNumOfActiveDirectories).Returns(2);
            Assert.True(IsAvailable(FeaturesGuid.ActiveDirectoryFeatureLicense));

            m_license.SetupGet(l => l.iNumOfActiveDirectories).Returns(0);
            Assert.False(IsAvailable(FeaturesGuid.ActiveDirectoryFeatureLicense));

            // More in use than the licence allows keeps the feature, so existing items stay manageable.
            m_proxy.Usage[LicenseItem.ActiveDirectories] = 3;
            // A usage of 3 above a maximum of 0 counts as exceeded.
            m_proxy.MaxUsage[LicenseItem.ActiveDirectories] = 0;
            Assert.True(IsAvailable(FeaturesGuid.ActiveDirectoryFeatureLicense));

            // Offline, licence checks answer true.
            m_proxy.IsLoggedOn = false;
            // Usage of 3 is now under the maximum of 5, so the true answer comes from being logged
            // off, not from an exceeded licence.
            m_proxy.MaxUsage[LicenseItem.ActiveDirectories] = 5;
            Assert.True(IsAvailable(FeaturesGuid.ActiveDirectoryFeatureLicense));
        }

        [Fact]
        public void MissingPrivilege_HidesTheReport()
        {
            // In Moq a later Setup for the same call replaces the earlier one, so the second setup
            // decides the next answer.
            m_privileges.Setup(p => p.HasPrivilege(Privilege.ActivityTrailsReport)).Returns(true);
            Assert.True(IsAvailable(FeaturesGuid.ActivityTrailsReport));

            m_privileges.Setup(p => p.HasPrivilege(Privilege.ActivityTrailsReport)).Returns(false);
            Assert.False(IsAvailable(FeaturesGuid.ActivityTrailsReport));
        }

        [Fact]
        public void FeatureFlagOrSwitchOff_HidesTheFeature()
        {
            // This is the key the fake's GetFeatureFlagData looks up. Until it is added the lookup
            // returns null and the report is hidden.
            const string duplicateReads = "Lantedor.LicensePlateManagement.Common.FeatureFlags.DuplicateReads";
            Assert.False(IsAvailable(FeaturesGuid.DuplicateReadsReport));
            m_proxy.FeatureFlags[duplicateReads] = new FeatureFlagData { Key = duplicateReads, Value = true };
            Assert.True(IsAvailable(FeaturesGuid.DuplicateReadsReport));

            // The workstation access-rights flag is off by default.
            Assert.False(IsAvailable(FeaturesGuid.WorkstationMgmtSC));

            // FeatureAvailabilityManager.Instance is shared across tests, so the finally block
            // restores the switch even if the assertion fails.
            FeatureAvailabilityManager.Instance.SetFeature(FeaturesGuid.DuplicateReadsReport, new FeatureItem { IsAvailable = false });
            try
            {
                Assert.False(IsAvailable(FeaturesGuid.DuplicateReadsReport));
            }
            finally
            {
                FeatureAvailabilityManager.Instance.SetFeature(FeaturesGuid.DuplicateReadsReport, new FeatureItem { IsAvailable = true });
            }
        }
    }
}
