// Stand-in for the SDK's Lantedor.Sdk.Entities.CustomEntity, an entity of a plug-in's registered type (the host SDK is not shipped).
namespace Lantedor.Sdk.Entities
{
    public class CustomEntity : Entity
    {
        /// <summary>The entity's stored settings text.</summary>
        public string Xml { get; set; }
    }
}
