/*
 * Holds a model's identifier, display name and icon image as settable properties.
 */
using System;
using System.Windows.Media;

namespace AlbeLix
{
    public class ChildEntityModel
    {
        public Guid ModelGuid { get; set; }
        public string ModelName { get; set; }
        public ImageSource ModelIcon { get; set; }
    }

}
