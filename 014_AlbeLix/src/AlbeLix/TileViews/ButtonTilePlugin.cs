using System.Linq;
using ACECommon;
using Lantedor.Sdk.Administration.Entities;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Workspace.Components.TileView;

namespace AlbeLix.TileViews
{
    /// <summary>
    /// The plug-in's entry, loaded by the host. Initialize registers the custom entity type whose
    /// entities hold the tile's settings, and the custom event that FireCustomEvent raises by name;
    /// CreateView gives the host the view model of each tile.
    /// </summary>
    public sealed class ButtonTilePlugin : TilePlugin
    {
        public override void Initialize()
        {
            var systemConfiguration = Workspace.Sdk.GetEntity(SystemConfiguration.SystemConfigurationGuid) as SystemConfiguration;
            systemConfiguration.AddOrUpdateCustomEntityType(new CustomEntityTypeDescriptor
            {
                TypeId = CustomCamera.TypeGuid,
                Name = CustomCamera.Name,
                Capabilities = CustomCamera.Capabilities,
                AddPrivilege = CustomCamera.AddPrivilege,
                RemovePrivilege = CustomCamera.RemovePrivilege,
                ViewPrivilege = CustomCamera.ViewPrivilege,
                ModifyPrivilege = CustomCamera.ModifyPrivilege
            });
            // Registered once; a later load finds it by name, as FireCustomEvent does.
            if (!systemConfiguration.CustomEventService.CustomEvents.Any(ce => ce.Name.Equals(CustomCamera.CustomEventNames.CustomCameraAlert)))
            {
                systemConfiguration.CustomEventService.Add(CustomCamera.CustomEventNames.CustomCameraAlert, CustomCamera.TypeGuid);
            }
        }

        public override TileView CreateView()
        {
            return new ButtonTileViewModel(Workspace);
        }
    }
}
