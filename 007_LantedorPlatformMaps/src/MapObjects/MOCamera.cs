using System;
using System.Xml.Serialization;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
// ReSharper disable AssignNullToNotNullAttribute

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// Represents a map object that is the graphical equivalent of a camera entity.
   /// </summary>
   /// <seealso cref="Lantedor.Platform.Maps.MapObjects.MOFieldOfViewEntity" />
   [FeatureAvailability(new[] { "5fda8299-48d2-413b-98da-f93c07964ddb" })]
   [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6", EntityType.Camera, typeof(CameraSerializedData))]
   public class MOCamera : MOFieldOfViewEntity
   {
      #region Overrides

      /// <summary>
      /// Gets the layer the map object is part of.
      /// </summary>
      /// <value>
      /// The layer.
      /// </value>
      public override Guid LayerId => new Guid("{4C3AD830-61B2-43C4-BD71-36E5AA4ED7FB}");

      /// <summary>
      /// Gets a value indicating whether [show motion].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [show motion]; otherwise, <c>false</c>.
      /// </value>
      public bool ShowMotion { get; set; }

      /// <summary>
      /// Gets a value indicating whether [show recording].
      /// </summary>
      /// <value>
      /// <c>true</c> if [show recording]; otherwise, <c>false</c>.
      /// </value>
      public bool ShowRecording { get; set; }

      /// <summary>
      /// Gets the map object type.  This is a guid and not an EntityType as the map object hierarchy can
      /// include entities that are not known by Synergis.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public override Guid Type => EntityTypeId.Camera;

      /// <summary>Creates a view for this object.</summary>
      /// <returns>The view</returns>
      public override IMapObjectView CreateView()
      {
         // Each call returns a new Camera view bound to this object.
         return new Camera(this);
      }

      /// <summary>
      /// Fills back this map object using serialized data.
      /// </summary>
      /// <param name="proxy">Datastore proxy</param>
      /// <param name="mapId">Map Id</param>
      /// <param name="data">Serialized data describing the overall extended properties of a Map Object.</param>
      protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
      {
         // The base restores the shared fields first. The camera flags are read only when the data
         // is the camera type, so other data leaves them unchanged.
         base.FillWithSerializedData(proxy, mapId, data);
         if (data is CameraSerializedData serializedData)
         {
            ShowMotion = serializedData.ShowMotion;
            // These setters raise no Invalidate, so restoring them sends no update to the owner.
            ShowRecording = serializedData.ShowRecording;
         }
      }
      #endregion

      /// <summary>
      /// Defines how the MapObject serialized state
      /// </summary>
      /// <seealso cref="Lantedor.Platform.Maps.MapObjects.MOFieldOfViewEntity.FieldOfViewEntitySerializedData" />
      [XmlRoot("Camera")]
      public sealed class CameraSerializedData : FieldOfViewEntitySerializedData
      {
         /// <summary>
         /// Gets or sets a value indicating whether [show motion].
         /// </summary>
         /// <value>
         /// <c>true</c> if [show motion]; otherwise, <c>false</c>.
         /// </value>
         [XmlElement("ShowMotion")]
         public bool ShowMotion { get; set; }

         /// <summary>
         /// Gets or sets a value indicating whether [show recording].
         /// </summary>
         /// <value>
         /// <c>true</c> if [show recording]; otherwise, <c>false</c>.
         /// </value>
         [XmlElement("ShowRecording")]
         public bool ShowRecording { get; set; }

         /// <summary>
         /// Initializes a new instance of the <see cref="CameraSerializedData"/> class for Xml deserialization purpose.
         /// </summary>
         public CameraSerializedData()
         {
         }

         /// <summary>
         /// Initializes a new instance of the <see cref="CameraSerializedData"/> class for serialization purpose.
         /// </summary>
         /// <param name="camera">The camera.</param>
         public CameraSerializedData(MOCamera camera)
            : base(camera)
         {
            // The two camera flags are added on top of the base state. They must stay matched with
            // the reads in FillWithSerializedData so that a save followed by a load keeps them.
            ShowMotion = camera.ShowMotion;
            ShowRecording = camera.ShowRecording;
         }
      }
   }
}
