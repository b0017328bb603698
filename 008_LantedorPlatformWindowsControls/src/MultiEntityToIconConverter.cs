using Lantedor.Platform.Common.Core;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A converter allowing the cascade conversion of a Entity into its database image, suitable for binding in a WPF application. 
    /// A status is then added to it.
    /// </summary>
    [ValueConversion(typeof(Guid), typeof(System.Windows.Controls.Image))]
    public class MultiEntityToIconConverter : MultiWorkspaceConverter
    {
        /// <summary>
        /// Gets or sets a value indicating whether a status is added to each thumbnail.
        /// </summary>
        public bool ShowStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a connected camera icon.
        /// </summary>
        public bool ShowCustomCameraIcon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Parent Guid is secondary host
        /// </summary>
        public bool IsSecondary { get; set; }

        /// <summary>
        /// Initializes a new instance of the MultiEntityToIconConverter class.
        /// </summary>
        public MultiEntityToIconConverter()
        {
            //By Default Show the status
            ShowStatus = true;
        }
        #region Implementation of IMultiValueConverter
        /// <summary>
        /// Converts values into another type, in this instance a entity guid and its parent guid into a image thumbnail.
        /// </summary>
        /// <param name="arrayValue">The values to be converted: the entity guid and the parent guid.</param>
        /// <param name="typeTarget">The target type that the values should be converted into.</param>
        /// <param name="parameter">The parameter used while converting; not used.</param>
        /// <param name="culture">The culture of the converted.</param>
        /// <returns>the converted value.</returns>
        public override object Convert(object[] arrayValue, Type typeTarget, object parameter, CultureInfo culture)
        {
            // Without a proxy there is nothing to look the entity up in, so the converter yields
            // null and the binding shows no image.
            if (Proxy != null)
            {
                try
                {
                    var guidEntity = Guid.Empty;
                    var parentGuid = Guid.Empty;
                    // Any other shape of input (wrong count or non-Guid values) leaves both ids at
                    // Guid.Empty rather than failing the conversion.
                    if (arrayValue.Count() == 2 && arrayValue[0] is Guid && arrayValue[1] is Guid)
                    {
                        guidEntity = (Guid)arrayValue[0];
                        parentGuid = (Guid)arrayValue[1];
                    }
                    // The lookup goes through Workspace.Proxy while the guard above tests Proxy;
                    // both must be set for this line to run.
                    var entity = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity);
                    // A camera with no parent gets the connected-camera picture, and its status is
                    // not added even when ShowStatus is set.
                    if (entity != null && entity is IBOCamera && ShowCustomCameraIcon && parentGuid == Guid.Empty)
                        return ImageProvider.GetImageSource(Images.LargeImage.CameraConnected);
                    // A door with no parent, shown as secondary, gets the door picture without
                    // status; only a federated door keeps the federated overlay.
                    if (entity != null && entity is IBODoor && IsSecondary && parentGuid == Guid.Empty)
                    {
                        if (entity.IsFederated)
                            return EntityImage.Render((BitmapSource)ImageProvider.GetImageSource(Images.SmallImage.Door), false, false, false, false,
                                (BitmapSource)ImageProvider.GetImageSource(Images.SmallImage.FederatedEntityOverlay),
                                null, null, null, null, null);
                        else
                            return ImageProvider.GetImageSource(Images.SmallImage.Door);

                    }

                    // Every other case falls through to the regular small image, which takes
                    // ShowStatus and the parent id into account.
                    return EntityImage.GetSmallImage(Proxy, guidEntity, ShowStatus, parentGuid, false);
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch {}
            }

            // Reached when the proxy is missing or when any step above throws, because the catch
            // swallows every exception.
            return null;
        }
        #endregion
    }
}
