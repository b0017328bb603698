/*
 * Shows a picture on a map, loaded through the workspace's IMapService, and can link the picture
 * to an entity. Initialize subscribes to the service's ImageExtracted event and then queues an
 * extraction request. The request is keyed by the map object's Guid, or by UniqueId when there is
 * no map object, and UpdateImage matches results against that same key. A change of file on the
 * map object queues a new fetch. When the item is saved, FillMapObject writes the stretch, the
 * link and the file id, and uploads the current bitmap as PNG if there is no file id yet. Clicks,
 * hovering and entity-id changes drive tiles and notifications on the map host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.FileChache;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Maps.Items
{
	/// <summary>
	/// Nothing is queued before Initialize, because both FetchImage paths need m_mapService and a
	/// MapInstance with a non-empty MapId.
	/// </summary>
	public class ImageItem : LinksItem
	{
		/// <summary>
		/// Template parts found in OnApplyTemplate; MeasureOverride shows one of them and hides the
		/// other depending on the available width.
		/// </summary>
		private Label m_waitLabel;

		private Label m_pointsLabel;

		private Guid m_imageId;

		/// <summary>
		/// Stays null until UpdateLinkedEntities runs with a proxy and a non-empty entity id, and
		/// LinkedEntities returns it unchanged.
		/// </summary>
		private List<Guid> m_linkedEntities;

		/// <summary>
		/// Set only when HandleMouseEnter opened a notification, so HandleMouseLeave hides only
		/// notifications this item opened itself.
		/// </summary>
		private bool m_hasMouseEnterNotification;

		/// <summary>
		/// Defaults to true, so the item counts as fetching until a non-null Source arrives.
		/// </summary>
		public static readonly DependencyProperty IsFetchingImageProperty = DependencyProperty.Register("IsFetchingImage", typeof(bool), typeof(ImageItem), new PropertyMetadata(true));

		public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageItem), new PropertyMetadata(null, OnPropertySourceChanged));

		public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeof(ImageItem), new PropertyMetadata(Stretch.Fill));

		private IMapService m_mapService;

		public bool IsFetchingImage
		{
			get
			{
				return (bool)GetValue(IsFetchingImageProperty);
			}
			set
			{
				SetValue(IsFetchingImageProperty, value);
			}
		}

		public ImageSource Source
		{
			get
			{
				return (ImageSource)GetValue(SourceProperty);
			}
			set
			{
				SetValue(SourceProperty, value);
			}
		}

		public Stretch Stretch
		{
			get
			{
				return (Stretch)GetValue(StretchProperty);
			}
			set
			{
				SetValue(StretchProperty, value);
			}
		}

		public override Guid Type => EntityTypeId.Image;

		public override bool SupportsIdentity => true;

		/// <summary>
		/// A new list is built on every read.
		/// </summary>
		public override IList<EntityType> SupportedEntityTypes => new List<EntityType>
		{
			EntityType.Device,
			EntityType.RoutingZone,
			EntityType.Camera,
			EntityType.Area
		};

		public override IList<Guid> LinkedEntities => m_linkedEntities;

		static ImageItem()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageItem), new FrameworkPropertyMetadata(typeof(ImageItem)));
		}

		/// <summary>
		/// With no image id, FetchImage does nothing until a File invalidation or a call to
		/// FetchExistingImage supplies one.
		/// </summary>
		public ImageItem()
			: base((MOImage)null)
		{
			Background = Brushes.Transparent;
		}

		public ImageItem(MOImage image)
			: base(image)
		{
			if (image != null)
			{
				// A missing file gives Guid.Empty, which makes FetchImage skip the request.
				m_imageId = image.File.GetValueOrDefault(Guid.Empty);
				Stretch = image.Stretch;
				RenderTransformOrigin = new Point(0.5, 0.5);
				// A missing link gives Guid.Empty, and with that id the click and hover handlers
				// do nothing.
				base.EntityId = image.Link.GetValueOrDefault();
			}
			Background = Brushes.Transparent;
		}

		public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
		{
			base.Initialize(workspace, mapInstance);
			m_mapService = workspace.Services.Get<IMapService>();
			// Subscribing before FetchImage queues the request means a result raised for that
			// request reaches OnImageExtracted.
			m_mapService.ImageExtracted += OnImageExtracted;
			FetchImage();
		}

		private void OnImageExtracted(object sender, ImageQueueItem e)
		{
			// ImageExtracted is shared by every item listening on the service, so UpdateImage
			// keeps only results addressed to this item.
			UpdateImage(e);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			m_waitLabel = (Template?.FindName("PART_LabelWait", this) as Label);
			m_pointsLabel = (Template?.FindName("PART_Label", this) as Label);
		}

		protected override Size MeasureOverride(Size constraint)
		{
			Size result = base.MeasureOverride(constraint);
			// Both labels must exist in the template; otherwise visibility is left as the template
			// sets it.
			if (m_waitLabel != null && m_pointsLabel != null)
			{
				// With a width of 120 and a wait label wanting 80, the wait label shows; with a
				// width of 60 the points label shows instead.
				if (constraint.Width > m_waitLabel.DesiredSize.Width)
				{
					m_waitLabel.Visibility = Visibility.Visible;
					m_pointsLabel.Visibility = Visibility.Hidden;
				}
				else
				{
					m_waitLabel.Visibility = Visibility.Hidden;
					m_pointsLabel.Visibility = Visibility.Visible;
				}
			}
			return result;
		}

		private static void OnPropertyEntityIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ImageItem imageItem)
			{
				imageItem.OnEntityIdChanged();
			}
		}

		protected override void OnEntityIdChanged()
		{
			base.OnEntityIdChanged();
			// hasTile can only become true while the host is monitoring, so the tile is rebuilt
			// only in monitoring mode.
			bool hasTile = false;
			if (base.MapHost != null)
			{
				if (base.MapHost.Monitoring != null && base.MapHost.IsMonitoring)
				{
					hasTile = base.MapHost.HasTile(this);
					base.MapHost.UpdateEntityMonitorFilter();
				}
				UpdateLinkedEntities();
			}
			if (base.Workspace != null && hasTile)
			{
				ITileContentBuilderService tileContentBuilderService = base.Workspace.Services.Get<ITileContentBuilderService>();
				if (base.MapHost != null && tileContentBuilderService != null)
				{
					// The tile is hidden and then shown again with content built for the new
					// EntityId, which replaces what it displayed for the old one.
					base.MapHost.HideTile(this, false);
					ITileContentGroup contentGroup = tileContentBuilderService.Build(base.EntityId);
					base.MapHost.DisplayTile(this, contentGroup, false);
				}
			}
		}

		protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
		{
			base.OnInvalidated(flags, isLocalUpdate);
			// A new file is fetched whenever the map object's file changes, even after an
			// image has already been shown.
			if (flags.GetFlags().Contains(MapObjectValidFlags.File) && base.MapObject.File.HasValue)
			{
				m_imageId = base.MapObject.File.Value;
				FetchImage();
			}
			// EntityId and Stretch are refreshed on every invalidation, whatever the flags.
			MOImage moImage = base.MapObject as MOImage;
			if (moImage != null)
			{
				base.EntityId = base.MapObject.Link.GetValueOrDefault();
				Stretch = moImage.Stretch;
			}
		}

		private void UpdateLinkedEntities()
		{
			// When it returns early, m_linkedEntities keeps its previous value.
			if (Proxy == null || m_entityId == Guid.Empty || IsInDesignerMode)
			{
				return;
			}
			m_linkedEntities = MapsHelper.GetLinkedEntities(Proxy, m_entityId);
		}

		protected override bool HandleDoubleClick()
		{
			if (EntityId != Guid.Empty && base.MapHost != null && !IsInDesignerMode)
			{
				base.MapHost.DisplayEntity(EntityId);
				return true;
			}
			return false;
		}

		protected override bool HandleSingleClick()
		{
			// If the item has links or floors, the base class handles the click instead.
			bool hasLinks = base.GetLinks().Any() || GetFloors().Any();
			bool handled = false;
			if (hasLinks)
			{
				return base.HandleSingleClick();
			}
			ITileContentBuilderService tileContentBuilderService = base.Workspace.Services.Get<ITileContentBuilderService>();
			if (base.MapHost != null && m_entityId != Guid.Empty && tileContentBuilderService != null)
			{
				// The entity is first read as an area so that its map can be used; if it is not an
				// area, the id itself is tried as a map.
				IBOArea area = Workspace.Proxy.EntityManager.GetEntity<IBOArea>(m_entityId);
				IBOMap map = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(area?.Map ?? m_entityId);
				if (map != null)
				{
					// Switching the host to the map leaves handled false; only a displayed tile
					// reports the click as handled.
					base.MapHost.MapId = ((IBOEntity)map).EntityGuid;
				}
				else
				{
					ITileContentGroup contentGroup = tileContentBuilderService.Build(m_entityId);
					if (contentGroup != null)
					{
						base.MapHost.DisplayTile(this, contentGroup, false);
						handled = true;
					}
				}
			}
			return handled;
		}

		protected override bool HandleMouseEnter()
		{
			// Nothing happens if the host already shows a notification for this item.
			if (base.MapHost != null && EntityId != Guid.Empty && !base.MapHost.HasNotification(this))
			{
				base.Cursor = Cursors.Hand;
				if (base.MapHost.IsMonitoring && !IsLinksBoxOpen)
				{
					base.MapHost.DisplayNotification(this, EntityId, false);
					m_hasMouseEnterNotification = true;
					return true;
				}
			}
			return false;
		}

		protected override bool HandleMouseLeave()
		{
			if (m_hasMouseEnterNotification)
			{
				m_hasMouseEnterNotification = false;
				base.Cursor = Cursors.Arrow;
				// An alarm notification is left in place even when the pointer leaves.
				if (base.MapHost != null && base.MapHost.IsMonitoring && EntityId != Guid.Empty && !IsLinksBoxOpen && !base.MapHost.HasAlarmNotification(this))
				{
					base.MapHost.HideNotification(this);
					return true;
				}
			}
			return false;
		}

		public override bool SupportsEvent(FieldsCollection fields)
		{
			if (fields == null || base.Workspace == null)
			{
				return false;
			}
			if (EntityId.Equals(Guid.Empty))
			{
				return false;
			}
			// The item takes an event when its entity is attached to an alarm in the fields or is
			// their source.
			return MapFieldsCollectionHelper.IsAttachedToAlarm(base.Workspace, EntityId, fields) || MapFieldsCollectionHelper.IsSourceOf(EntityId, fields);
		}

		private void UpdateImage(ImageQueueItem item)
		{
			// Matches the same key that FetchImage passes to EnqueueImageExtraction: the map
			// object's Guid, or UniqueId when there is no map object.
			if (base.MapObject != null && base.MapObject.Guid == item.MapObjectId || (base.MapObject == null && UniqueId == item.MapObjectId))
			{
				// The dependency properties are set through the item's Dispatcher, so the
				// assignment runs on the thread that owns the item.
				Dispatcher.BeginInvoke(new Action(delegate
				{
					Source = item.Image;
					IsFetchingImage = false;
				}), new object[0]);
			}
		}

		public void FetchExistingImage(Guid imageId, Guid mapId)
		{
			// Both ids must be non-empty; otherwise nothing is queued.
			if (!(imageId == Guid.Empty) && !(mapId == Guid.Empty))
			{
				FetchImage(imageId, mapId);
			}
		}

		private void FetchImage()
		{
			if (base.MapInstance != null && base.MapInstance.MapId != Guid.Empty)
			{
				FetchImage(m_imageId, base.MapInstance.MapId);
			}
		}

		private void FetchImage(Guid imageId, Guid mapId)
		{
			if (m_mapService != null && !(imageId == Guid.Empty) && base.MapInstance != null && base.MapInstance.MapId != Guid.Empty && !(mapId == Guid.Empty))
			{
				IsFetchingImage = true;
				// IsFetchingImage is set back to true before the request, so a replaced image
				// shows the fetching state again until the new Source arrives.
				m_mapService.EnqueueImageExtraction(mapId, base.MapObject?.Guid ?? base.UniqueId, imageId);
			}
		}

		public FileCacheInfo GetFileInfo(Guid imageId, Guid mapId)
		{
			// Returns null when there is no proxy or file cache manager.
			FileCacheInfo result = null;
			if (Proxy != null && Proxy.FileCacheManager != null)
			{
				result = Proxy.FileCacheManager.GetFile(imageId);
			}
			return result;
		}

		private static void OnPropertySourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ImageItem imageItem)
			{
				imageItem.OnSourceChanged();
			}
		}

		private void OnSourceChanged()
		{
			// Setting Source to null leaves IsFetchingImage unchanged.
			if (Source != null)
			{
				IsFetchingImage = false;
			}
		}

		protected override IMapObject CreateMapObject()
		{
			return new MOImage();
		}

		protected override void FillMapObject(IMapObject obj)
		{
			base.FillMapObject(obj);
			MOImage moImage = obj as MOImage;
			if (moImage != null)
			{
				moImage.Stretch = Stretch;
				// Link is cleared first and set only for a non-empty EntityId, so an unlinked
				// image is saved with a null link.
				moImage.Link = null;
				if (EntityId != Guid.Empty)
				{
					moImage.Link = EntityId;
				}
				BitmapSource bitmapSource = Source as BitmapSource;
				// An existing file id is kept; otherwise m_imageId is used, and the bitmap is
				// uploaded only when that id is empty too.
				if (!moImage.File.HasValue)
				{
					if (m_imageId == Guid.Empty)
					{
						// If Source is not a BitmapSource, this returns Guid.Empty and File is
						// saved as Guid.Empty.
						m_imageId = GetImageId(bitmapSource);
					}
					moImage.File = m_imageId;
				}
			}
		}

		private Guid GetImageId(BitmapSource source)
		{
			if (source != null)
			{
				source.Freeze();
				WriteableBitmap writeableBitmap = new WriteableBitmap(source);
				using (MemoryStream memoryStream = new MemoryStream())
				{
					// Re-encodes the image as a single-frame PNG and stores the bytes in the file
					// cache under the current map id; the returned Guid becomes the file id.
					new PngBitmapEncoder
					{
						Frames = 
					{
						BitmapFrame.Create(writeableBitmap)
					}
					}.Save(memoryStream);
					return Proxy.FileCacheManager.SetFile(MapInstance.MapId, memoryStream.ToArray(), "", FileCacheCategories.None.ToString());
				}
			}
			return Guid.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// Clearing Source and unsubscribing stops the map service from keeping this item
				// alive through its event and from calling it after disposal.
				Source = null;
				if (m_mapService != null)
				{
					m_mapService.ImageExtracted -= OnImageExtracted;
				}
			}
		}
	}
}
