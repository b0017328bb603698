// Stand-in for the map module's own Lantedor.Platform.Maps.Common.EntityTypeId, which was not shipped with the part.
using System;

namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    /// The type ids of the map objects and their views (the ids their MapObject attributes register).
    /// </summary>
    public static class EntityTypeId
    {
        public static readonly Guid Alarm = new Guid("29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6");
        public static readonly Guid Area = new Guid("5361E622-411B-4101-8A07-9AF19279EADD");
        public static readonly Guid Camera = new Guid("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6");
        public static readonly Guid Cluster = new Guid("C11301FC-D028-44B0-AB0A-044CFACDFC3D");
        public static readonly Guid ContactIntercom = new Guid("98994F7F-111E-47DC-8C92-FD5AB31F14BB");
        public static readonly Guid Ellipse = new Guid("CB57A5D1-534D-4F2E-A636-584C47BD50FF");
        public static readonly Guid Image = new Guid("7A4E4534-E8E5-4D24-BB5F-2C57CFB4226A");
        public static readonly Guid Line = new Guid("DC2D9DD8-4C27-4E9B-B62F-63D04CFC1019");
        public static readonly Guid Map = new Guid("B23BD887-1EFF-41AA-8152-9EF204A365C5");
        public static readonly Guid MobileUser = new Guid("C3331B66-011A-4AEE-A13D-121D8602DA60");
        public static readonly Guid Polygon = new Guid("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE120");
        public static readonly Guid Reader = new Guid("71A9A544-8400-429B-84DA-4E7E21C6A661");
        public static readonly Guid Rectangle = new Guid("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE119");
        public static readonly Guid Text = new Guid("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE118");
    }
}
