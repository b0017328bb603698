/*
 * Static helpers for the map views. The type's static constructor reads the map settings once. The
 * methods build context menus, compute a map's pixel and geographic bounds, convert items between
 * pixel space and coordinates, and resolve maps, floors and linked entities through the datastore
 * proxy. Geofencing models each qualifying shape on a map as a rectangle, an ellipse or a point
 * ring in longitude/latitude space, then reports, for each input location, the shapes that contain
 * it. Map status files are read and written under a per-map lock, and Esri engines are configured
 * from the map management system configuration.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Spatial;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Utils;
using Lantedor.Platform.Interfaces.ContextualActions;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Configuration;
using Lantedor.Platform.Maps.ContextualActions;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Tiles;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Windows.Controls;
using Newtonsoft.Json.Linq;
using Define = Lantedor.Synergis.Common.Config.Define;
using Guids = Lantedor.Synergis.Common.Guids;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using RoleGuids = Lantedor.Sentinel.Common.Config.Define.RoleGuids;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.Helpers
{
	public static class MapsHelper
	{
		/// <summary>
		/// Orders points by their angle around IntersectPoint, so a jumbled set of corners can be
		/// put back into ring order before it becomes a polygon.
		/// </summary>
		private class ClockwisePointComparer : Comparer<Point>
		{
			public Point IntersectPoint { get; }


			public ClockwisePointComparer(Point intersectPoint)
			{
				IntersectPoint = intersectPoint;
			}


			/// <summary>
			/// Identical points compare equal before any trigonometry. Other points are ranked by
			/// Atan2 from -π to π in ascending order. In pixel space, where Y grows downward,
			/// ascending angle runs clockwise on screen. Two different points at the same angle
			/// also compare equal, so the sort may leave them in either order.
			/// </summary>
			public override int Compare(Point a, Point b)
			{
				if (a.X.Equals(b.X))
				{
					if (a.Y.Equals(b.Y))
					{
						return 0;
					}
				}
				double angleA = Math.Atan2(a.Y - IntersectPoint.Y, a.X - IntersectPoint.X);
				double angleB = Math.Atan2(b.Y - IntersectPoint.Y, b.X - IntersectPoint.X);
				if (angleA < angleB)
				{
					return -1;
				}
				if (angleB < angleA)
				{
					return 1;
				}
				return 0;
			}
		}

		/// <summary>
		/// Logger shared by every helper in this class.
		/// </summary>
		private static readonly ILogger m_logger = GlobalLogManager.GetClassLogger(typeof(MapsHelper));

		/// <summary>
		/// Separator style taken from the running application's resources. It is null when there is
		/// no current Application or no such resource, and separators then get no style.
		/// </summary>
		private static readonly Style m_separatorStyle = Application.Current?.Resources["PianoGlassMenuSeparator"] as Style;

		/// <summary>
		/// Forces a point as the decimal separator when numbers are written into geometry text,
		/// whatever the user's culture.
		/// </summary>
		private static readonly NumberFormatInfo InvariantNumberFormatInfo = new NumberFormatInfo
		{
			NumberDecimalSeparator = "."
		};

		/// <summary>
		/// True only when the first auto-scale pair in the configuration parsed.
		/// </summary>
		public static bool AutoScaleEntities { get; }

		/// <summary>
		/// Root folder for the map tile cache. It defaults to a MapsCache subfolder of the machine
		/// application data folder, and a non-empty configured path replaces it.
		/// </summary>
		public static string CacheFolder { get; }

		public static int LocalZoomLevel { get; }

		public static double MinScale { get; }

		public static int MinSize { get; }

		public static double MaxScale { get; }

		public static int MaxSize { get; }

		public static int MaximumImageSizeInPixel { get; }

		/// <summary>
		/// Third auto-scale value. It stays 0 when only two entries are configured.
		/// </summary>
		public static double ScaleHide { get; }
		/// <summary>
		/// One lock object per map id, shared by GetMapStatus and SaveMapStatus so that a read and
		/// a write of the same status.xml never overlap. Entries are added on first use and never
		/// removed.
		/// </summary>
		private static readonly ConcurrentDictionary<Guid, object> StatusLockMap = new ConcurrentDictionary<Guid, object>();

		private const string StatusFilename = "status.xml";

		/// <summary>
		/// Stays true unless a UI application configuration turns it off. GetEsriConfigurations
		/// copies it onto every configurer it builds.
		/// </summary>
		private static bool s_enableArcgisTokenAuthentication = true;

		/// <summary>
		/// Starts with built-in defaults and overrides them only when the current configuration is
		/// a UiApplicationConfigurationBase. Any other application keeps the defaults and leaves
		/// auto-scaling off.
		/// </summary>
		static MapsHelper()
		{
			CacheFolder = Path.Combine(Define.Product.MachineApplicationData, "MapsCache");
			LocalZoomLevel = 3;
			MaximumImageSizeInPixel = 0;
			if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase uiApplicationConfigurationBase)
			{
				string cacheFolder = uiApplicationConfigurationBase.Maps.CacheFolder;
				if (!string.IsNullOrEmpty(cacheFolder))
				{
					CacheFolder = cacheFolder;
				}
				LocalZoomLevel = uiApplicationConfigurationBase.Maps.LocalZoomLevel;
				MaximumImageSizeInPixel = uiApplicationConfigurationBase.Maps.MaximumImageSizeInPixel;
				s_enableArcgisTokenAuthentication = uiApplicationConfigurationBase.Maps.EnableArcgisTokenAuthentication;
				// Expected form is "scale=size;scale=size[;hideScale]". For example,
				// "0.5=20;2=60;5" gives MinScale 0.5, MaxScale 2, MinSize 20, MaxSize 60 and
				// ScaleHide 5.
				string[] entries = uiApplicationConfigurationBase.Maps.AutoScaleEntities?.Split(';');
				if (entries != null && entries.Length >= 2)
				{
					double firstScale = 0.0;
					int firstSize = 0;
					double secondScale = 0.0;
					int secondSize = 0;
					double hideScale = 0.0;
					// isValid starts false and only the first pair can set it, so a malformed first
					// pair disables auto-scaling even if the second parses. A malformed second
					// pair does not clear it, and its values are then left at 0. Decimal values
					// use a point as separator.
					bool isValid = false;
					string[] pair = entries[0].Split('=');
					if (pair.Length == 2)
					{
						isValid = true;
						isValid &= double.TryParse(pair[0], NumberStyles.Float, CultureInfo.InvariantCulture, out firstScale);
						isValid &= int.TryParse(pair[1], out firstSize);
					}
					pair = entries[1].Split('=');
					if (pair.Length == 2)
					{
						isValid &= double.TryParse(pair[0], NumberStyles.Float, CultureInfo.InvariantCulture, out secondScale);
						isValid &= int.TryParse(pair[1], out secondSize);
					}
					if (entries.Length >= 3)
					{
						pair = entries[2].Split('=');
						// The hide entry needs no '=': only the text before the first '=' is
						// parsed. A value that fails to parse leaves ScaleHide at 0 and does not
						// affect isValid.
						double.TryParse(pair[0], NumberStyles.Float, CultureInfo.InvariantCulture, out hideScale);
					}
					if (isValid)
					{
						AutoScaleEntities = true;
						// Scales and sizes are ordered separately, so pairs are not kept together.
						// "1=50;2=10" yields MinScale 1 and MaxScale 2, but MinSize 10 and MaxSize
						// 50.
						MinScale = Math.Min(firstScale, secondScale);
						MaxSize = Math.Max(secondSize, firstSize);
						MaxScale = Math.Max(secondScale, firstScale);
						MinSize = Math.Min(firstSize, secondSize);
						ScaleHide = hideScale;
					}
				}
			}
		}

		/// <summary>
		/// Runs on the thread pool. It gathers the prefetch requests of all map objects into one
		/// set, so duplicates are removed by PrefetchQueryData equality, then loads them in one
		/// ExecutePrefetch call. Exceptions are logged as warnings and never reach the awaiting
		/// caller.
		/// </summary>
		public static async Task PrefetchAsync(IDatastoreProxy proxy, IList<IMapObject> mapObjects)
		{
			await Task.Run(delegate
			{
				try
				{
					HashSet<PrefetchQueryData> hashSet = new HashSet<PrefetchQueryData>();
					foreach (IMapObject mapObject in mapObjects)
					{
						IEnumerable<PrefetchQueryData> enumerable = mapObject.Prefetch();
						if (enumerable != null)
						{
							foreach (PrefetchQueryData item in enumerable)
							{
								if (item != null)
								{
									hashSet.Add(item);
								}
							}
						}
					}
					ExecutePrefetch(proxy, hashSet);
				}
				catch (Exception ex)
				{
					m_logger.TraceWarning(ex, "Exception while prefetch map objects");
				}
			});
		}

		/// <summary>
		/// Same flow as the map object overload, but it asks each view for its Prefetch data.
		/// </summary>
		public static async Task PrefetchAsync(IDatastoreProxy proxy, IList<IMapObjectView> views)
		{
			await Task.Run(delegate
			{
				try
				{
					HashSet<PrefetchQueryData> hashSet = new HashSet<PrefetchQueryData>();
					foreach (IMapObjectView view in views)
					{
						IEnumerable<PrefetchQueryData> enumerable = view.Prefetch();
						if (enumerable != null)
						{
							foreach (PrefetchQueryData item in enumerable)
							{
								if (item != null)
								{
									hashSet.Add(item);
								}
							}
						}
					}
					ExecutePrefetch(proxy, hashSet);
				}
				catch (Exception ex)
				{
					m_logger.TraceWarning(ex, "Exception while prefetch map items");
				}
			});
		}

		/// <summary>
		/// Like the view overload, but each view gets the proxy through PrefetchExtended, so it can
		/// base its requests on entities already loaded.
		/// </summary>
		public static async Task PrefetchExtendedAsync(IDatastoreProxy proxy, IList<IMapObjectView> views)
		{
			await Task.Run(delegate
			{
				try
				{
					HashSet<PrefetchQueryData> hashSet = new HashSet<PrefetchQueryData>();
					foreach (IMapObjectView view in views)
					{
						IEnumerable<PrefetchQueryData> enumerable = view.PrefetchExtended(proxy);
						if (enumerable != null)
						{
							foreach (PrefetchQueryData item in enumerable)
							{
								if (item != null)
								{
									hashSet.Add(item);
								}
							}
						}
					}
					ExecutePrefetch(proxy, hashSet);
				}
				catch (Exception ex)
				{
					m_logger.TraceWarning(ex, "Exception while prefetch map items");
				}
			});
		}

		/// <summary>
		/// A null item gives an empty list. Otherwise the menu is anchored at the item's own
		/// Location.
		/// </summary>
		public static IList<Control> BuildMenuItems(IWorkspace workspace, IMapInstance mapInstance, MapItem mapItem, Guid entity)
		{
			if (mapItem == null)
			{
				return new List<Control>();
			}
			return BuildMenuItems(workspace, mapInstance, mapItem, entity, mapItem.Location);
		}

		/// <summary>
		/// The order is fixed: contextual actions, then a separator, then the item's own entries.
		/// HideUselessSeparators runs last, so a separator left at an edge or next to another
		/// separator is hidden completely.
		/// </summary>
		public static IList<Control> BuildMenuItems(IWorkspace workspace, IMapInstance mapInstance, MapItem mapItem, Guid entity, Coordinate location)
		{
			List<Control> list = new List<Control>();
			if (mapItem != null)
			{
				// The item's designer flag picks between edit-mode and run-mode contextual
				// actions.
				list.AddRange(BuildMenuItemsImp(workspace, mapInstance, location, entity, mapItem.IsInDesignerMode, mapItem));
				IList<Control> itemMenuItems = mapItem.AppendContextMenuItems();
				if (itemMenuItems != null)
				{
					list.AddRange(itemMenuItems.Where((Control item) => item != null));
				}
				list.HideUselessSeparators(hideCompletely: true);
			}
			return list;
		}

		/// <summary>
		/// Builds the menu for any UI target, without item-specific entries. Separators are cleaned
		/// up the same way as in the item overloads.
		/// </summary>
		public static IList<Control> BuildMenuItems(IWorkspace workspace, IMapInstance mapInstance, Coordinate location, Guid entityId, bool editMode, UIElement target)
		{
			IList<Control> list = BuildMenuItemsImp(workspace, mapInstance, location, entityId, editMode, target);
			list.HideUselessSeparators(hideCompletely: true);
			return list;
		}

		/// <summary>
		/// Produces items only when the map instance is an IMapHost. Any other instance, or a null
		/// one, gives an empty list.
		/// </summary>
		private static IList<Control> BuildMenuItemsImp(IWorkspace workspace, IMapInstance mapInstance, Coordinate location, Guid entityId, bool editMode, UIElement target)
		{
			List<Control> list = new List<Control>();
			if (mapInstance == null)
			{
				return list;
			}
			Guid mappingIdentifier = MappingHelper.GetMappingIdentifier(mapInstance.MapEngine);
			if (mapInstance is IMapHost mapHost)
			{
				IContextualActionsService service = workspace.Services.Get<IContextualActionsService>();
				// The context carries the hosting map's id, or Guid.Empty when no map is loaded.
				// The single entity is wrapped in a list, so actions receive a selection of one.
				MapContextualActionContext context = new MapContextualActionContext(target, mapHost.GetMap()?.EntityGuid ?? Guid.Empty, location, mapHost.ViewArea, entityId.ObjectToList(), editMode, mappingIdentifier);
				IList<MenuItem> actionItems = service.BuildMenuItems(context);
				if (actionItems.Count > 0)
				{
					list.AddRange(actionItems);
				}
				// The separator after the actions keeps them apart from any item-specific entries
				// that the caller appends next.
				if (actionItems.Count > 0)
				{
					list.Add(new Separator
					{
						Style = m_separatorStyle
					});
				}
			}
			return list;
		}

		/// <summary>
		/// Returns null when the engine or map is null. Otherwise it picks one of three cases: a
		/// georeferenced map, a geolocalized map without a valid reference, or a plain image map.
		/// Each case gives four corner coordinates and their pixel projections.
		/// </summary>
		public static MapItemBounds CalculateItemBounds(IMapEngine mapEngine, IBOMap map)
		{
			if (mapEngine == null || map == null)
			{
				return null;
			}
			MapItemBounds mapItemBounds;
			if (map.GeoReference != null && map.GeoReference.IsValid)
			{
				// Logical coordinates span 0 to 1 across the map image. Using -0.2 and 1.2 extends
				// the bounds by 20% of the image on every side.
				Point point = mapEngine.LogicalToPixel(new Point(-0.2, -0.2));
				Point point2 = mapEngine.LogicalToPixel(new Point(1.2, -0.2));
				Point point3 = mapEngine.LogicalToPixel(new Point(1.2, 1.2));
				Point point4 = mapEngine.LogicalToPixel(new Point(-0.2, 1.2));
				Coordinate coordinate = mapEngine.PixelToCoordinate(point);
				// Latitudes are clamped to ±85 and longitudes to ±180, so the extended corners
				// stay inside the range the engine can project back.
				coordinate = new Coordinate(coordinate.Latitude.Clamp(-85.0, 85.0), coordinate.Longitude.Clamp(-180.0, 180.0));
				Coordinate coordinate2 = mapEngine.PixelToCoordinate(point2);
				coordinate2 = new Coordinate(coordinate2.Latitude.Clamp(-85.0, 85.0), coordinate2.Longitude.Clamp(-180.0, 180.0));
				Coordinate coordinate3 = mapEngine.PixelToCoordinate(point3);
				coordinate3 = new Coordinate(coordinate3.Latitude.Clamp(-85.0, 85.0), coordinate3.Longitude.Clamp(-180.0, 180.0));
				Coordinate coordinate4 = mapEngine.PixelToCoordinate(point4);
				coordinate4 = new Coordinate(coordinate4.Latitude.Clamp(-85.0, 85.0), coordinate4.Longitude.Clamp(-180.0, 180.0));
				mapItemBounds = new MapItemBounds
				{
					IsGeolocalized = true,
					GeoBounds = new List<Coordinate>
					{
						coordinate,
						coordinate2,
						coordinate3,
						coordinate4
					},
					Bounds = new List<Point>()
				};
				{
					IEnumerator<Coordinate> enumerator = mapItemBounds.GeoBounds.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							Coordinate current = enumerator.Current;
							// Corners that fail to project are dropped, so Bounds can end up with
							// fewer than four points in this case.
							Point? point5 = mapEngine.CoordinateToPixel(current);
							if (point5.HasValue)
							{
								mapItemBounds.Bounds.Add(point5.Value);
							}
						}
						return mapItemBounds;
					}
					finally
					{
						enumerator?.Dispose();
					}
				}
			}
			// A geolocalized map without a valid reference is bounded by the whole world, from
			// latitude 85 to -85 and longitude -180 to 180.
			if (map.GeoLocalized && mapEngine != null)
			{
				Coordinate coordinate5 = new Coordinate(85.0, -180.0);
				Coordinate coordinate6 = new Coordinate(85.0, 180.0);
				Coordinate coordinate7 = new Coordinate(-85.0, 180.0);
				Coordinate coordinate8 = new Coordinate(-85.0, -180.0);
				mapItemBounds = new MapItemBounds
				{
					IsGeolocalized = true,
					GeoBounds = new List<Coordinate>
					{
						coordinate5,
						coordinate6,
						coordinate7,
						coordinate8
					},
					Bounds = new List<Point>()
				};
				{
					IEnumerator<Coordinate> enumerator = mapItemBounds.GeoBounds.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							Coordinate current2 = enumerator.Current;
							Point? point6 = mapEngine.CoordinateToPixel(current2);
							if (point6.HasValue)
							{
								mapItemBounds.Bounds.Add(point6.Value);
							}
						}
					}
					finally
					{
						enumerator?.Dispose();
					}
				}
				bool useDefaultBounds;
				// Falls back to the control's own pixel rectangle when fewer than four corners
				// projected, when any corner is NaN, or when the diagonal from corner 0
				// (north-west) to corner 2 (south-east) has no positive width or height.
				if (mapItemBounds.Bounds.Count() >= 4)
				{
					useDefaultBounds = mapItemBounds.Bounds.Any((Point p) => double.IsNaN(p.X) || double.IsNaN(p.Y));
					if (!useDefaultBounds)
					{
						Point point7 = mapItemBounds.Bounds[0];
						Point point8 = mapItemBounds.Bounds[2];
						double width = point8.X - point7.X;
						double height = point8.Y - point7.Y;
						useDefaultBounds = width <= 0.0 || height <= 0.0;
					}
				}
				else
				{
					useDefaultBounds = true;
				}
				if (useDefaultBounds)
				{
					mapItemBounds = GetDefaultBounds(mapEngine);
				}
			}
			else
			{
				// Non-geographic maps use a square of 2^MaxZoom × 256 units in each direction from
				// the origin. For example, MaxZoom 3 gives 8 × 256 = 2048, so the corners are
				// ±2048, passed as latitude and longitude values.
				long extent = 1 << map.MaxZoom;
				extent *= 256L;
				Coordinate coordinate9 = new Coordinate(extent, -extent);
				Coordinate coordinate10 = new Coordinate(extent, extent);
				Coordinate coordinate11 = new Coordinate(-extent, extent);
				Coordinate coordinate12 = new Coordinate(-extent, -extent);
				mapItemBounds = new MapItemBounds
				{
					IsGeolocalized = false,
					GeoBounds = new List<Coordinate>
					{
						coordinate9,
						coordinate10,
						coordinate11,
						coordinate12
					},
					Bounds = new List<Point>()
				};
				foreach (Coordinate geoBound in mapItemBounds.GeoBounds)
				{
					Point? point9 = mapEngine.CoordinateToPixel(geoBound);
					if (point9.HasValue)
					{
						mapItemBounds.Bounds.Add(point9.Value);
					}
				}
			}
			return mapItemBounds;
		}

		/// <summary>
		/// Without a map id the default system map is used. There is exactly one location, so the
		/// first tuple's list is the whole answer.
		/// </summary>
		public static IList<IMapObject> Geofence(IDatastoreProxy proxy, Coordinate location, bool supportsPolylines)
		{
			return GeofenceImp(proxy, null, new List<Coordinate> { location }, supportsPolylines).FirstOrDefault()?.Item2;
		}

		public static IList<IMapObject> Geofence(IDatastoreProxy proxy, Coordinate location, Guid mapId, bool supportsPolylines)
		{
			return GeofenceImp(proxy, mapId, new List<Coordinate> { location }, supportsPolylines).FirstOrDefault()?.Item2;
		}

		/// <summary>
		/// Returns one tuple per location, in input order. A location that no shape contains gets
		/// an empty list.
		/// </summary>
		public static IList<Tuple<Coordinate, IList<IMapObject>>> Geofence(IDatastoreProxy proxy, IList<Coordinate> locations, Guid mapId, bool supportsPolylines)
		{
			return GeofenceImp(proxy, mapId, locations, supportsPolylines);
		}

		/// <summary>
		/// Reverse-geocodes through a public geocoding web service. It returns an empty string when
		/// no client key is configured, when the service reports an error, or when it finds no
		/// usable result.
		/// </summary>
		public static string GetAddress(IWorkspace workspace, double latitude, double longitude)
		{
			string mapProviderClientId = MappingHelper.GetMapProviderClientId(workspace, new Guid("{d7287da0-a7ff-405f-8166-b6baf26d066c}"));
			if (string.IsNullOrEmpty(mapProviderClientId))
			{
				return string.Empty;
			}
			// The coordinates are written with the invariant culture, so they keep a decimal point
			// in the query string under any locale.
			string url = "https://maps.googleapis.com/maps/api/geocode/json?latlng=" + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture) + "&sensor=true&key=" + mapProviderClientId;
			// Copy of the URL with the key masked. Only this copy is written to the log.
			string loggedUrl = url.Replace(mapProviderClientId, "****");
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			try
			{
				using (Stream stream = httpWebRequest.GetResponse().GetResponseStream())
				{
					if (stream != null)
					{
						JObject jObject = JObject.Parse(new StreamReader(stream, Encoding.UTF8).ReadToEnd());
						JToken jToken = jObject["error_message"];
						if (jToken != null && jToken.HasValues)
						{
							m_logger.TraceDebug($"Error while GetAddress from {loggedUrl}: {jToken}");
							return string.Empty;
						}
						JToken jToken2 = jObject["results"];
						if (jToken2 != null && jToken2.HasValues)
						{
							JToken jToken3 = jToken2[0]["address_components"];
							if (jToken3 != null && jToken3.Count() > 1)
							{
								// Joins the short names of the first two address components of the
								// first result. For example, components "12" and "Main St" give
								// "12 Main St". The result needs more than one component.
								return jToken3[0]["short_name"]?.ToString() + " " + jToken3[1]["short_name"]?.ToString();
							}
						}
					}
				}
			}
			catch (WebException ex)
			{
				using (Stream stream2 = ex.Response?.GetResponseStream())
				{
					if (stream2 != null)
					{
						string value = new StreamReader(stream2, Encoding.GetEncoding("utf-8")).ReadToEnd();
						m_logger.TraceDebug("Error while GetAddress from " + loggedUrl + ": " + value);
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Builds a pixel-space geometry from the item's points, which hold longitude in X and
		/// latitude in Y. Two points give a line. Any other count gives a polygon, which is null
		/// when it is invalid or cannot be parsed. An empty point list throws at the Max call,
		/// before the try block.
		/// </summary>
		public static DbGeometry GetDbGeoMetry(IMapEngine mapEngine, IFieldOfViewBlockingItem item)
		{
			NumberFormatInfo nfi = InvariantNumberFormatInfo;
			List<Point> pixelPoints = new List<Point>();
			foreach (Point point in item.Points)
			{
				// A point that fails to project becomes (0,0) through GetValueOrDefault instead of
				// being skipped.
				pixelPoints.Add(mapEngine.CoordinateToPixel(new Coordinate(point.Y, point.X)).GetValueOrDefault());
			}
			if (pixelPoints.Count == 2)
			{
				return DbGeometry.LineFromText("LINESTRING (" + pixelPoints[0].X.ToString(nfi) + " " + pixelPoints[0].Y.ToString(nfi) + ", " + pixelPoints[1].X.ToString(nfi) + " " + pixelPoints[1].Y.ToString(nfi) + ")", DbGeography.DefaultCoordinateSystemId);
			}
			StringBuilder sb = new StringBuilder();
			double maxY = pixelPoints.Select((Point k) => k.Y).Max();
			double minY = pixelPoints.Select((Point k) => k.Y).Min();
			double minX = pixelPoints.Select((Point k) => k.X).Min();
			// The centre of the points' bounding box is both the pivot for rotation and the
			// reference for the angular sort below.
			double centerX = (pixelPoints.Select((Point k) => k.X).Max() - minX) / 2.0 + minX;
			double centerY = (maxY - minY) / 2.0 + minY;
			Point intersectPoint = new Point(centerX, centerY);
			List<Point> ringPoints = new List<Point>();
			// Rotation is applied only when the item allows it and the angle is not effectively
			// zero. Otherwise ringPoints is the same list as pixelPoints, not a copy.
			if (item.CanRotate && Math.Abs(item.Rotation) > double.Epsilon)
			{
				foreach (Point item2 in pixelPoints)
				{
					ringPoints.Add(item2.GetRotatedPoint(intersectPoint, item.Rotation));
				}
			}
			else
			{
				ringPoints = pixelPoints;
			}
			// Connects consecutive points and closes the ring with an edge from the last point
			// back to the first.
			List<LineGeometry> edges = new List<LineGeometry>();
			for (int i = 0; i < ringPoints.Count; i++)
			{
				if (i + 1 < ringPoints.Count)
				{
					Point startPoint = ringPoints[i];
					Point endPoint = ringPoints[i + 1];
					edges.Add(new LineGeometry(startPoint, endPoint));
				}
				else
				{
					edges.Add(new LineGeometry(ringPoints[i], ringPoints[0]));
				}
			}
			bool needToSort = false;
			foreach (LineGeometry item3 in edges)
			{
				if (needToSort)
				{
					break;
				}
				foreach (LineGeometry item4 in edges)
				{
					// An edge pair is skipped when it shares any endpoint. needToSort is set only
					// when two edges with no common endpoint are reported crossing by
					// IsIntersecting.
					if (!(item3.StartPoint != item4.StartPoint) || !(item3.EndPoint != item4.EndPoint) || !(item3.StartPoint != item4.StartPoint) || !(item3.StartPoint != item4.EndPoint) || !(item3.EndPoint != item4.StartPoint) || !(item3.EndPoint != item4.EndPoint) || !item3.StartPoint.IsIntersecting(item3.EndPoint, item4.StartPoint, item4.EndPoint))
					{
						continue;
					}
					needToSort = true;
					break;
				}
			}
			// A point that occurs more than once in the ring also forces a sort. The first match
			// is the point itself, and a second match means it is a duplicate.
			foreach (Point point2 in ringPoints)
			{
				if (needToSort)
				{
					break;
				}
				bool isFirstMatch = true;
				foreach (Point item5 in ringPoints)
				{
					if (point2.Equals(item5))
					{
						if (isFirstMatch)
						{
							isFirstMatch = false;
							continue;
						}
						needToSort = true;
						break;
					}
				}
			}
			if (needToSort)
			{
				// Reorders the points by angle around the centre, so the ring no longer crosses
				// itself.
				ringPoints.Sort(new ClockwisePointComparer(intersectPoint));
			}
			// Duplicates are written once, then the first point is appended to close the ring, as
			// WKT requires. For example, (10,20), (30,20), (30,40) gives "POLYGON((10 20,30 20,30
			// 40,10 20))".
			ringPoints.Distinct().ForEach(delegate(Point p)
			{
				sb.Append(p.X.ToString(nfi) + " " + p.Y.ToString(nfi) + ",");
			});
			sb.Append(ringPoints[0].X.ToString(nfi) + " " + ringPoints[0].Y.ToString(nfi));
			try
			{
				DbGeometry dbGeometry = DbGeometry.PolygonFromText($"POLYGON(({sb}))", DbGeography.DefaultCoordinateSystemId);
				return dbGeometry.IsValid ? dbGeometry : null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Only an engine that is a FrameworkElement gets bounds: its current pixel rectangle,
		/// clockwise from the top-left corner. For any other engine this method does not set
		/// Bounds.
		/// </summary>
		public static MapItemBounds GetDefaultBounds(IMapEngine mapEngine)
		{
			MapItemBounds mapItemBounds = new MapItemBounds();
			if (mapEngine is FrameworkElement frameworkElement)
			{
				mapItemBounds.Bounds = new List<Point>
				{
					new Point(0.0, 0.0),
					new Point(frameworkElement.ActualWidth, 0.0),
					new Point(frameworkElement.ActualWidth, frameworkElement.ActualHeight),
					new Point(0.0, frameworkElement.ActualHeight)
				};
			}
			return mapItemBounds;
		}

		/// <summary>
		/// Returns the first provider flagged as default, or Guid.Empty when the proxy is null, the
		/// configuration cannot be read, or no provider is flagged.
		/// </summary>
		public static Guid GetDefaultMapProvider(IDatastoreProxy proxy)
		{
			if (proxy != null)
			{
				XmlMapManagement systemConfigMapManagement = GetSystemConfigMapManagement(proxy);
				if (systemConfigMapManagement != null)
				{
					foreach (XmlMapProviderConfiguration mapProvider in systemConfigMapManagement.MapProviders)
					{
						if (mapProvider.IsDefault)
						{
							return mapProvider.ProviderId;
						}
					}
				}
			}
			return Guid.Empty;
		}

		/// <summary>
		/// The configured default id may name an area or a map. An area is resolved to its map.
		/// When that map is missing or not geolocalized, the default role map is used instead, and
		/// that one is not checked for geolocalization.
		/// </summary>
		public static Guid GetDefaultSystemMap(IDatastoreProxy proxy)
		{
			Guid result = Guid.Empty;
			XmlMapManagement systemConfigMapManagement = GetSystemConfigMapManagement(proxy);
			if (systemConfigMapManagement != null)
			{
				IBOArea entity = proxy.EntityManager.GetEntity<IBOArea>(systemConfigMapManagement.DefaultMapId);
				IBOMap iBOMap = proxy.EntityManager.GetEntity<IBOMap>(entity != null ? entity.Map : systemConfigMapManagement.DefaultMapId);
				if (iBOMap == null || !iBOMap.GeoLocalized)
				{
					iBOMap = proxy.EntityManager.GetEntity<IBOMap>(systemConfigMapManagement.DefaultRoleMapId);
				}
				if (iBOMap != null)
				{
					result = iBOMap.EntityGuid;
				}
			}
			return result;
		}

		public static Guid GetDefaultRoleMapId(IDatastoreProxy proxy)
		{
			XmlMapManagement systemConfigMapManagement = GetSystemConfigMapManagement(proxy);
			if (systemConfigMapManagement != null)
			{
				return systemConfigMapManagement.DefaultRoleMapId;
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Any failure is logged at debug level and returns null, including a null proxy, which
		/// fails on the EntityManager access inside the try block. Callers treat null as "no map
		/// management configured".
		/// </summary>
		private static XmlMapManagement GetSystemConfigMapManagement(IDatastoreProxy proxy)
		{
			try
			{
				IBOSystemConfiguration systemConfiguration = proxy.EntityManager.SystemConfiguration;
				if (systemConfiguration != null)
				{
					return XmlMapManagement.Deserialize(systemConfiguration.GetSystemConfigElement(SystemConfigurationType.MapManagement, Guids.SystemConfiguration));
				}
			}
			catch (Exception ex)
			{
				m_logger.TraceDebug(ex, "Unable to retrieve the map management XML from the system configuration.");
			}
			return null;
		}

		/// <summary>
		/// A null source gives (1,1), meaning no scaling.
		/// </summary>
		public static Point GetImageRatio(BitmapSource source)
		{
			Point result = new Point(1.0, 1.0);
			if (source != null)
			{
				result = GetImageRatio(source.Width, source.Height);
			}
			return result;
		}

		/// <summary>
		/// Scales the shorter side relative to the longer one, which stays at 1. For example,
		/// 400×200 gives (1, 0.5), 200×400 gives (0.5, 1), and a square gives (1, 1).
		/// </summary>
		public static Point GetImageRatio(double width, double height)
		{
			Point result = new Point(1.0, 1.0);
			if (width > height)
			{
				result.Y = height / width;
			}
			else if (width < height)
			{
				result.X = width / height;
			}
			return result;
		}

		/// <summary>
		/// Fits the item to the bounding box of the pixel points. The box's top-left and
		/// bottom-right corners are converted to coordinates. The item gets the centre as its
		/// position and the latitude and longitude spans as its relative size. Null or empty input,
		/// or a null engine, leaves the item unchanged.
		/// </summary>
		public static void SetPosition(MapItem item, PointCollection points, IMapEngine mapEngine)
		{
			if (points == null || mapEngine == null || !points.Any())
			{
				return;
			}
			double minX = points.Select((Point p) => p.X).Min();
			double maxX = points.Select((Point p) => p.X).Max();
			double minY = points.Select((Point p) => p.Y).Min();
			double maxY = points.Select((Point p) => p.Y).Max();
			double width = Math.Abs(maxX - minX);
			double height = Math.Abs(maxY - minY);
			Rect rect = new Rect(minX, minY, width, height);
			Coordinate coordinate = mapEngine.PixelToCoordinate(rect.TopLeft);
			Coordinate coordinate2 = mapEngine.PixelToCoordinate(rect.BottomRight);
			// For example, a top-left corner at (10, 20) and a bottom-right corner at (8, 24), as
			// (latitude, longitude), give a centre at 9, 22 and a relative height and width of 2
			// and 4.
			double latitude = coordinate.Latitude - (coordinate.Latitude - coordinate2.Latitude) / 2.0;
			double longitude = coordinate.Longitude + (coordinate2.Longitude - coordinate.Longitude) / 2.0;
			double relativeHeight = coordinate.Latitude - coordinate2.Latitude;
			double relativeWidth = coordinate2.Longitude - coordinate.Longitude;
			item.Latitude = latitude;
			item.Longitude = longitude;
			item.RelativeHeight = relativeHeight;
			item.RelativeWidth = relativeWidth;
		}

		/// <summary>
		/// Finds the floor maps that sit beside the given map. Starting from the map's associated
		/// area, it takes the first hierarchical parent that matches floorArea, or simply the first
		/// parent when floorArea is empty. It collects the maps of that parent's children and keeps
		/// only the maps that carry floor information.
		/// </summary>
		public static HashSet<Guid> GetSiblingFloors(IDatastoreProxy proxy, Guid floorArea, Guid mapId)
		{
			HashSet<Guid> siblingMaps = new HashSet<Guid>(FairGuidComparer.Default);
			IBOMap entity = proxy.EntityManager.GetEntity<IBOMap>(mapId);
			if (entity == null)
			{
				// An unknown map returns a new set with the default comparer, not
				// FairGuidComparer.
				return new HashSet<Guid>();
			}
			Guid associatedArea = entity.AssociatedArea;
			if (associatedArea != Guid.Empty)
			{
				IBOSupportMaps entity2 = proxy.EntityManager.GetEntity<IBOSupportMaps>(associatedArea);
				if (entity2 != null)
				{
					foreach (Guid current in entity2.HierarchicalParents)
					{
						if (floorArea == Guid.Empty || floorArea == current)
						{
							IBOEntity entity3 = proxy.EntityManager.GetEntity<IBOEntity>(current);
							if (entity3 == null)
							{
								// A parent that cannot be loaded ends the search, and the result
								// is then empty.
								break;
							}
							PrefetchHelper.PrefetchEntitiesStandard(proxy, entity3.HierarchicalChildren, ValidFlags.Uncertain);
							foreach (Guid item in entity3.HierarchicalChildren)
							{
								IBOSupportMaps entity4 = proxy.EntityManager.GetEntity<IBOSupportMaps>(item);
								if (entity4 != null && entity4.Map != Guid.Empty)
								{
									siblingMaps.Add(entity4.Map);
								}
							}
							// Only one parent is ever expanded, even if several would match.
							break;
						}
					}
				}
			}
			HashSet<Guid> floorMaps = new HashSet<Guid>(FairGuidComparer.Default);
			PrefetchHelper.PrefetchEntitiesStandard(proxy, siblingMaps, EntityType.Map, ValidFlags.Uncertain);
			foreach (Guid item2 in siblingMaps)
			{
				if (proxy.EntityManager.GetEntity<IBOMap>(item2)?.FloorInfo != null)
				{
					floorMaps.Add(item2);
				}
			}
			return floorMaps;
		}

		/// <summary>
		/// Returns the floor entries of the map, either areas or the system configuration, none of
		/// whose direct child areas is shown on this map.
		/// </summary>
		public static HashSet<Guid> GetOrphanFloorData(IDatastoreProxy proxy, Guid map)
		{
			HashSet<Guid> hashSet = new HashSet<Guid>(new FairGuidComparer());
			IBOMap entity = proxy.EntityManager.GetEntity<IBOMap>(map);
			if (entity != null && entity.FloorInfo != null)
			{
				// A map without floor data gives an empty set.
				PrefetchHelper.PrefetchEntitiesStandard(proxy, entity.FloorInfo.Keys, ValidFlags.IsFloorplan);
				foreach (KeyValuePair<Guid, MapFloorData> item in entity.FloorInfo)
				{
					IBOEntity entity2 = proxy.EntityManager.GetEntity<IBOEntity>(item.Key);
					if (entity2 is IBOArea || entity2 is IBOSystemConfiguration)
					{
						PrefetchHelper.PrefetchEntitiesStandard(proxy, entity2.HierarchicalChildren, ValidFlags.Uncertain);
						bool hasChildOnMap = false;
						foreach (Guid hierarchicalChild in entity2.HierarchicalChildren)
						{
							IBOArea entity3 = proxy.EntityManager.GetEntity<IBOArea>(hierarchicalChild);
							if (entity3 != null && entity3.Map == map)
							{
								hasChildOnMap = true;
								break;
							}
						}
						if (!hasChildOnMap)
						{
							hashSet.Add(entity2.EntityGuid);
						}
					}
				}
			}
			return hashSet;
		}

		/// <summary>
		/// Returns an empty string for a null proxy, an empty id or an unknown entity.
		/// </summary>
		public static string GetEntityName(IDatastoreProxy proxy, Guid entityId)
		{
			if (proxy == null || entityId == Guid.Empty)
			{
				return string.Empty;
			}
			IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
			if (entity == null)
			{
				return string.Empty;
			}
			return entity.Name;
		}

		/// <summary>
		/// Returns the ids that go with an entity on a map. The type decides which ids: children,
		/// unit devices, a device's physical parent, or the area or group map that links to a map.
		/// The entity's own id is always included, except for a null proxy or an empty id, which
		/// return an empty list.
		/// </summary>
		public static List<Guid> GetLinkedEntities(IDatastoreProxy proxy, Guid entityId)
		{
			if (proxy == null || entityId == Guid.Empty)
			{
				return new List<Guid>();
			}
			List<Guid> list = new List<Guid>();
			IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
			if (entity != null)
			{
				switch (entity.Type)
				{
				case EntityType.Area:
				{
					IBOArea area = proxy.EntityManager.GetEntity<IBOArea>(entityId);
					if (area != null)
					{
						list.AddRange(area.Children);
					}
					break;
				}
				case EntityType.Door:
				{
					IBODoor door = proxy.EntityManager.GetEntity<IBODoor>(entityId);
					if (door != null)
					{
						list.AddRange(door.Children);
					}
					break;
				}
				case EntityType.IntrusionArea:
				{
					IBOIntrusionArea intrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);
					if (intrusionArea != null)
					{
						list.AddRange(intrusionArea.Children);
					}
					break;
				}
				case EntityType.Zone:
				{
					IBOZone zone = proxy.EntityManager.GetEntity<IBOZone>(entityId);
					if (zone != null)
					{
						list.AddRange(zone.Children);
					}
					break;
				}
				case EntityType.Map:
				{
					// A map has no children of its own. The query finds areas and group maps
					// linked to it, and only the first result and its children are used.
					AccessPointGroupPageQuery accessPointGroupPageQuery = new AccessPointGroupPageQuery(new List<EntityType>
					{
						EntityType.Area,
						EntityType.GroupMap
					})
					{
						Links = new List<Guid> { entityId }
					};
					WFEntityQueryResult wFEntityQueryResult = proxy.EntityManager.ExecuteEntityQuery(accessPointGroupPageQuery);
					if (wFEntityQueryResult != null && wFEntityQueryResult.ResultCount > 0)
					{
						Guid guid = wFEntityQueryResult.Results.FirstOrDefault();
						IBOSupportMaps supportMaps = proxy.EntityManager.GetEntity<IBOSupportMaps>(guid);
						if (supportMaps != null)
						{
							list.Add(guid);
							list.AddRange(supportMaps.Children);
						}
					}
					break;
				}
				case EntityType.Unit:
				case EntityType.VideoUnit:
				{
					IBOUnit unit = proxy.EntityManager.GetEntity<IBOUnit>(entityId);
					if (unit != null)
					{
						list.AddRange(unit.Devices);
					}
					break;
				}
				case EntityType.Device:
				{
					IBODevice device = proxy.EntityManager.GetEntity<IBODevice>(entityId);
					if (device != null)
					{
						// A translatable device adds its physical parent before itself.
						if (device is ITranslatableBODevice translatableBODevice)
						{
							list.Add(translatableBODevice.PhysicalParent);
						}
						list.Add(entityId);
					}
					break;
				}
				}
			}
			// Appended only if absent, so types that already added it do not list it twice. An
			// unknown or unhandled type yields just this id.
			if (!list.Contains(entityId))
			{
				list.Add(entityId);
			}
			return list;
		}

		/// <summary>
		/// Returns the view size reduced to the part that its image actually covers. Views of other
		/// types keep their actual size.
		/// </summary>
		public static Size GetMapObjectViewRealSize(IMapObjectView view)
		{
			Size result = new Size(view.ActualWidth, view.ActualHeight);
			if (view is Map map)
			{
				ImageSource thumbnail = map.Thumbnail;
				if (thumbnail != null)
				{
					// The view's aspect ratio is compared with the image's to get the size of the
					// letterboxed image inside the view. For example, a 200x100 view with a 1:1
					// thumbnail gives ratio = 2, so the width becomes 100. A zero height gives
					// infinities or NaN.
					double viewRatio = result.Width / result.Height;
					double imageRatio = thumbnail.Width / thumbnail.Height;
					double ratio = viewRatio / imageRatio;
					if (viewRatio > imageRatio)
					{
						result.Width /= ratio;
					}
					else if (viewRatio < imageRatio)
					{
						result.Height *= ratio;
					}
				}
			}
			else if (view is ImageItem imageItem)
			{
				ImageSource source = imageItem.Source;
				if (source != null)
				{
					double viewRatio = result.Width / result.Height;
					double imageRatio = source.Width / source.Height;
					double ratio = viewRatio / imageRatio;
					// Only Uniform stretch letterboxes the image. Any other stretch mode keeps the
					// full view size.
					if (imageItem.Stretch == Stretch.Uniform)
					{
						if (viewRatio > imageRatio)
						{
							result.Width /= ratio;
						}
						else if (viewRatio < imageRatio)
						{
							result.Height *= ratio;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reads "&lt;map id in N format&gt;/status.xml" from the tile storage under the map's
		/// lock. It returns null when the file does not exist. Deserialization errors are not
		/// caught and reach the caller.
		/// </summary>
		public static MapStatusXml GetMapStatus(ITilesStorage storage, Guid mapId)
		{
			object statusLock = StatusLockMap.GetOrAdd(mapId, (Guid x) => new object());
			lock (statusLock)
			{
				string statusPath = Path.Combine(mapId.ToString("N"), StatusFilename);
				if (storage.Exists(statusPath))
				{
					using (Stream stream = storage.GetStream(statusPath, FileAccess.Read))
					{
						XmlReader reader = XmlReader.Create(stream);
						XmlSerializer xmlSerializer = new XmlSerializer(typeof(MapStatusXml));
						return xmlSerializer.Deserialize(reader) as MapStatusXml;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Writes the status under the same per-map lock as GetMapStatus. Any exception is
		/// swallowed and reported by returning false.
		/// </summary>
		public static bool SaveMapStatus(ITilesStorage storage, Guid mapId, MapStatusXml status)
		{
			bool result = true;
			object statusLock = StatusLockMap.GetOrAdd(mapId, (Guid x) => new object());
			lock (statusLock)
			{
				try
				{
					string statusPath = Path.Combine(mapId.ToString("N"), StatusFilename);
					using (Stream output = storage.GetStream(statusPath, FileAccess.Write))
					{
						XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
						// Mapping the empty prefix to the empty namespace stops the serializer
						// from adding xsi and xsd namespace attributes to the root element.
						xmlSerializerNamespaces.Add("", "");
						XmlWriterSettings settings = new XmlWriterSettings
						{
							OmitXmlDeclaration = true,
							Indent = true
						};
						XmlWriter xmlWriter = XmlWriter.Create(output, settings);
						XmlSerializer xmlSerializer = new XmlSerializer(typeof(MapStatusXml));
						xmlSerializer.Serialize(xmlWriter, status, xmlSerializerNamespaces);
					}
				}
				catch
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Interleaves the bits of the tile X and Y, from the highest level down, into one digit
		/// per level: X adds 1 and Y adds 2. For example, X=3, Y=5 at level 3 gives "213". Level 0
		/// or below gives an empty string.
		/// </summary>
		public static string TileXyToQuadKey(int tileX, int tileY, int levelOfDetail)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int level = levelOfDetail; level > 0; level--)
			{
				char c = '0';
				// Subtraction binds tighter than shift, so this is 1 << (level - 1). The top level
				// tests the highest bit.
				int mask = 1 << level - 1;
				if ((tileX & mask) != 0)
				{
					c++;
				}
				if ((tileY & mask) != 0)
				{
					c++;
					c++;
				}
				stringBuilder.Append(c);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The id may name an entity that supports maps, such as an area, or a map. It is resolved
		/// to the map's id, and an id that matches neither comes back unchanged.
		/// </summary>
		public static Guid GetMapId(IDatastoreProxy proxy, Guid apgOrMapId)
		{
			IBOSupportMaps entity = proxy.EntityManager.GetEntity<IBOSupportMaps>(apgOrMapId);
			IBOMap map = proxy.EntityManager.GetEntity<IBOMap>(entity != null ? entity.Map : apgOrMapId);
			if (map != null)
			{
				return map.EntityGuid;
			}
			return apgOrMapId;
		}

		/// <summary>
		/// Returns null when there is no proxy or no map management elements. For each element,
		/// only the first Esri provider is used, and one configurer is built for each of its map
		/// servers.
		/// </summary>
		public static List<IEsriConfigurer> GetEsriConfigurations(IWorkspace workspace, bool localProvidersOnly, IEsriEngine esriEngine)
		{
			List<SystemConfigData> mapManagementElements = GetMapManagementElements(workspace, localProvidersOnly);
			if (mapManagementElements == null)
			{
				return null;
			}
			List<IEsriConfigurer> list = new List<IEsriConfigurer>();
			foreach (SystemConfigData item in mapManagementElements)
			{
				XmlMapProviderConfiguration xmlMapProviderConfiguration = XmlMapManagement.Deserialize(item.Data)?.MapProviders.FirstOrDefault((XmlMapProviderConfiguration provider) => provider.MappingType == MappingType.Esri);
				if (xmlMapProviderConfiguration?.MapServers == null)
				{
					continue;
				}
				foreach (XmlMapServer mapServer in xmlMapProviderConfiguration.MapServers)
				{
					IEsriConfigurer iEsriConfigurer = esriEngine.CreateConfigurer(mapServer.ServerUrl, mapServer.UniqueId);
					if (iEsriConfigurer != null)
					{
						iEsriConfigurer.Name = mapServer.Name;
						// Properties are set before Initialize, so the configurer has its name,
						// token mode and design flag when it connects.
						iEsriConfigurer.UseWebTokenAuthentication = s_enableArcgisTokenAuthentication;
						if (workspace.ApplicationType == ApplicationType.ConfigurationTool)
						{
							iEsriConfigurer.IsInDesignMode = true;
						}
						iEsriConfigurer.Initialize(mapServer.ServerUrl, mapServer.Username, mapServer.Password, mapServer.UseTokenAuthentication);
						list.Add(iEsriConfigurer);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Flattens the layers of every configuration into one list, with the highest Priority
		/// first.
		/// </summary>
		public static List<IMapTreeItem> BuildTreeViewFromConfiguration(List<ISpecificMapConfiguration> configuration, IMapTreeView mapTreeView)
		{
			List<IMapTreeItem> list = new List<IMapTreeItem>();
			foreach (ISpecificMapConfiguration item in configuration)
			{
				list.AddRange(CreateMapTreeItemsFromConfiguration(item, mapTreeView));
			}
			return list.OrderByDescending((IMapTreeItem i) => i.Priority).ToList();
		}

		/// <summary>
		/// A null configuration or a null Layers list gives an empty list.
		/// </summary>
		public static IList<IMapTreeItem> CreateMapTreeItemsFromConfiguration(ISpecificMapConfiguration configuration, IMapTreeView mapTreeView, IMapTreeItem parent = null)
		{
			List<IMapTreeItem> list = new List<IMapTreeItem>();
			if (configuration?.Layers != null)
			{
				foreach (Lantedor.Mapping.Interface.Layers.CustomMapLayer layer in configuration.Layers)
				{
					list.Add(CreateMapTreeItemFromCustomMapLayer(configuration.Id, layer, mapTreeView, parent));
				}
			}
			return list;
		}

		public static IMapTreeItem CreateMapTreeItemFromCustomMapLayer(Guid id, Lantedor.Mapping.Interface.Layers.ICustomMapLayer mapLayer, IMapTreeView mapTreeView, IMapTreeItem parent = null)
		{
			// Copies the sublayer list, so the tree item never shares the layer's collection. A
			// null list becomes an empty one.
			List<Lantedor.Mapping.Interface.Layers.VisibleLayer> visibleLayers = ((mapLayer.SubLayers == null) ? new List<Lantedor.Mapping.Interface.Layers.VisibleLayer>() : new List<Lantedor.Mapping.Interface.Layers.VisibleLayer>(mapLayer.SubLayers));
			return new EsriLayerMapTreeItem(id, parent, mapTreeView)
			{
				Id = mapLayer.Id,
				Title = mapLayer.Title,
				Path = mapLayer.Url,
				Type = ((mapLayer.Url != null) ? MapTreeItemType.WebLayer : MapTreeItemType.LocalLayer),
				IsChecked = mapLayer.IsDisplayed,
				Opacity = mapLayer.Opacity,
				RefreshRate = mapLayer.RefreshRateTs,
				Priority = mapLayer.ZIndex,
				VisibleLayers = visibleLayers
			};
		}

		/// <summary>
		/// Only IEsri100Engine engines are configured. Configure runs only when at least one server
		/// configurer exists, while license initialization runs in every case.
		/// </summary>
		public static void ConfigureMapEngine(IWorkspace workspace, IMapEngine mapEngine, bool localProvidersOnly = false)
		{
			if (mapEngine is IEsri100Engine esri100Engine)
			{
				List<IEsriConfigurer> esriConfigurations = GetEsriConfigurations(workspace, localProvidersOnly, esri100Engine);
				if (esriConfigurations != null && esriConfigurations.Count > 0)
				{
					esri100Engine.Configure(new EsriV100Configuration(esriConfigurations));
				}
				InitializeEsriLicense(workspace, mapEngine);
			}
		}

		/// <summary>
		/// Maps each entity type to a fixed layer id. Types without their own layer go to the
		/// default layer.
		/// </summary>
		public static Guid GetLayerIdForEntityType(EntityType type)
		{
			switch (type)
			{
			case EntityType.Camera:
				return new Guid("{A30D01AD-8606-496B-B9E9-2FF61AC4BB00}");
			case EntityType.Area:
				return new Guid("{9B870E9C-8F7C-4A11-BC65-E7EF4208C305}");
			case EntityType.IntrusionArea:
				return new Guid("{D73719E6-6D0C-4DDD-8007-58F2D590CC1F}");
			case EntityType.GroupMap:
				return new Guid("{7F338789-1CA7-42E9-98C8-D2BDA91F8390}");
			case EntityType.Zone:
				return new Guid("{7313624E-9B3E-431F-93D1-B83194FA21E0}");
			case EntityType.MapUnit:
				return new Guid("{3C080FC5-A7A4-4B25-A742-C86CF89057BD}");
			case EntityType.SecurityUnit:
				return new Guid("{2F0C2780-5310-4FC7-AB07-B326E4E499E0}");
			default:
				return DefaultMapLayers.DefaultId;
			}
		}

		/// <summary>
		/// Thickness values are fractions of the image. The box is rejected for a negative Top or
		/// Left, a Bottom or Right above 1, any infinite or NaN side, or all four sides at zero.
		/// For example, (0.1, 0.1, 0.1, 0.1) passes and (0, 0, 0, 0) fails.
		/// </summary>
		public static bool ValidateCropBox(Thickness cropBox)
		{
			if (cropBox.Top < 0.0 || cropBox.Bottom > 1.0 || cropBox.Left < 0.0 || cropBox.Right > 1.0 || double.IsInfinity(cropBox.Top) || double.IsInfinity(cropBox.Bottom) || double.IsInfinity(cropBox.Left) || double.IsInfinity(cropBox.Right) || double.IsNaN(cropBox.Top) || double.IsNaN(cropBox.Bottom) || double.IsNaN(cropBox.Left) || double.IsNaN(cropBox.Right))
			{
				return false;
			}
			if (Math.Abs(cropBox.Top) < double.Epsilon && Math.Abs(cropBox.Bottom) < double.Epsilon && Math.Abs(cropBox.Left) < double.Epsilon && Math.Abs(cropBox.Right) < double.Epsilon)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Lists the server names across all providers of the given mapping type. It returns an
		/// empty list when the map management configuration cannot be read, including a null
		/// workspace.
		/// </summary>
		public static List<string> GetProviderSupportedServers(IWorkspace workspace, MappingType mappingType)
		{
			XmlMapManagement systemConfigMapManagement = GetSystemConfigMapManagement(workspace?.Proxy);
			if (systemConfigMapManagement != null)
			{
				return systemConfigMapManagement.MapProviders.Where((XmlMapProviderConfiguration m) => m.MappingType == mappingType).SelectMany((XmlMapProviderConfiguration p) => p.MapServers).Select((XmlMapServer s) => s.Name)
					.ToList();
			}
			return new List<string>();
		}

		/// <summary>
		/// Queries roles filtered by the external system type of the map management role and loads
		/// the first match. An unsuccessful query gives null.
		/// </summary>
		public static IBORole GetMapManagerRole(IDatastoreProxy proxy)
		{
			EntityPageQuery entityPageQuery = new EntityPageQuery();
			entityPageQuery.EntityTypes.Add(EntityType.Role, new byte[1] { (byte)RoleGuids.GetExternalSystemType(RoleGuids.MapManagement) });
			WFEntityQueryResult wFEntityQueryResult = proxy.EntityManager.ExecuteEntityQuery(entityPageQuery);
			if (wFEntityQueryResult != null && wFEntityQueryResult.Successful)
			{
				return proxy.EntityManager.GetEntity<IBORole>(wFEntityQueryResult.Results.FirstOrDefault());
			}
			return null;
		}

		/// <summary>
		/// Null means that there is no proxy or no map management section. With localProvidersOnly,
		/// only elements whose Owner is Guid.Empty are kept.
		/// </summary>
		private static List<SystemConfigData> GetMapManagementElements(IWorkspace workspace, bool localProvidersOnly)
		{
			if (workspace.Proxy == null)
			{
				return null;
			}
			List<SystemConfigData> systemConfigElements = workspace.Proxy.EntityManager.SystemConfiguration.GetSystemConfigElements(SystemConfigurationType.MapManagement);
			if (systemConfigElements == null)
			{
				return null;
			}
			if (localProvidersOnly)
			{
				systemConfigElements = systemConfigElements.Where((SystemConfigData item) => item.Owner == Guid.Empty).ToList();
			}
			return systemConfigElements;
		}

		/// <summary>
		/// Passes the first Esri provider's ArcGIS license to engines that accept one. Every
		/// exception is swallowed, so a license problem never stops engine configuration.
		/// </summary>
		private static void InitializeEsriLicense(IWorkspace workspace, IMapEngine mapEngine)
		{
			if (!(mapEngine is IEsriLicensedMapEngine esriLicensedMapEngine))
			{
				return;
			}
			try
			{
				XmlMapManagement systemConfigMapManagement = GetSystemConfigMapManagement(workspace?.Proxy);
				if (systemConfigMapManagement != null)
				{
					XmlMapProviderConfiguration xmlMapProviderConfiguration = systemConfigMapManagement.MapProviders.FirstOrDefault((XmlMapProviderConfiguration m) => m.MappingType == MappingType.Esri);
					if (xmlMapProviderConfiguration?.ArcGISLicense != null)
					{
						EsriLicense license = new EsriLicense
						{
							License = xmlMapProviderConfiguration.ArcGISLicense.License,
							ClientId = xmlMapProviderConfiguration.ArcGISLicense.ClientId,
							LicenseCode = xmlMapProviderConfiguration.ArcGISLicense.LicenseCode,
							LicenseParameters = xmlMapProviderConfiguration.ArcGISLicense.LicenseParameters
						};
						esriLicensedMapEngine.Initialize(license);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs two queries. The first loads every requested guid as a plain valid entity, so its
		/// type becomes known. The second re-queries each loaded entity with its real type and the
		/// requested flags. Guids that did not load in the first pass are left out of the second.
		/// </summary>
		private static void ExecutePrefetch(IDatastoreProxy proxy, IEnumerable<PrefetchQueryData> prefetchs)
		{
			EntityGuidQuery entityGuidQuery = new EntityGuidQuery();
			foreach (PrefetchQueryData prefetch in prefetchs)
			{
				entityGuidQuery.AddQuery(prefetch.Guid, default(EntityType), ValidFlags.Valid);
			}
			proxy.EntityManager.EntityQuery(entityGuidQuery);
			entityGuidQuery = new EntityGuidQuery();
			foreach (PrefetchQueryData prefetch2 in prefetchs)
			{
				IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(prefetch2.Guid);
				if (entity != null)
				{
					entityGuidQuery.AddQuery(prefetch2.Guid, entity.Type, prefetch2.Flags);
				}
			}
			proxy.EntityManager.EntityQuery(entityGuidQuery);
		}

		/// <summary>
		/// The results array is filled first, one empty list per location in the same order. Shapes
		/// are then added by index, so one shape can appear in the lists of several locations.
		/// Without a map id the default system map is used, and an unknown map leaves every list
		/// empty.
		/// </summary>
		private static IList<Tuple<Coordinate, IList<IMapObject>>> GeofenceImp(IDatastoreProxy proxy, Guid? mapId, IList<Coordinate> locations, bool supportsPolylines)
		{
			List<Coordinate> list = locations.ToList();
			Tuple<Coordinate, IList<IMapObject>>[] results = new Tuple<Coordinate, IList<IMapObject>>[locations.Count];
			for (int i = 0; i < list.Count; i++)
			{
				results[i] = new Tuple<Coordinate, IList<IMapObject>>(list[i], new List<IMapObject>());
			}
			Guid guid = (mapId.HasValue ? mapId.Value : GetDefaultSystemMap(proxy));
			IBOMap map = proxy.EntityManager.GetEntity<IBOMap>(guid);
			if (map != null)
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				IMapObjectCollection mapObjects = map.MapObjects;
				if (mapObjects != null)
				{
					foreach (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject item in mapObjects)
					{
						// Only area, polygon, rectangle and ellipse objects take part in
						// geofencing.
						if (!SupportsGeofence(item.Type))
						{
							continue;
						}
						MOShape mOShape = MapObjectFactory.CreateMapObject<MOShape>(proxy, guid, item);
						if (mOShape == null)
						{
							m_logger.TraceError("Unable to build map object for geofence");
						}
						else
						{
							// Polyline shapes have no inside, so they are skipped unless the
							// caller supports polylines.
							if (mOShape is MOPolygon mOPolygon && !supportsPolylines && mOPolygon.IsPolyline)
							{
								continue;
							}
							if (mOShape.EntityId == Guid.Empty)
							{
								m_logger.TraceInformation("Skipping shape without identity");
								continue;
							}
							if (mOShape is MORectangle mORectangle)
							{
								double latitude = mORectangle.Latitude;
								double longitude = mORectangle.Longitude;
								double relativeHeight = mORectangle.RelativeHeight / 2.0;
								double relativeWidth = mORectangle.RelativeWidth / 2.0;
								// The relative sizes are full extents, so they are halved and the
								// corners are built as centre plus or minus the half size. They are
								// listed top-left, top-right, bottom-right, bottom-left, which is
								// perimeter order.
								List<Point> corners = new List<Point>(4);
								corners.Add(new Point(longitude - relativeWidth, latitude + relativeHeight));
								corners.Add(new Point(longitude + relativeWidth, latitude + relativeHeight));
								corners.Add(new Point(longitude + relativeWidth, latitude - relativeHeight));
								corners.Add(new Point(longitude - relativeWidth, latitude - relativeHeight));
								foreach (int index in GeofenceFromPoints(list, corners))
								{
									results[index].Item2.Add(mOShape);
								}
							}
							else if (mOShape is MOEllipse mOEllipse)
							{
								double latitude2 = mOEllipse.Latitude;
								double longitude2 = mOEllipse.Longitude;
								double relativeHeight2 = mOEllipse.RelativeHeight / 2.0;
								double relativeWidth2 = mOEllipse.RelativeWidth / 2.0;
								// The ellipse is tested with the halved sizes as semi-axes around
								// its centre.
								foreach (int index in GeofenceFromEllipse(list, latitude2, longitude2, relativeHeight2, relativeWidth2))
								{
									results[index].Item2.Add(mOShape);
								}
							}
							else
							{
								// Any other shape uses its own point list as the ring.
								// GeofenceFromPoints appends the closing point to that same list.
								foreach (int index in GeofenceFromPoints(list, mOShape.Points))
								{
									results[index].Item2.Add(mOShape);
								}
							}
						}
					}
				}
				stopwatch.Stop();
				m_logger.TracePerformance($"Geofencing algorithm took {stopwatch.ElapsedMilliseconds} ms.");
			}
			return results;
		}

		/// <summary>
		/// Uses the ellipse equation with longitude on the width axis and latitude on the height
		/// axis. Points on the boundary count as inside. For example, with the centre at (0,0),
		/// width 2 and height 1, the location lng 1, lat 0.5 gives 0.25 + 0.25 = 0.5, which is
		/// inside.
		/// </summary>
		private static List<int> GeofenceFromEllipse(List<Coordinate> locations, double lat, double lng, double height, double width)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < locations.Count; i++)
			{
				Coordinate coordinate = locations[i];
				if (Math.Pow(coordinate.Longitude - lng, 2.0) / Math.Pow(width, 2.0) + Math.Pow(coordinate.Latitude - lat, 2.0) / Math.Pow(height, 2.0) <= 1.0)
				{
					list.Add(i);
				}
			}
			return list;
		}

		/// <summary>
		/// A ring needs at least three points, so fewer points give no matches. The ring is closed
		/// by appending the first point to the passed list when the last point differs. Each
		/// location, as (longitude, latitude), is then tested with Intersects.
		/// </summary>
		private static List<int> GeofenceFromPoints(List<Coordinate> locations, List<Point> points)
		{
			List<int> list = new List<int>();
			if (points?.Count > 2)
			{
				Point point = points.First();
				Point point2 = points.Last();
				if (point != point2)
				{
					points.Add(point);
				}
				for (int i = 0; i < locations.Count; i++)
				{
					Coordinate coordinate = locations[i];
					Point point3 = new Point(coordinate.Longitude, coordinate.Latitude);
					if (points.Intersects(point3))
					{
						list.Add(i);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// True for the area, polygon, rectangle and ellipse type ids.
		/// </summary>
		private static bool SupportsGeofence(Guid type)
		{
			if (!(type == EntityTypeId.Area) && !(type == EntityTypeId.Polygon) && !(type == EntityTypeId.Rectangle))
			{
				return type == EntityTypeId.Ellipse;
			}
			return true;
		}
	}
}
