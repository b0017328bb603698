/*
 * Maps a network capture status XML document (root CaptureStatus) to an object and renders its
 * status code and dump file back as XML fragments. Deserialize turns an XML string into an
 * instance, filling StatusCode and DumpFile from their elements. The two detail properties then
 * wrap those values in matching tags.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Lantedor.Sentinel.DataModel.XmlBusinessObjects;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Resources;
using System.Runtime.Serialization;

namespace Lantedor.Archiver.Common.EventArgs
{
    [XmlRoot("CaptureStatus")]
    [DataContract]
    public class NetworkTraceResultXml
    {
        /// <summary>
        /// Tags wrapped around DumpFile by DetailsDumpFile.
        /// </summary>
        private const string DumpFileBeginSeparator = "<DumpFile>";
        private const string DumpFileEndSeparator = "</DumpFile>";

        [XmlElement("StatusCode")]
        [DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)] //DO NOT REMOVE. The XML serializer look for this element too
        public int StatusCode { get; set; }

        [XmlElement("DumpFile")]
        [DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)] //DO NOT REMOVE. The XML serializer look for this element too
        public string DumpFile { get; set; }
        
        /// <summary>
        /// Tags wrapped around StatusCode by DetailsStatusCode.
        /// </summary>
        private const string StatusCodeBeginSeparator = "<StatusCode>";
        private const string StatusCodeEndSeparator = "</StatusCode>";

        /// <summary>
        /// XmlIgnore keeps this computed value out of serialized XML.
        /// </summary>
        [XmlIgnore]
        public string DumpFileDetail
        {
            get { return DetailsDumpFile(DumpFile); }
        }

        [XmlIgnore]
        public string StatusCodeDetail
        {
            get { return DetailsStatusCode(Convert.ToString(StatusCode)); }
        }

        /// <summary>
        /// XmlAnyElement collects any unknown child elements during XML deserialization, so extra
        /// elements do not make it fail.
        /// </summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Hands the string to the shared XML business object deserializer and casts the result to
        /// this type.
        /// </summary>
        public static NetworkTraceResultXml Deserialize(string s)
        {
            return (NetworkTraceResultXml) XmlBusinessObjectBase.Deserialize(s, typeof (NetworkTraceResultXml), false);
        }

        /// <summary>
        /// Builds its text from the DumpFile property; a DumpFile of "trace1" gives
        /// "&lt;DumpFile&gt;trace1&lt;/DumpFile&gt;".
        /// </summary>
        public string DetailsDumpFile(string result)
        {
            return DumpFileBeginSeparator + DumpFile + DumpFileEndSeparator;
        }

        /// <summary>
        /// Builds its text from StatusCode; a StatusCode of 5 gives
        /// "&lt;StatusCode&gt;5&lt;/StatusCode&gt;".
        /// </summary>
        public string DetailsStatusCode(string result)
        {
            return StatusCodeBeginSeparator + StatusCode.ToString() + StatusCodeEndSeparator;
        }
    }

}
