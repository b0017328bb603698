// Stand-in for the host's Lantedor.Mapping.Interface.MappingHelper; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface
{
    public partial class MappingHelper
    {
    }
}
