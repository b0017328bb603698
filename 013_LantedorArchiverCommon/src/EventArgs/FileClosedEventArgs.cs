using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Object containing data about a closed file.
    /// </summary>
    public class FileClosedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The file no
        /// </summary>
        public int FileNo { get; set; }
                                         
        /// <summary>
        /// The file name
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Source no
        /// </summary>
        public int SourceNo { get; set; }

        /// <summary>
        /// Collection Id
        /// </summary>
        public Guid CollectionId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileClosedEventArgs" /> class.
        /// </summary>
        /// <param name="fileNo">The file no.</param>
        /// <param name="sourceNo">The source no.</param>
        /// <param name="path">The path.</param>
        /// <param name="collectionId">The container collection id.</param>
        public FileClosedEventArgs(int fileNo, int sourceNo, string path, Guid collectionId)
        {
            FileNo = fileNo;
            Path = path;
            SourceNo = sourceNo;
            CollectionId = collectionId;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // All four fields are shown, each quoted, for log output.
            return $"{{ {nameof(FileNo)}='{FileNo}'; {nameof(Path)}='{Path}'; {nameof(SourceNo)}='{SourceNo}'; {nameof(CollectionId)}='{CollectionId}' }}";
        }
    }

}
