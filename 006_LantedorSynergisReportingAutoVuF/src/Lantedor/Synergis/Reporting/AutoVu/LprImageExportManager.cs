using System.Collections.Generic;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Knows the image sets of a reads result (the image columns of one read) that an export writes out.
    /// </summary>
    public class LprImageExportManager
    {
        private readonly Dictionary<string, string[]> m_imageSets = new Dictionary<string, string[]>();

        /// <summary>
        /// The image columns of each set, by set name.
        /// </summary>
        public IReadOnlyDictionary<string, string[]> ImageSets => m_imageSets;

        public void RegisterImageSet(string setName, params string[] imageColumns)
        {
            m_imageSets[setName] = imageColumns;
        }
    }
}
