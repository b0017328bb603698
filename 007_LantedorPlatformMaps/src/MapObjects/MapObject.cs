using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Drawing;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Serialization;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.MapObjects
{
   /// <summary>
   /// A MapObject (or <see cref="IMapObject"/>) is a generic map element such as an entity,
   /// a selection, an overlay graphic.  It has no graphical user representation but
   /// rather provides an interface to access all the properties.
   /// <para>
   /// A <see cref="IMapObjectView"/> is "attached" to every object and provides the graphical representation.
   /// The object, combined with its view, form the <see cref="MapItem"/>.
   /// </para>
   /// <para>
   /// MapObjects are managed by a <see cref="IMapObjectProvider"/>.
   /// </para>
   /// </summary>
   /// <seealso cref="IMapObjectView"/>
   /// <seealso cref="IMapObjectProvider"/>
   public abstract class MapObject : IMapObject, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject, IEquatable<IMapObject>
   {
      /// <summary>
      /// A decimal degree that can be added or substrated to another when comparing
      /// </summary>
      public const double DecimalDegreeTolerance = 0.000001;

      #region Variables

      /// <summary>
      /// The geometric fields change only through their setters, which compare against a tolerance
      /// and raise Invalidate. Writing to a field directly would skip the change notice to the
      /// owner.
      /// </summary>
      private double m_latitude;
      private double m_longitude;
      private double m_relativeHeight;
      private double m_relativeWidth;
      private Guid? m_file;
      private Guid? m_link;
      private Guid? m_map;
      private string m_data;
      private double m_rotation;
      private IWorkspace m_workspace;
      private int m_zindex;
      protected IDatastoreProxy m_proxy;
      #endregion

      /// <summary>
      /// Gets the map object type.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public abstract Guid Type { get; }

      /// <summary>
      /// Gets and sets the color of the map item.
      /// </summary>
      /// <value>
      /// The color of the background.
      /// </value>
      public Color Background
      {
         // Setting this raises no Invalidate, so the owner is not told when only the colour
         // changes.
         get; set;
      }

      // Cluster properties
      /// <summary>
      /// Number of active child items (Active alarm or active badge request)
      /// </summary>
      /// <value>
      /// the number of active child items
      /// </value>
      public int ClusteredActiveItems
      {
         get;
         // Only derived types can set this; external code reads it only.
         protected set;
      }

      /// <summary>
      /// Id of the cluster used to identify wich cluster encapsulate a ClusterObject
      /// </summary>
      /// <value>
      /// Unique Id of the cluster.
      /// </value>
      public Guid ClusterId
      {
         get;
         set;
      }

      /// <summary>
      /// Gets the fields.
      /// </summary>
      public FieldsCollection Fields
      {
         get;
         set;
      }

      /// <summary>
      /// The resource Id to be used to retrieve the file
      /// </summary>
      public Guid? File
      {
         get
         {
            return m_file;
         }
         set
         {
            // The change notice is raised only on a real change. Setting the same value again,
            // including null over null, sends nothing to the owner.
            if (value != m_file)
            {
               m_file = value;
               Invalidate(MapObjectValidFlags.File);
            }
         }
      }

      /// <summary>
      /// Gets the map object global unique identifier
      /// </summary>
      /// <value>
      /// The unique identifier.
      /// </value>
      public Guid Guid => Id;

      /// <summary>
      /// Gets the map object’s unique identifier.
      /// </summary>
      /// <value>
      /// The id.
      /// </value>
      public Guid Id
      {
         get; internal set;
      }

      /// <summary>
      /// Gets whether this map item is to be clustered or not
      /// </summary>
      public virtual bool IsClusterable => true;

      /// <summary>
      /// Gets whether this map item can be serialized or not
      /// </summary>
      public virtual bool IsSerializable => true;

      /// <summary>
      /// The entity that is associated to the map object.
      /// <para>For example: For a door map object, this contains an object with all the door's information.</para>
      /// </summary>
      public Guid? Link
      {
         get
         {
            return m_link;
         }
         set
         {
            if (value != m_link)
            {
               m_link = value;
               Invalidate(MapObjectValidFlags.Link);
            }
         }
      }

      /// <summary>
      /// Geographical position of the map object
      /// </summary>
      public double Latitude
      {
         get => m_latitude;
         set
         {
            // Changes of 0.000001 degrees or less are ignored and the old value is kept. For
            // example, moving from 45.0 to 45.0000005 leaves Latitude at 45.0 and raises no
            // Position update.
            if (Math.Abs(value - m_latitude) > DecimalDegreeTolerance)
            {
               m_latitude = value;
               Invalidate(MapObjectValidFlags.Position);
            }
         }
      }

      /// <summary>
      /// Gets the layer the map object is part of.
      /// </summary>
      /// <value>
      /// The layer.
      /// </value>
      public virtual Guid LayerId => DefaultMapLayers.DefaultId;

      /// <summary>
      /// Geographical position of the map object
      /// </summary>
      public double Longitude
      {
         get => m_longitude;
         set
         {
            if (Math.Abs(value - m_longitude) > DecimalDegreeTolerance)
            {
               m_longitude = value;
               Invalidate(MapObjectValidFlags.Position);
            }
         }
      }

      /// <summary>
      /// Identifer of the map this object is on
      /// </summary>
      public Guid? Map
      {
         get => m_map;
         internal set => m_map = value;
      }

      /// <summary>
      /// Xml data to customize the UserControl attached to the Map Item.
      /// </summary>
      public string Data
      {
         get => m_data;
         set
         {
            if (value != m_data)
            {
               m_data = value;
               Invalidate(MapObjectValidFlags.Data);
            }
         }
      }

      /// <summary>
      /// Gets the <see cref="IMapObjectProvider"/> that owns this object
      /// </summary>
      /// <value>The owner.</value>
      public IMapObjectProvider Owner
      {
         get; private set;
      }

      /// <summary>
      /// Relative height of the graphic.
      /// </summary>
      /// <remarks>
      /// <para>
      /// The relative height is based on the map height. It is a value between 0..1 where 1 would
      /// mean that the height of the map item would stretch all the height of the map.
      /// </para>
      /// </remarks>
      public double RelativeHeight
      {
         get => m_relativeHeight;
         set
         {
            // The same tolerance applies to the relative size. A width of 0.5 set to 0.5000001
            // keeps 0.5. A NaN value always fails this comparison, so a NaN is never stored
            // through this setter.
            if (Math.Abs(value - m_relativeHeight) > DecimalDegreeTolerance)
            {
               m_relativeHeight = value;
               Invalidate(MapObjectValidFlags.Size);
            }
         }
      }

      /// <summary>
      /// Relative width of the graphic.
      /// </summary>
      /// <remarks>
      /// <para>
      /// The relative width is based on the map width. It is a value between 0..1 where 1 would
      /// mean that the width of the map item would stretch all the width of the map.
      /// </para>
      /// </remarks>
      public double RelativeWidth
      {
         get => m_relativeWidth;
         set
         {
            if (Math.Abs(value - m_relativeWidth) > DecimalDegreeTolerance)
            {
               m_relativeWidth = value;
               Invalidate(MapObjectValidFlags.Size);
            }
         }
      }

      /// <summary>
      /// Gets or sets the amount to rotate the <see cref="MapItem"/>
      /// </summary>
      public double Rotation
      {
         get => m_rotation;
         set
         {
            // Rotation uses exact equality here, but Equals compares it with the tolerance.
            if (value != m_rotation)
            {
               m_rotation = value;
               Invalidate(MapObjectValidFlags.Rotation);
            }
         }
      }

      /// <summary>
      /// Gets or sets the scale to apply to the dimension of the graphic.
      /// </summary>
      public Point Scale
      {
         get; set;
      }

      /// <summary>
      /// Gets the workspace object.
      /// </summary>
      /// <value>
      /// The workspace.
      /// </value>
      public IWorkspace Workspace => m_workspace;

      /// <summary>
      /// Gets or sets the vertical z-order position of the <see cref="MapItem"/>.
      /// </summary>
      public int ZIndex
      {
         get => m_zindex;
         set
         {
            if (value != m_zindex)
            {
               m_zindex = value;
               // A z-order change reports the Rotation flag, so owners see a stacking change as a
               // rotation update.
               Invalidate(MapObjectValidFlags.Rotation);
            }
         }
      }

      /// <summary>
      /// Indicates wether or not the update comes from the user or from the NP.
      /// </summary>
      private bool m_isLocalUpdate = true;

      /// <summary>
      /// Gets a value indicating whether this instance is currently being updated through the properties.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance is updating; otherwise, <c>false</c>.
      /// </value>
      protected bool IsUpdating
      {
         // This is set only by BeginUpdate and cleared by EndUpdate. Derived types read it to tell
         // property-driven updates apart from others.
         get; private set;
      }

      /// <summary>
      /// Gets or sets the state colors.
      /// </summary>
      /// <value>
      /// The state colors.
      /// </value>
      public IList<IMapObjectStateColor> StateColors { get; set; }

      /// <summary>
      /// Gets a value indicating whether [is state visible].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [is state visible]; otherwise, <c>false</c>.
      /// </value>
      public bool IsStateVisible { get; set; }

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="MapObject"/> class.
      /// </summary>      
      protected MapObject()
      {
         // Every new object gets a fresh identity. SetInitialParameters or Deserialize may replace
         // it later.
         Id = Guid.NewGuid();
      }
      #endregion

      // General
      /// <summary>
      /// Initializes the map object with a workspace object.
      /// </summary>
      /// <param name="workspace">The workspace object.</param>
      /// <param name="owner"></param>
      public void Initialize(IWorkspace workspace, IMapObjectProvider owner)
      {
         // The workspace must be non-null, because its Proxy is read before Owner is set. Until
         // Owner is set, property changes send no notices.
         m_workspace = workspace;
         Initialize(workspace.Proxy);
         Owner = owner;
      }

      /// <summary>
      /// Initializes the map object with a workspace object.
      /// </summary>
      /// <param name="proxy"></param>
      public void Initialize(IDatastoreProxy proxy)
      {
         m_proxy = proxy;
      }

      /// <summary>
      /// Turn the flags on so that we do not Raise update events on the manager.
      /// </summary>
      /// <param name="isLocalUpdate">if set to <c>true</c> [is external update].</param>
      public void BeginUpdate(bool isLocalUpdate)
      {
         // The flag chosen here is stamped on every MapUpdate sent until EndUpdate. Calls do not
         // nest: one EndUpdate ends any number of BeginUpdate calls.
         m_isLocalUpdate = isLocalUpdate;
         IsUpdating = true;
      }

      /// <summary>
      /// Turn the flags off so that the instance does not rely on the flags to update.
      /// </summary>
      public void EndUpdate()
      {
         IsUpdating = false;
         // Outside an update block, changes are always reported as local.
         m_isLocalUpdate = true;
      }

      /// <summary>
      /// Creates the view for context.
      /// </summary>
      /// <param name="context">The context.</param>
      /// <returns>The <see cref="IMapObjectView"/>.</returns>
      public IMapObjectView CreateView(IMapContext context)
      {
         IMapObjectView view = CreateView();
         if (view is MapItem item)
            item.Map = context.MapId;
         return view;
      }

      /// <summary>Creates a view for this object.</summary>
      /// <returns>The view</returns>
      public abstract IMapObjectView CreateView();

      /// <summary>
      /// Indicates whether the map object is equal to another <see cref="IMapObject"/> instance.
      /// </summary>
      /// <param name="other">An object to compare with this instance.</param>
      /// <returns>
      /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
      /// </returns>
      public virtual bool Equals(IMapObject other)
      {
         if (other is null)
            return false;

         // Identity plus placement decide equality. Background, state colours, Link and Data are
         // ignored. The tolerance tests use strict less-than, while the setters use greater-than,
         // so a difference of exactly 0.000001 is neither stored nor counted as equal.
         return Guid == other.Guid &&
                Math.Abs(Latitude - other.Latitude) < DecimalDegreeTolerance &&
                Math.Abs(Longitude - other.Longitude) < DecimalDegreeTolerance &&
                Math.Abs(RelativeWidth - other.RelativeWidth) < DecimalDegreeTolerance &&
                Math.Abs(RelativeHeight - other.RelativeHeight) < DecimalDegreeTolerance &&
                Math.Abs(Rotation - other.Rotation) < DecimalDegreeTolerance &&
                Scale == other.Scale &&
                ZIndex == other.ZIndex;
      }

      /// <summary>
      /// Verifies if the underlying link still valid.
      /// </summary>
      /// <returns>
      /// True if any link is linked map object, has been validated.
      /// </returns>
      public virtual bool IsValid()
      {
         // An object with no link, null or empty, is always valid. Otherwise it is valid only if
         // the entity manager still returns the entity, and this needs Initialize to have set the
         // proxy.
         var entityId = Link.GetValueOrDefault();
         return entityId == Guid.Empty || m_proxy.EntityManager.GetEntity<IBOEntity>(entityId) != null;
      }

      /// <summary>
      /// Prefetches the required entities
      /// </summary>
      public virtual IEnumerable<PrefetchQueryData> Prefetch()
      {
         // Null means there is nothing to prefetch. Callers must accept null as well as an empty
         // sequence.
         return null;
      }

      /// <summary>
      /// Deserializes the specified XML.
      /// </summary>
      /// <param name="mapId">The map identifier.</param>
      /// <param name="xml">The XML.</param>
      /// <returns><c>True</c> when the map object was successfully deserialized.</returns>
      public virtual bool Deserialize(Guid mapId, string xml)
      {
         bool result = false;
         var type = GetType();
         // Null or empty XML, or a type with no MapObjectAttribute, returns false without touching
         // the object.
         if (!string.IsNullOrEmpty(xml) && type.TryGetFirstAttribute(out MapObjectAttribute attribute))
         {
            try
            {
               var serializer = new XmlSerializer(attribute.Serializer);
               using (var reader = new StringReader(xml))
               {
                  // Content whose root does not map to the serializer type registered in the
                  // attribute throws. That exception, or any error while filling the object, is
                  // swallowed and reported as false. Properties already assigned by then stay
                  // changed.
                  if (serializer.Deserialize(reader) is SerializedData data)
                  {
                     // Filling goes through the property setters, so each changed value sends an
                     // Invalidate to the owner unless a BeginUpdate block is active.
                     FillWithSerializedData(m_proxy, mapId, data);
                     result = true;
                  }
               }
            }
            catch (Exception)
            {
               result = false;
            }

         }

         return result;
      }

      /// <summary>
      /// Serializes this instance.
      /// </summary>
      /// <param name="mapId">The identifier of the map object</param>
      /// <returns>The serialized data.</returns>
      public virtual string Serialize(Guid mapId)
      {
         if (GetType().TryGetFirstAttribute(out MapObjectAttribute attribute))
         {
            try
            {
               var xmlSettings = new XmlWriterSettings();
               xmlSettings.OmitXmlDeclaration = true;
               xmlSettings.Indent = true;
               var namespaces = new XmlSerializerNamespaces();
               // An empty prefix and namespace keep the xmlns declarations out of the stored XML.
               namespaces.Add(string.Empty, string.Empty);
               var serializer = new XmlSerializer(attribute.Serializer);
               using (var str = new StringWriter())
               {
                  using (var writer = XmlWriter.Create(str, xmlSettings))
                  {
                     // If GetSerializedData returns null, the result is not a serialized object of
                     // the expected type.
                     var data = GetSerializedData(m_proxy, mapId);
                     serializer.Serialize(writer, data, namespaces);
                     // The string is read inside the writer's using block, before the writer is
                     // disposed and flushed. The output depends on what the writer has already
                     // pushed into the StringWriter at this point.
                     return str.ToString();
                  }
               }
            }
            catch (Exception)
            {
            }
         }

         // An empty string is returned on any failure or when the type has no attribute, so
         // callers cannot tell a failure from empty output.
         return string.Empty;
      }

      /// <summary>
      /// Sets the initial object's parameter that cannot change later on.
      /// </summary>
      /// <param name="uniqueId">The unique id.</param>
      /// <param name="mapId">The map id.</param>
      public void SetInitialParameters(Guid uniqueId, Guid? mapId)
      {
         // The setter of Id is internal, so this is the public way to change identity after
         // construction. It raises no Invalidate.
         Id = uniqueId;
         Map = mapId;
      }

      /// <summary>
      /// Returns a description of this instance that is suitable for debugging.
      /// </summary>
      public string GetDebugSummary()
      {
         if (Link != null && Link != Guid.Empty)
            return $"MapObject Id=[{Id}] Entity=[{Link.Value.GetDebugDisplayForEntity()}]";

         return $"MapObject Id=[{Id}]";
      }

      /// <summary>
      /// Serializes the <see cref="SerializedData"/> for this map object.
      /// </summary>
      protected virtual object GetSerializedData(IDatastoreProxy proxy, Guid mapId)
      {
         var type = GetType();
         if (type.TryGetFirstAttribute(out MapObjectAttribute attribute))
         {
            try
            {
               // The serializer type needs a constructor that takes this object's type. The ones
               // shown take the matching MO subclass. If none matches, the result is null.
               return Activator.CreateInstance(attribute.Serializer, args: this);
            }
            catch (Exception)
            {
            }
         }

         return null;
      }

      /// <summary>
      /// Fills back this map object using serialized data.
      /// </summary>
      /// <param name="proxy">Datastore proxy</param>
      /// <param name="mapId">Map Id</param>
      /// <param name="data">Serialized data describing the overall extended properties of a Map Object.</param>
      protected virtual void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
      {
         if (data != null)
         {
            // Id is assigned first, so every following Invalidate already carries the restored
            // Guid.
            Id = data.Id;
            Latitude = data.Latitude;
            Longitude = data.Longitude;
            RelativeHeight = data.Height;
            RelativeWidth = data.Width;
            Rotation = data.Rotation;
            Scale = data.Scale;
            ZIndex = data.ZIndex;
            // Only entries that implement IMapObjectStateColor are kept. A missing list stays null
            // rather than becoming empty.
            StateColors = data.StateColors?.OfType<IMapObjectStateColor>().ToList();
            // Background is stored as a packed ARGB int and is restored through FromArgb, the
            // inverse of ToArgb used when saving.
            Background = data.Background.FromArgb();
            IsStateVisible = data.IsStateVisible;
         }
      }

      /// <summary>
      /// Invalidates the specified flags.
      /// </summary>
      /// <param name="flags">The flags.</param>
      protected void Invalidate(MapObjectValidFlags flags)
      {
         // Nothing is sent while there is no owner, so changes made before Initialize go
         // unreported.
         Owner?.Invalidate(new MapUpdate(Guid, flags, m_isLocalUpdate));
      }

      /// <summary>
      /// An abstract class for serialization
      /// </summary>
      public abstract class SerializedData : CompatibilityXmlSerializable
      {
         /// <summary>
         /// Gets or sets the id of this serialized mapobject.
         /// </summary>
         [XmlElement("Id")]
         public Guid Id { get; set; }

         /// <summary>
         /// Gets or sets the relative height of the graphic.
         /// </summary>
         [XmlElement("Height")]
         public double Height { get; set; }

         /// <summary>
         /// Gets or sets the latitude.
         /// </summary>
         [XmlElement("Latitude")]
         public double Latitude { get; set; }

         /// <summary>
         /// Gets or sets the longitude.
         /// </summary>
         [XmlElement("Longitude")]
         public double Longitude { get; set; }

         /// <summary>
         /// Gets or sets the rotation angle.
         /// </summary>
         [XmlElement("Rotation")]
         public double Rotation { get; set; }

         /// <summary>
         /// Gets or sets the scale factor of the graphic.
         /// </summary>
         [XmlElement("Scale")]
         public Point Scale { get; set; }

         /// <summary>
         /// Gets or sets the relative width of the graphic.
         /// </summary>
         [XmlElement("Width")]
         public double Width { get; set; }

         /// <summary>
         /// Gets or sets the Z index of the graphic compared to the others.
         /// </summary>
         [XmlElement("ZIndex")]
         public int ZIndex { get; set; }

         /// <summary>
         /// Gets or sets the colors.
         /// </summary>
         /// <value>
         /// The colors.
         /// </value>
         [XmlElement("StateColors")]
         public List<MapItemStateColor> StateColors { get; set; }

         /// <summary>
         /// Gets or sets the color of the background.
         /// </summary>
         /// <value>
         /// The color of the background.
         /// </value>
         [XmlElement("Background")]
         public int Background { get; set; }

         /// <summary>
         /// Gets or sets a value indicating whether this <see cref="MapObject.SerializedData"/> is visible.
         /// </summary>
         [XmlElement("IsStateVisible")]
         public bool IsStateVisible { get; set; }

         /// <summary>
         /// Initializes a new instance of the <see cref="SerializedData"/> class for Xml deserialization purpose only.
         /// </summary>
         protected SerializedData()
         {
         }

         /// <summary>
         /// Initializes a new instance of the <see cref="SerializedData"/> class for serialization purpose only.
         /// </summary>
         /// <param name="mapObject">The map item.</param>
         protected SerializedData(MapObject mapObject)
         {
            Id = mapObject.Guid;
            Latitude = mapObject.Latitude;
            Longitude = mapObject.Longitude;
            Height = mapObject.RelativeHeight;
            Width = mapObject.RelativeWidth;
            Rotation = mapObject.Rotation;
            Scale = mapObject.Scale;
            ZIndex = mapObject.ZIndex;
            // Only MapItemStateColor entries are written. State colours of any other
            // IMapObjectStateColor type are dropped on save.
            StateColors = mapObject.StateColors?.OfType<MapItemStateColor>().ToList();
            Background = mapObject.Background.ToArgb();
            IsStateVisible = mapObject.IsStateVisible;
         }
      }
   }
}
