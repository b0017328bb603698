// Stand-in for the host's Lantedor.Synergis.Common.Config.Define.Product; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Config.Define
{
    public static class Product
    {
        /// <summary>
        /// The product's folder under the local application data.
        /// </summary>
        public static string LocalApplicationData { get; set; }

        /// <summary>
        /// The product's folder shared by every user of the machine.
        /// </summary>
        public static string MachineApplicationData { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
    }
}
