using System.Linq;
using ACECommon;
using AlbeLix.TileViews;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Workspace;
using Xunit;

namespace AlbeLix.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// The host's load of the plug-in registers the custom entity type and, once, the alert
        /// custom event FireCustomEvent looks up. CreateView needs WPF and is not run here.
        /// </summary>
        [Fact]
        public void InitializeRegistersEntityTypeAndAlertEventOnce()
        {
            Workspace workspace = new Workspace();
            new ButtonTilePlugin { Workspace = workspace }.Initialize();
            new ButtonTilePlugin { Workspace = workspace }.Initialize();

            SystemConfiguration config = (SystemConfiguration)workspace.Sdk.GetEntity(SystemConfiguration.SystemConfigurationGuid);
            Assert.Equal(CustomCamera.Name, config.CustomEntityTypes.Single(t => t.TypeId == CustomCamera.TypeGuid).Name);
            Assert.Equal("TORRINORNetlinkAlert", config.CustomEventService.CustomEvents.Single().Name);
        }
    }
}
