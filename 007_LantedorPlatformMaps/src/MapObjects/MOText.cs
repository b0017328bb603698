/*
 * MOText is a map text item that links to other entities and round-trips through XML. Saving
 * builds a TextSerializedData from the object, and loading runs the base fill first and then
 * copies the text fields back. Border and background colors are stored as ARGB integers, while the
 * foreground is stored as a Color. Font weight and style are reduced to bold and italic flags, and
 * underline is stored as an optional decoration element.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Lantedor.Drawing;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// This class represents a text.
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE118", typeof(TextSerializedData))]
    public class MOText : MOLink
    {
        #region Properties
        public Color BorderColor { get; set; }
        public Thickness BorderThickness { get; set; }
        /// <summary>
        /// Set on load from the saved Entity element, but saving writes that element from Link, not
        /// from this property.
        /// </summary>
        public Guid EntityId { get; set; }
        public FontFamily FontFamily { get; set; }
        /// <summary>
        /// Saved as whether the TextDecorations element is present, not as a boolean element.
        /// </summary>
        public bool FontIsUnderline { get; set; }

        public FontStyle FontStyle { get; set; }
        /// <summary>
        /// Only FontWeights.Bold survives a save and load. For example, SemiBold is saved with
        /// FontIsBold false and comes back as Normal; FontStyle likewise keeps only Italic.
        /// </summary>
        public FontWeight FontWeight { get; set; }
        public double FontSize { get; set; }
        public Color Foreground { get; set; }
        public bool IsShadowDisplayed { get; set; }
        public double Opacity { get; set; }
        public string Text { get; set; }
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// The type of the object.
        /// </summary>
        public override Guid Type => EntityTypeId.Text;
        #endregion

        /// <summary>
                /// Creates a mapobjectview for this map object.
                /// </summary>
                public override IMapObjectView CreateView()
        {
            return new TextItem(this);
        }

        #region Serialization

        /// <summary>
        /// This class represents a text's serialized data.
        /// </summary>
        [XmlRoot("TextItem")]
        public sealed class TextSerializedData : LinkSerializedData
        {
            [XmlElement("BorderColor")]
            public int BorderColor { get; set; }
            [XmlElement("BorderThickness")]
            public Thickness BorderThickness { get; set; }
            [XmlElement("Entity")]
            public Guid Entity { get; set; }
            [XmlElement("FontFamily")]
            public string FontFamily { get; set; }
            [XmlElement("FontIsBold")]
            public bool FontIsBold { get; set; }
            [XmlElement("FontIsItalic")]
            public bool FontIsItalic { get; set; }
            [XmlElement("FontSize")]
            public double FontSize { get; set; }
            [XmlElement("Foreground")]
            public Color Foreground { get; set; }
            /// <summary>
            /// The element name is part of the stored format, so renaming it would leave this flag
            /// unread from existing saved data.
            /// </summary>
            [XmlElement("IsShadowDisplaywed")]
            public bool IsShadowDisplayed { get; set; }
            [XmlElement("Opacity")]
            public double Opacity { get; set; }
            [XmlElement("Text")]
            public string Text { get; set; }
            [XmlElement("TextAlignment")]
            public TextAlignment TextAlignment { get; set; }

            /// <summary>
            /// Null when the text is not underlined; XmlSerializer then writes no element, and
            /// loading reads that as no underline.
            /// </summary>
            [XmlElement("TextDecorations")]
            public TextDecorationXml TextDecorations { get; set; }

            /// <summary>
            /// XmlSerializer needs this parameterless constructor to create the object before
            /// filling its properties.
            /// </summary>
            public TextSerializedData()
            {
            }

            public TextSerializedData(MOText text)
                : base(text)
            {
                var solidBackground = new SolidColorBrush(text.Background);
                if (solidBackground != null)
                {
                    Background = solidBackground.Color.ToArgb();
                }

                var solidBorderColor = new SolidColorBrush(text.BorderColor);
                if (solidBorderColor != null)
                {
                    BorderColor = solidBorderColor.Color.ToArgb();
                }

                BorderThickness = text.BorderThickness;

                // A null family leaves FontFamily null in the data, which loading reads back as
                // the default family.
                if (text.FontFamily != null)
                    FontFamily = text.FontFamily.Source;
                FontSize = text.FontSize;
                // Only an exact match counts, so every other weight or style is saved as false.
                FontIsBold = text.FontWeight == FontWeights.Bold;
                FontIsItalic = text.FontStyle == FontStyles.Italic;
                Foreground = text.Foreground;
                Opacity = text.Opacity;
                Text = text.Text;
                TextAlignment = text.TextAlignment;
                // A non-null decoration is enough to mean underline, because its constructor sets
                // Location to Underline.
                TextDecorations = text.FontIsUnderline ? new TextDecorationXml() : null;
                // GetValueOrDefault writes Guid.Empty when the text has no link.
                Entity = text.Link.GetValueOrDefault();
                // OfType keeps only MapItemStateColor entries and drops any others; a null
                // StateColors stays null.
                StateColors = text.StateColors?.OfType<MapItemStateColor>().ToList();
                IsShadowDisplayed = text.IsShadowDisplayed;
            }

        }

        /// <summary>
        /// Xml serializable text decoration.
        /// </summary>
        /// <remarks>
        /// The WPF TextDecoration class cannot be serialized as-is, so we map it to this class.
        /// </remarks>
        public sealed class TextDecorationXml
        {
            [XmlElement("PenOffset")]
            public double PenOffset { get; set; }
            [XmlElement("PenOffsetUnit")]
            public TextDecorationUnit PenOffsetUnit { get; set; }
            [XmlElement("PenThicknessUnit")]
            public TextDecorationUnit PenThicknessUnit { get; set; }
            [XmlElement("Location")]
            public TextDecorationLocation Location { get; set; }

            /// <summary>
            /// Only Location is set here; the pen fields keep their default values of zero and the
            /// first enum member.
            /// </summary>
            public TextDecorationXml()
            {
                // The only text decoration we support is the underline.
                Location = TextDecorationLocation.Underline;
            }
        }
        /// <summary>
        /// Fills the map object with data
        /// </summary>
        /// <param name="proxy">The datastore proxy</param>
        /// <param name="mapId">The map id of the item</param>
        /// <param name="data">The serialized data that represents the map object</param>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The base fill runs first so that links and shared data are restored before the
            // text-specific fields.
            base.FillWithSerializedData(proxy, mapId, data);

            // Data of any other type leaves the text fields as they are.
            var d = data as TextSerializedData;
            if (d != null)
            {
                Background = d.Background.FromArgb();
                BorderColor = d.BorderColor.FromArgb();
                BorderThickness = d.BorderThickness;
                // Builds a family from the saved name, if any; the view cannot take a null family.
                FontFamily = d.FontFamily != null ? new FontFamily(d.FontFamily) : SystemFonts.MessageFontFamily;
                FontSize = d.FontSize;
                FontStyle = d.FontIsItalic ? FontStyles.Italic : FontStyles.Normal;
                FontWeight = d.FontIsBold ? FontWeights.Bold : FontWeights.Normal;
                Foreground = d.Foreground;
                Opacity = d.Opacity;
                Text = d.Text;
                TextAlignment = d.TextAlignment;
                // When TextDecorations is null, the null-conditional gives a null that does not
                // equal Underline, so FontIsUnderline becomes false.
                FontIsUnderline = d.TextDecorations?.Location == TextDecorationLocation.Underline;
                EntityId = d.Entity;
                // Converts the saved list back to the interface type; a null list stays null.
                StateColors = d.StateColors?.OfType<IMapObjectStateColor>().ToList();
                IsShadowDisplayed = d.IsShadowDisplayed;
            }
        }
        #endregion
    }
}
