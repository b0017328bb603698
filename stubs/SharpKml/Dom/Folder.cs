// Stand-in for SharpKml (not served here): a KML <Folder>, an ordered list of features.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SharpKml.Dom
{
    public class Folder : Feature
    {
        readonly List<Feature> m_features = new List<Feature>();

        public IEnumerable<Feature> Features => m_features;

        public void AddFeature(Feature feature)
        {
            m_features.Add(feature);
        }

        internal override XElement ToXml()
        {
            return new XElement(KmlNamespace + "Folder", m_features.Select(f => f.ToXml()));
        }
    }
}
