using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Object containing data about a deleted file
    /// </summary>
    public class FileDeletedEventArgs : System.EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDeletedEventArgs" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public FileDeletedEventArgs(string filePath)
        {
            // The path is fixed once it is set here.
            Path = filePath;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return "{ " + nameof(Path) + "='" + Path + "' }";
        }

        #endregion Public methods

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>The path.</value>
        public string Path { get; private set; }
    }
}
