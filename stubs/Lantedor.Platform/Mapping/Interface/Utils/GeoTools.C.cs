// Stand-in for the host's Lantedor.Mapping.Interface.Utils.GeoTools; the host is not shipped.
using System;
using System.Windows;

namespace Lantedor.Mapping.Interface.Utils
{
    public static partial class GeoTools
    {
    }
}
