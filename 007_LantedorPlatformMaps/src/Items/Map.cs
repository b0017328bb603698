/*
 * Shows another map's thumbnail as an item on a map and switches the host to that map when
 * clicked. The entity is resolved either through an entity that supports maps (its Map value) or
 * as a map itself. The thumbnail is frozen on a pool thread, then applied on the dispatcher, and
 * the item is re-measured to match it. While the host is monitoring, hovering shows a
 * notification, and a five-second dispatcher timer hides it after the mouse leaves unless an alarm
 * notification is present. Events are accepted when the base accepts them or when their source is
 * one of the linked entities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
	[MapLayer("{6795529A-7F89-49CB-8C0D-99E7B1B1A8A6}", 1808, 2000)]
	public class Map : EntityMapItem
	{
		/// <summary>
		/// Id of the thumbnail last applied, so RefreshThumbnail skips reloading the same image and
		/// IsUpdateRequired can detect a changed one.
		/// </summary>
		private Guid m_thumbnailId;

		/// <summary>
		/// Stays null until UpdateLinkedEntities runs with a proxy, outside designer mode, with a
		/// non-empty id; SupportsEvent returns false while it is null.
		/// </summary>
		private List<Guid> m_linkedEntities;

		/// <summary>
		/// Set only when HandleMouseEnter displayed the notification itself, so leaving and the
		/// timer tick act only on that notification.
		/// </summary>
		private bool m_hasMouseEnterNotification;

		private System.Windows.Threading.DispatcherTimer m_notificationTimer = null;

		public static readonly DependencyProperty ThumbnailProperty;

		public override Guid LayerId => new Guid("{6795529A-7F89-49CB-8C0D-99E7B1B1A8A6}");

		public override System.Collections.Generic.IList<System.Guid> LinkedEntities => m_linkedEntities;

		public override System.Collections.Generic.IList<EntityType> SupportedEntityTypes => new System.Collections.Generic.List<EntityType> { EntityType.Map };

		public override bool SupportsIdentity => true;

		public ImageSource Thumbnail
		{
			get
			{
				return (ImageSource)GetValue(ThumbnailProperty);
			}
			set
			{
				SetValue(ThumbnailProperty, value);
			}
		}

		public override Guid Type => EntityTypeId.Map;

		static Map()
		{
			// The default is the generic large map image, so Thumbnail has a value before any
			// refresh has run.
			ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(ImageSource), typeof(Map), new PropertyMetadata(ImageProvider.GetImageSource((Enum)Images.LargeImage.Map)));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Map), new FrameworkPropertyMetadata(typeof(Map)));
		}

		public Map()
		{
			InitTimer();
		}

		public Map(Guid entityId)
			: base(entityId)
		{
			InitTimer();
		}

		public Map(MOMap map)
			: base(map)
		{
			InitTimer();
		}

		public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
		{
			base.Initialize(workspace, mapInstance);
			RefreshThumbnail();
			UpdateLinkedEntities();
		}

		private void UpdateLinkedEntities()
		{
			if (Proxy != null && !IsInDesignerMode && m_entityId != Guid.Empty)
			{
				m_linkedEntities = MapsHelper.GetLinkedEntities(Proxy, m_entityId);
			}
		}

		/// <summary>
		/// Beyond the base result, reports true only for MapGroup updates flagged
		/// ModifiedInformation whose resolved map now has a different thumbnail id, e.g. stored A,
		/// map now reports B.
		/// </summary>
		public override bool IsUpdateRequired(EventUpdateData updateData)
		{
			bool result = base.IsUpdateRequired(updateData);
			if (updateData != null && Proxy != null)
			{
				Guid guid = Guid.Empty;
				if (updateData.EntityType == EntityType.MapGroup)
				{
					IBOSupportMaps entity = Proxy.EntityManager.GetEntity<IBOSupportMaps>(m_entityId);
					if (entity != null)
					{
						guid = entity.Map;
					}
					else
					{
						IBOMap entity2 = Proxy.EntityManager.GetEntity<IBOMap>(m_entityId);
						if (entity2 != null)
						{
							guid = entity2.EntityGuid;
						}
					}
				}
				if (guid != Guid.Empty && updateData.ValidFlag.HasFlag(ValidFlags.ModifiedInformation))
				{
					IBOMap entity3 = Proxy.EntityManager.GetEntity<IBOMap>(guid);
					if (entity3 != null && entity3.ThumbnailId != m_thumbnailId)
					{
						result = true;
					}
				}
			}
			return result;
		}

		public override void Update(EventUpdateData updateData)
		{
			base.Update(updateData);
			// Only ModifiedInformation updates reload the thumbnail; other updates go to the base
			// alone.
			if (updateData != null && updateData.ValidFlag.HasFlag(ValidFlags.ModifiedInformation))
			{
				RefreshThumbnail();
			}
		}

		protected override void Init()
		{
			base.Init();
			// Local size values and max limits are cleared so that the thumbnail's own dimensions
			// set below are not clipped.
			this.ClearValue(FrameworkElement.HeightProperty);
			this.ClearValue(FrameworkElement.WidthProperty);
			this.ClearValue(FrameworkElement.MaxHeightProperty);
			this.ClearValue(FrameworkElement.MaxWidthProperty);
			Height = Thumbnail.Height;
			Width = Thumbnail.Width;
		}

		private void InitTimer()
		{
			if (m_notificationTimer == null)
			{
				// Every constructor calls this, and the null check creates the timer only once;
				// the timer is created stopped.
				m_notificationTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Input)
				{
					Interval = TimeSpan.FromSeconds(5.0)
				};
				m_notificationTimer.Tick += OnNotificationTimerTick;
			}
		}

		private void OnNotificationTimerTick(object sender, EventArgs e)
		{
			// Stopping on the first tick makes the delay one-shot for each mouse leave.
			m_notificationTimer.Stop();
			// An alarm notification is left visible; only the hover notification is hidden, and
			// only while monitoring.
			if (m_hasMouseEnterNotification && MapHost != null && MapHost.IsMonitoring && !MapHost.HasAlarmNotification(this) && EntityId != Guid.Empty)
			{
				MapHost.HideNotification(this);
				m_hasMouseEnterNotification = false;
			}
		}

		protected override void OnEntityIdChanged()
		{
			base.OnEntityIdChanged();
			UpdateLinkedEntities();
			RefreshThumbnail();
		}

		public void RefreshThumbnail()
		{
			if (Proxy != null && EntityId != Guid.Empty)
			{
				// If EntityId supports maps, its Map is used; otherwise EntityId is treated as the
				// map id.
				IBOSupportMaps entity = Proxy.EntityManager.GetEntity<IBOSupportMaps>(EntityId);
				IBOMap entity2 = Proxy.EntityManager.GetEntity<IBOMap>(entity?.Map ?? EntityId);
				// An unchanged thumbnail id does nothing; a missing map resets the id to empty and
				// restores the default image.
				if (entity2 != null && m_thumbnailId != entity2.ThumbnailId)
				{
					m_thumbnailId = entity2.ThumbnailId;
					SetMapThumbnail(entity2.Thumbnail);
				}
				else if (entity2 == null)
				{
					m_thumbnailId = Guid.Empty;
					SetMapThumbnail(ImageProvider.GetImageSource((Enum)Images.LargeImage.Map));
				}
			}
		}

		protected override IMapObject CreateMapObject()
		{
			return new MOMap();
		}

		protected override void FillMapObject(IMapObject obj)
		{
			base.FillMapObject(obj);
		}

		private void SetMapThumbnail(BitmapSource mapThumbnail)
		{
			// Freezing makes the bitmap usable from the dispatcher thread; any exception is traced
			// through the workspace diagnostic service when one exists.
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					mapThumbnail?.Freeze();
					Dispatcher.BeginInvoke((Action)delegate
					{
						Thumbnail = mapThumbnail;
						// Size follows the thumbnail, so position is recomputed once the engine is
						// available.
						if (MapEngine != null)
						{
							MeasurePosition(MapEngine);
							Reposition(MapEngine);
						}
					}, new object[0]);
				}
				catch (Exception ex)
				{
					(base.Workspace?.Services.Get<Lantedor.Synergis.Common.Interfaces.Services.IDiagnosticService>())?.Trace("Error occured while retrieving thumbnail", ex);
				}
			});
		}

		/// <summary>
		/// True when no map-supporting entity is found (including with no proxy), since the id is
		/// then taken as a map; false only when such an entity has an empty Map.
		/// </summary>
		private bool HasValidMap(Guid areaId)
		{
			IBOSupportMaps entity = Proxy?.EntityManager.GetEntity<IBOSupportMaps>(areaId);
			if (entity != null)
			{
				return entity.Map != Guid.Empty;
			}
			return true;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Refreshes the border's tooltip binding once the template parts exist.
			Border border = Template?.FindName("PART_Border", this) as Border;
			if (border != null)
			{
				System.Windows.Data.BindingExpression bindingExpression = border.GetBindingExpression(FrameworkElement.ToolTipProperty);
				bindingExpression?.UpdateTarget();
			}
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();
			// Size follows the thumbnail only when no relative size is set, i.e. both relative
			// values are zero.
			if (RelativeHeight == 0.0 && RelativeWidth == 0.0 && Thumbnail != null)
			{
				Height = Thumbnail.Height;
				Width = Thumbnail.Width;
			}
		}

		public override bool SupportsEvent(Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields)
		{
			if (fields == null)
			{
				return false;
			}
			if (base.SupportsEvent(fields))
			{
				return true;
			}
			// A missing field yields Guid.Empty, which matches a linked entity only if the list
			// holds Guid.Empty.
			Guid valueOrDefault = fields.GetValueOrDefault<Guid>("SourceEntityGuid");
			if (m_linkedEntities != null)
			{
				return m_linkedEntities.Contains(valueOrDefault);
			}
			return false;
		}

		protected override bool HandleSingleClick()
		{
			// Does nothing when the host already shows this entity id.
			if (MapHost != null && EntityId != Guid.Empty && MapHost.MapId != EntityId)
			{
				IBOSupportMaps entity = Proxy.EntityManager.GetEntity<IBOSupportMaps>(EntityId);
				// If no map resolves, the base click handling decides.
				if (!(Proxy.EntityManager.GetEntity<IBOMap>(entity?.Map ?? EntityId) is IBOMap map))
				{
					return base.HandleSingleClick();
				}
				// Navigates only when the host's current id resolves to a different map, so a
				// different entity leading to the same map causes no navigation; the flag is set
				// before MapId changes.
				if (MapsHelper.GetMapId(Proxy, MapHost.MapId) != map.EntityGuid && HasValidMap(EntityId))
				{
					MapHost.RequestedNavigationFromMapItem = true;
					MapHost.MapId = EntityId;
					return true;
				}
			}
			return false;
		}

		protected override bool HandleDoubleClick()
		{
			// A double click behaves exactly like a single click.
			return HandleSingleClick();
		}

		protected override bool HandleDrag()
		{
			// Map items cannot be dragged.
			return false;
		}

		protected override bool HandleMouseEnter()
		{
			// The hand cursor is shown even when an alarm notification is present, but the hover
			// notification is displayed only when there is none.
			if (MapHost != null && MapHost.IsMonitoring && EntityId != Guid.Empty && !MapHost.HasNotification(this))
			{
				Cursor = Cursors.Hand;
				if (MapHost.IsMonitoring && !MapHost.HasAlarmNotification(this))
				{
					MapHost.DisplayNotification(this, EntityId, true);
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
				Cursor = Cursors.Arrow;
				// Hiding is deferred to the timer tick five seconds later; the flag stays set
				// until then.
				m_notificationTimer.Start();
				return true;
			}
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// The Tick handler is detached and the timer dropped so that it no longer calls
				// into this item.
				Thumbnail = null;
				if (m_notificationTimer != null)
				{
					m_notificationTimer.Tick -= OnNotificationTimerTick;
					m_notificationTimer = null;
				}
			}
		}
	}
}
