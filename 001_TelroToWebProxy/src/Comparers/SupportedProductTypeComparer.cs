/*
 * Orders SupportedProductType values by their position in a fixed priority list rather than by
 * their enum values. Compare looks up both values in that list with Array.IndexOf and returns -1,
 * 0 or 1. A sort using it puts earlier-listed types first and places any value missing from the
 * list after every listed one.
 */
using System.Collections.Generic;
using TelroTo.Web.Model.Web.Products;

namespace TelroTo.Web.Proxy.Comparers
{
    public class SupportedProductTypeComparer : IComparer<SupportedProductType>
    {
        /// <summary>
        /// The order of this array is the sort order, so moving an entry moves that product type in
        /// every sort using this comparer. A value listed twice would sort by its first position,
        /// because IndexOf returns the first match.
        /// </summary>
        private readonly SupportedProductType[] _orderedSupportedProductTypes =
        {
            SupportedProductType.SecurityCenter,
            SupportedProductType.SecurityCenterRoadSidePlugin,
            SupportedProductType.SecurityCenterPlugin,
            SupportedProductType.LprEngine,
            SupportedProductType.LprPlugin,
            SupportedProductType.KeyStone,
            SupportedProductType.KeyStonePlugin,
            SupportedProductType.Omnicast,
            SupportedProductType.OmnicastPlugin,
            SupportedProductType.PatrolVehicleFleetManagement,
            SupportedProductType.GeneralPurposePlugin,
            SupportedProductType.License,
            SupportedProductType.VirtualMatrixSoft,
            SupportedProductType.VirtualMatrixHard,
            SupportedProductType.CloudConnectorPlugin,
            SupportedProductType.SipSdk,
            SupportedProductType.RecognitionApi,
            SupportedProductType.IvaEngine,
            SupportedProductType.KiwiVisionArecont,
            SupportedProductType.KiwiVisionAxxon,
            SupportedProductType.KiwiVisionAxxonPlugin,
            SupportedProductType.KiwiVisionGoogle,
            SupportedProductType.KiwiVisionIntelligireSense,
            SupportedProductType.KiwiVisionIvaRegister,
            SupportedProductType.KiwiVisionMilestone,
            SupportedProductType.KiwiVisionOcvRegister,
            SupportedProductType.KiwiVisionPlugin,
            SupportedProductType.KiwiVisionSdk,
            SupportedProductType.KiwiVisionServer,
            SupportedProductType.SecurityDesk,
            SupportedProductType.Allegro,
            SupportedProductType.SecurityDeskHandicapIntegratorPlugin,
            SupportedProductType.SecurityDeskInTouchIntegratorPlugin,
            SupportedProductType.SecurityDeskRemedySdkPlugin,
            SupportedProductType.SecurityDeskSiemensPlugin,
            SupportedProductType.AlarmManager,
            SupportedProductType.SmartPtzDriver,
            SupportedProductType.NativeMobilePluginForiOS,
            SupportedProductType.NativeMobilePluginForAndroid,
            SupportedProductType.WebSdk,
            SupportedProductType.LoadBalancer,
            SupportedProductType.LantedorUpdater,
            SupportedProductType.TelroTo,
            SupportedProductType.AccessControlCardHolder,
            SupportedProductType.AccessControlCarHolderPlugin,
            SupportedProductType.AccessControlVisitorManagement,
            SupportedProductType.AccessControlVisitorManagementPlugin,
            SupportedProductType.AccessControlElevator,
            SupportedProductType.AccessControlElevatorPlugin,
            SupportedProductType.AccessControlIdentity,
            SupportedProductType.AccessControlWorkForceSchedule,
            SupportedProductType.OpenSDotNet,
            SupportedProductType.CmlEdge,
            SupportedProductType.CompositionTool,
            SupportedProductType.KiwiVisionCompositionToolPlugin,
            SupportedProductType.KiwiVisionVmsNotification,
            SupportedProductType.PatrolVehicleFm,
            SupportedProductType.Sonar,
            SupportedProductType.SecurityCenterRemote,
            SupportedProductType.LprManager,
            SupportedProductType.SynergisIntegrationPlugin
        };

        /// <summary>
        /// Implements IComparer, so it can be passed to List.Sort, Array.Sort or OrderBy. Each call
        /// does two linear scans of the array.
        /// </summary>
        public int Compare(SupportedProductType x, SupportedProductType y)
        {
            int index1 = System.Array.IndexOf(_orderedSupportedProductTypes, x);
            int index2 = System.Array.IndexOf(_orderedSupportedProductTypes, y);

            // Two unlisted values compare equal, so their relative order after sorting depends on
            // whether the caller's sort is stable.
            if (index1 == -1 && index2 == -1)
            {
                return 0;
            }

            // An unlisted x sorts after any listed y; for example, x unlisted and y =
            // SecurityCenter gives 1.
            if (index1 == -1)
            {
                return 1;
            }

            // Likewise, a listed x sorts before an unlisted y, which keeps the result
            // antisymmetric with the previous check.
            if (index2 == -1)
            {
                return -1;
            }

            // Example: x = LprEngine (index 3) and y = SecurityCenter (index 0) gives 1, so
            // SecurityCenter comes first.
            if (index1 > index2)
            {
                return 1;
            }

            if (index1 < index2)
            {
                return -1;
            }

            // Equal indexes occur only when x and y are the same value, since each array position
            // holds exactly one value.
            return 0;
        }
    }
}
