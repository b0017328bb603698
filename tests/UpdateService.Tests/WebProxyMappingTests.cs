/*
 * Tests the AutoMapper profiles of the web proxy, the online-service proxy and the SignalR proxy.
 * Each profile alone must pass AssertConfigurationIsValid. The combined Mapping.Helper must turn
 * business updates, slave update results, V1 products and update requests into the web and API
 * models with the expected derived values. Assertions that call the static Mapper directly rely on
 * its setup through Mapping. Mapping holds one MappingHelper over four profiles, built when the
 * class is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using Xunit;

using Common = TelroTo.Common;
using V1 = TelroTo.Web.Model.Api.V1.Slaves;
using V2 = TelroTo.Web.Model.Api.V2.Slaves;
using Web = TelroTo.Web.Model.Web;

namespace UpdateService.Tests
{
    /// <summary>
    /// The AutoMapper profiles of the web proxy (001), the online-service proxies (002) and the
    /// SignalR proxy (016), and the converters of the web proxy's profile. The converters call the
    /// static Mapper, which <see cref="Mapping"/> sets up once with the three profiles.
    /// </summary>
    public class WebProxyMappingTests
    {
        [Theory]
        [InlineData(typeof(TelroTo.Web.Proxy.WebProxyAutoMapperProfile))]
        [InlineData(typeof(TelroTo.OnlineServiceProxy.Models.OnlineProxyAutoMapperProfile))]
        [InlineData(typeof(TelroTo.Business.SignalRProxy.SignalRProxyAutoMapperProfile))]
        public void ProfileLoadsAndIsValid(Type profileType)
        {
            // Each profile is loaded into its own configuration, so an unmapped member in any one
            // of them fails only that row.
            new MapperConfiguration(configuration => configuration.AddProfile(profileType)).AssertConfigurationIsValid();
        }

        [Fact]
        public void UpdatesBecomeCheckForUpdateResultsWithTheirPrerequisiteStateAndSize()
        {
            var updates = new List<Update>
            {
                new LantedorUpdate
                {
                    // Update 1 names update 2's hash as its prerequisite, so PrerequisiteId
                    // resolves to 2, while update 2 has none and maps to null. Its 2048 bytes show
                    // as "2 KB" only because IsUpdateSizeAvailable is set; update 2 lacks that
                    // flag, so its size is null.
                    Id = 1, Hash = "a", Type = UpdateType.Patch, FileSize = 2048, Prerequisite = new PrerequisiteUpdate { Hash = "b" },
                    OptionsInfo = new UpdateOptionsInformation { Options = UpdateOptions.Download | UpdateOptions.IsUpdateSizeAvailable },
                    State = new UpdateState { Operation = UpdateOperation.Install, Status = UpdateStatus.Ended, Result = UpdateResult.Succeeded }
                },
                new LantedorUpdate
                {
                    Id = 2, Hash = "b", Type = UpdateType.Agent, FileSize = 2048,
                    OptionsInfo = new UpdateOptionsInformation { Options = UpdateOptions.Download },
                    State = new UpdateState { Operation = UpdateOperation.Download, Status = UpdateStatus.Started }
                }
            };

            var results = Mapping.Helper.Map<IEnumerable<Update>, IEnumerable<Web.Updates.CheckForUpdateProductResult>>(updates).ToList();

            // Patch maps to Mandatory and Agent to UpdateService. A succeeded, ended install reads
            // "Success" and counts as downloaded, while a started download has an empty state and
            // does not.
            Assert.Equal(Web.Products.GpackItemType.Mandatory, results[0].ProductType);
            Assert.Equal(2, results[0].PrerequisiteId);
            Assert.Equal("Success", results[0].State);
            Assert.True(results[0].IsProductDownloaded);
            Assert.Equal("2 KB", results[0].FriendlyUpdateSize);
            Assert.Equal(Web.Products.GpackItemType.UpdateService, results[1].ProductType);
            Assert.Null(results[1].PrerequisiteId);
            Assert.Equal(string.Empty, results[1].State);
            Assert.False(results[1].IsProductDownloaded);
            Assert.Null(results[1].FriendlyUpdateSize);
        }

        [Fact]
        public void UpdatesBecomeTestResultsWithTheInstallationProgressName()
        {
            var update = new LantedorUpdate
            {
                Type = UpdateType.CompactPatroller,
                State = new UpdateState { Operation = UpdateOperation.Installation, Status = UpdateStatus.Completed, Result = UpdateResult.Cancelled }
            };

            // Maps into the V1 test model: a Completed status with a Cancelled result on the
            // Installation operation.
            var result = Mapping.Helper.Map<IEnumerable<Update>, IEnumerable<TelroTo.Web.Model.Api.V1.Test.CheckForUpdateProductResult>>(new[] { update }).Single();

            Assert.Equal(TelroTo.Web.Model.Api.V1.Test.GpackItemType.CompactPatroller, result.ProductType);
            Assert.Equal("Cancelled", result.State);
            Assert.True(result.IsProductDownloaded);
        }

        [Fact]
        public void SlaveUpdateResultsBecomeOneInstallationRequestPerResult()
        {
            var results = new[]
            {
                new V2.UpdateResults.UpdateResult
                {
                    // Each UpdateResult becomes one installation request, and each detail becomes
                    // one item; the Download operation marks its request download-only.
                    Operation = V2.UpdateResults.UpdateOperation.Install,
                    UpdateResultDetails = new[]
                    {
                        new V2.UpdateResults.UpdateResultDetail { Name = "sc", Version = "5.9.1.0", Details = "done", UpdateResult = V2.UpdateResults.UpdateOperationResult.Succeeded },
                        new V2.UpdateResults.UpdateResultDetail { Name = "sdk", Version = "bad", UpdateResult = V2.UpdateResults.UpdateOperationResult.Aborted }
                    }
                },
                new V2.UpdateResults.UpdateResult { Operation = V2.UpdateResults.UpdateOperation.Download, UpdateResultDetails = new V2.UpdateResults.UpdateResultDetail[0] }
            };

            var callback = Mapping.Helper.Map<IEnumerable<V2.UpdateResults.UpdateResult>, AsyncCallback<InstallationRequests>>(results);

            var requests = callback.Payload.InstallationRequestsList;
            Assert.Equal(2, requests.Count);
            Assert.False(requests[0].IsDownloadOnly);
            Assert.True(requests[1].IsDownloadOnly);
            var items = requests[0].Items.Items;
            Assert.Equal(Common.InstallationProgress.Success, items[0].InstallationState);
            Assert.Equal(new Version(5, 9, 1, 0), items[0].Version);
            Assert.Equal("done", items[0].InstallationResultDetail);
            Assert.Equal(Common.InstallationProgress.Canceled, items[1].InstallationState);
            Assert.Null(items[1].Version);
            // An empty results list yields a callback with a null payload, not an empty request
            // list.
            Assert.Null(Mapping.Helper.Map<IEnumerable<V2.UpdateResults.UpdateResult>, AsyncCallback<InstallationRequests>>(new V2.UpdateResults.UpdateResult[0]).Payload);
        }

        [Fact]
        public void UpdateSelectionMarksTheOldestUpdateOfEachMinorVersion()
        {
            var productId = Guid.NewGuid();
            // Ids follow list order, and index 1 (5.2.0) is the only Patch.
            IReadOnlyCollection<Update> updates = new[] { "5.3.2", "5.2.0", "5.3.1" }
                .Select((version, index) => (Update)new LantedorUpdate { Id = index, ProductId = productId, Version = new Version(version), Type = index == 1 ? UpdateType.Patch : UpdateType.Lantedor })
                .ToList();

            var selection = Mapping.Helper.Map<IReadOnlyCollection<Update>, IReadOnlyCollection<Web.Updates.UpdateSelection.Update>>(updates).ToList();

            // The selection is ordered by version, newest first: 5.3.2, 5.3.1, 5.2.0. In minor 5.3
            // the oldest is 5.3.1, so it is marked IsInitialMajor, as is 5.2.0, alone in 5.2.
            Assert.Equal(new[] { "5.3.2", "5.3.1", "5.2.0" }, selection.Select(x => x.Name));
            Assert.Equal(new[] { false, true, true }, selection.Select(x => x.IsInitialMajor));
            Assert.Equal(new[] { false, false, true }, selection.Select(x => x.IsPatch));
        }

        [Fact]
        public void V1ProductsAndUpdatesTakeTheProductIdOfTheirTypeAndDropUnknownOnes()
        {
            // The Unknown product is dropped from the mapped list, which is why Assert.Single
            // finds only SecurityCenter.
            var products = new V1.Products.Product[]
            {
                new V1.Products.SecurityCenter { Type = V1.Products.ProductType.SecurityCenter, Version = "5.9.1.0" },
                new V1.Products.LantedorProduct { Type = V1.Products.ProductType.Unknown }
            };

            var businessProducts = Mapping.Helper.Map<IEnumerable<V1.Products.Product>, IEnumerable<TelroTo.Business.Model.Products.Product>>(products).ToList();

            var securityCenter = Assert.IsType<TelroTo.Business.Model.Products.SecurityCenter>(Assert.Single(businessProducts));
            Assert.Equal(ProductIds.SecurityCenter, securityCenter.Id);
            Assert.Equal(new Version(5, 9, 1, 0), securityCenter.Version);
            // Enum-to-Guid maps: CompactPatroller updates take the SecurityCenter product id, the
            // Windows update-result type takes the Windows id, and DecisionSupportSystem maps to
            // Guid.Empty.
            Assert.Equal(ProductIds.SecurityCenter, Mapper.Map<V1.Updates.UpdateType, Guid>(V1.Updates.UpdateType.CompactPatroller));
            Assert.Equal(ProductIds.Windows, Mapper.Map<V1.UpdateResults.UpdateType, Guid>(V1.UpdateResults.UpdateType.Windows));
            Assert.Equal(Guid.Empty, Mapper.Map<V1.Products.ProductType, Guid>(V1.Products.ProductType.DecisionSupportSystem));
        }

        [Fact]
        public void WebItemTypesConvertToCommonOnesAndUnknownIsRefused()
        {
            // LantedorSelfUpdater maps to SelfUpdater and Other keeps its name; Unknown makes the
            // converter throw ArgumentOutOfRangeException instead of picking a default.
            Assert.Equal(Common.GpackItemType.SelfUpdater, Mapper.Map<Web.Products.GpackItemType, Common.GpackItemType>(Web.Products.GpackItemType.LantedorSelfUpdater));
            Assert.Equal(Common.GpackItemType.Other, Mapper.Map<Web.Products.GpackItemType, Common.GpackItemType>(Web.Products.GpackItemType.Other));
            Assert.Throws<ArgumentOutOfRangeException>(() => Mapper.Map<Web.Products.GpackItemType, Common.GpackItemType>(Web.Products.GpackItemType.Unknown));
        }

        /// <summary>
        /// OutOfDate reads Success for both models; Downloaded reads Downloaded for a download
        /// request but Ended for an installation request.
        /// </summary>
        [Theory]
        [InlineData(UpdateRequestStatus.OutOfDate, TelroTo.Web.Model.Api.DownloadRequestState.Success, TelroTo.Web.Model.Api.InstallationRequestState.Success)]
        [InlineData(UpdateRequestStatus.Downloaded, TelroTo.Web.Model.Api.DownloadRequestState.Downloaded, TelroTo.Web.Model.Api.InstallationRequestState.Ended)]
        public void UpdateRequestStatesDifferForDownloadsAndInstallations(UpdateRequestStatus status, TelroTo.Web.Model.Api.DownloadRequestState download, TelroTo.Web.Model.Api.InstallationRequestState installation)
        {
            // Only Id and State.Status are set, and the same request is mapped into both request
            // models.
            var request = new UpdateRequest { Id = Guid.NewGuid(), State = new UpdateRequestState { Status = status } };

            Assert.Equal(download, Mapping.Helper.Map<UpdateRequest, TelroTo.Web.Model.Api.DownloadRequest>(request).State);
            Assert.Equal(installation, Mapping.Helper.Map<UpdateRequest, TelroTo.Web.Model.Api.InstallationRequest>(request).State);
        }
    }

    /// <summary>
    /// The mapping helper of the update service with the four profiles; it sets up the static
    /// Mapper once for every test.
    /// </summary>
    internal static class Mapping
    {
        /// <summary>
        /// A static readonly field, built once when Mapping is first touched and shared by every
        /// test that uses it. It also includes WebApiAutoMapperProfile, which
        /// ProfileLoadsAndIsValid does not check alone.
        /// </summary>
        public static readonly IMappingHelper Helper = new MappingHelper(new Profile[]
        {
            new TelroTo.Web.Proxy.WebProxyAutoMapperProfile(),
            new TelroTo.OnlineServiceProxy.Models.OnlineProxyAutoMapperProfile(),
            new TelroTo.Business.SignalRProxy.SignalRProxyAutoMapperProfile(),
            new TelroTo.WebApi.WebApiAutoMapperProfile()
        });
    }
}
