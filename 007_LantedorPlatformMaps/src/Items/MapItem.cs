#nullable disable
namespace Lantedor.Platform.Maps.Items;

#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Epsilon.Common.Mapping.Libraries.Events;
using Lantedor.Geometry;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Utils;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Monitoring.Common.Libraries.Events;
using Lantedor.Synergis.Commands;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.EventHandling.Common;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Windows.Controls;
using DatastoreMapObject = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

#endregion Using Directives

/// <summary>
/// Base for all maps items.
/// </summary>
[DebuggerDisplay("{GetType().Name}+Guid={Id}")]
public abstract class MapItem : ContentControl, IMapItem, ITileMapObjectViewCallback, Lantedor.Platform.Interfaces.Maps.IMapObjectView, Lantedor.Mapping.Interface.IMapObjectView, IDisposable, IRotatable
{
    #region Dependency Properties

    /// <summary>
    /// Flag to ignore IsSelected changed event.
    /// </summary>
    public static readonly DependencyProperty IgnoreIsSelectedChangedProperty =
        DependencyProperty.Register("IgnoreIsSelectedChanged", typeof(bool), typeof(MapItem), new PropertyMetadata(false));

    /// <summary>
    /// The <see cref="IsBubbleVisible" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty IsBubbleVisibleProperty =
        DependencyProperty.Register("IsBubbleVisible", typeof(bool), typeof(MapItem), new PropertyMetadata(false));

    /// <summary>
    /// The <see cref="IsInDesignerMode" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty IsInDesignerModeProperty =
        DependencyProperty.Register("IsInDesignerMode", typeof(bool), typeof(MapItem), new PropertyMetadata(false, OnPropertyIsInDesignerModeChanged));

    /// <summary>
    /// The <see cref="IsSelected" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected", typeof(bool), typeof(MapItem), new PropertyMetadata(false, OnIsSelectedPropertyChanged));

    /// <summary>
    /// ItemKeepBubbleOpen Dependency Property
    /// </summary>
    public static readonly DependencyProperty KeepBubbleOpenProperty =
    DependencyProperty.Register("KeepBubbleOpen", typeof(bool), typeof(MapItem), new PropertyMetadata(false, OnKeepBubbleOpenPropertyChanged));

    /// <summary>
    /// The <see cref="Latitude" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty LatitudeProperty =
        DependencyProperty.Register("Latitude", typeof(double), typeof(MapItem), new PropertyMetadata(0.0, OnPropertyLatitudeChanged));

    /// <summary>
    /// The <see cref="Longitude" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty LongitudeProperty =
        DependencyProperty.Register("Longitude", typeof(double), typeof(MapItem), new PropertyMetadata(0.0, OnPropertyLongitudeChanged));

    /// <summary>
    /// The <see cref="RelativeHeight" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty RelativeHeightProperty =
        DependencyProperty.Register("RelativeHeight", typeof(double), typeof(MapItem), new PropertyMetadata(double.NaN, OnPropertyRelativeSizeChanged));

    /// <summary>
    /// The <see cref="RelativeWidth" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty RelativeWidthProperty =
        DependencyProperty.Register("RelativeWidth", typeof(double), typeof(MapItem), new PropertyMetadata(double.NaN, OnPropertyRelativeSizeChanged));

    /// <summary>
    /// The <see cref="Rotation" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty RotationProperty =
        DependencyProperty.Register("Rotation", typeof(double), typeof(MapItem), new PropertyMetadata(0.0, OnPropertyRotationChanged));

    /// <summary>
    /// ItemScale Dependency Property
    /// </summary>
    public static readonly DependencyProperty ScaleProperty =
    DependencyProperty.Register("Scale", typeof(Point), typeof(MapItem), new PropertyMetadata(new Point(1, 1)));

    /// <summary>
    /// ItemToolTipText Dependency Property
    /// </summary>
    public static readonly DependencyProperty ToolTipTextProperty =
    DependencyProperty.Register("ToolTipText", typeof(string), typeof(MapItem), new PropertyMetadata(string.Empty));

    /// <summary>
    /// The <see cref="IsMouseOverShape" /> dependency property's name.
    /// </summary>
    public static readonly DependencyProperty IsMouseOverShapeProperty =
        DependencyProperty.Register(
            "IsMouseOverShape", typeof(bool), typeof(MapItem),
            new PropertyMetadata(false, OnPropertyIsMouseOverShape));

    /// <summary>
    /// Used for in-design mode test purposes to mimic the service.
    /// </summary>
    public static readonly DependencyProperty IsInFOVTestModeProperty =
        DependencyProperty.Register(
            "IsInFOVTestMode", typeof(bool), typeof(MapItem),
            new PropertyMetadata(false, OnPropertyIsInFOVTestModeChanged));

    /// <summary>
    /// Minimum size in pixels, with X as width and Y as height; it is not applied to polygons.
    /// </summary>
    public readonly Point MinSize = new(16, 16);

    #endregion Dependency Properties

    #region Fields

    /// <summary>
    /// The adorner layer of the map item.
    /// </summary>
    private AdornerLayer m_adornmentLayer;

    /// <summary>
    /// A timer to evaluate single and double click of map item.
    /// </summary>
    private DispatcherTimer m_inputsTimer;

    /// <summary>
    /// The amount of clicks that occurred
    /// </summary>
    private int m_clickCount;

    /// <summary>
    /// A right click occurred
    /// </summary>
    private bool m_isRightClick;

    private IMapObject m_mapObject;

    /// <summary>
    /// The sdk map engine.
    /// </summary>
    private IMapEngine m_mapEngine;

    private IMapInstance m_mapInstance;

    /// <summary>
    /// Milliseconds elapsed in the current click window, advanced by 50 on each tick of
    /// m_inputsTimer.
    /// </summary>
    private int m_milliseconds;

    /// <summary>
    /// Application name to use as a base for the options to save.
    /// </summary>
    public readonly string MapOptionExtensionName = "Map";

    /// <summary>
    /// Set once the mouse-over trigger has been added to the style.
    /// </summary>
    protected bool m_templateApplied;

    /// <summary>
    /// Opacity restored after a fade-in or when the opacity animation is stopped.
    /// </summary>
    private double m_currentOpacity = 1;
    /// <summary>
    /// Last positive rendered size, the fallback size in MeasurePosition.
    /// </summary>
    private Size m_lastSize;

    #endregion Fields

    #region Members

    /// <summary>
    /// Gets the type of the item.
    /// </summary>
    public abstract Guid Type { get; }

    double Lantedor.Platform.Interfaces.Maps.IMapObjectView.ActualHeight => ActualHeight;

    double Lantedor.Platform.Interfaces.Maps.IMapObjectView.ActualWidth => ActualWidth;

    Visibility Lantedor.Platform.Interfaces.Maps.IMapObjectView.Visibility
    {
        get => Visibility;
        set => Visibility = value;
    }

    public virtual bool CanRotate => true;

    public bool InViewArea { get; private set; }

    public Rect DesiredPosition => m_desiredPosition;

    public int DisplayPriority { get; set; }

    public Heading Heading
    {
        get => default;
        set { }
    }

    /// <summary>
    /// Gets the Id of the item (same as UniqueId).
    /// </summary>
    public Guid Id => UniqueId;

    /// <summary>
    /// Gets or sets the flag to ignores the IsSelected changed event.
    /// </summary>
    public bool IgnoreIsSelectedChanged
    {
        get => (bool)GetValue(IgnoreIsSelectedChangedProperty);
        set => SetValue(IgnoreIsSelectedChangedProperty, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether this map item is active.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is bubble visible.
    /// </summary>
    public bool IsBubbleVisible
    {
        get => (bool)GetValue(IsBubbleVisibleProperty);
        set => SetValue(IsBubbleVisibleProperty, value);
    }

    public bool IsEvent => true;

    public virtual bool IsFixedRatio => false;

    public virtual bool IsFixedSize => false;

    /// <summary>
    /// Gets or sets a value indicating whether is in designer mode.
    /// </summary>
    public bool IsInDesignerMode
    {
        get => (bool)GetValue(IsInDesignerModeProperty);
        private set => SetValue(IsInDesignerModeProperty, value);
    }

    public virtual bool CanEdit => true;

    public bool IsClustered { get; set; }

    public bool IsPositionValid { get; private set; }

    public virtual bool IsSelectable => true;

    public bool IsNewItem { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is selected.
    /// </summary>
    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        set => SetValue(IsSelectedProperty, value);
    }

    public bool KeepBubbleOpen
    {
        get => (bool)GetValue(KeepBubbleOpenProperty);
        set => SetValue(KeepBubbleOpenProperty, value);
    }

    public double Latitude
    {
        get => (double)GetValue(LatitudeProperty);
        set => SetValue(LatitudeProperty, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the mouse is over the shape.
    /// </summary>
    /// <value>
    /// <c>true</c> if the mouse is over the shape; otherwise, <c>false</c>.
    /// </value>
    public bool IsMouseOverShape
    {
        get => (bool)GetValue(IsMouseOverShapeProperty);
        set => SetValue(IsMouseOverShapeProperty, value);
    }

    /// <summary>
    /// Gets or sets the layerId of the item.
    /// </summary>
    /// <value>The layerId of null if not on a layer.</value>
    public virtual Guid LayerId => DefaultMapLayers.DefaultId;

    /// <summary>
    /// Gets or sets the map location (the top left if a zone, the center if a point).
    /// </summary>
    public Coordinate Location => new(Latitude, Longitude);

    public double Longitude
    {
        get => (double)GetValue(LongitudeProperty);
        set => SetValue(LongitudeProperty, value);
    }

    /// <summary>
    /// Gets the map item map.
    /// </summary>
    public Guid? Map { get; internal set; }

    /// <summary>
    /// Gets the MapEngine object of Map.
    /// </summary>
    public IMapEngine MapEngine => m_mapEngine;

    public IMapHost MapHost => m_mapInstance as IMapHost;

    public IMapInstance MapInstance
    {
        get => m_mapInstance;

        protected set => m_mapInstance = value;
    }
    public IMapObject MapObject => m_mapObject;

    public IDatastoreProxy Proxy { get; private set; }

    /// <summary>
    /// Gets or sets the relative height.
    /// </summary>
    public double RelativeHeight
    {
        get => (double)GetValue(RelativeHeightProperty);
        set => SetValue(RelativeHeightProperty, value);
    }

    /// <summary>
    /// Gets or sets the relative width.
    /// </summary>
    public double RelativeWidth
    {
        get => (double)GetValue(RelativeWidthProperty);
        set => SetValue(RelativeWidthProperty, value);
    }

    public double Rotation
    {
        get => (double)GetValue(RotationProperty);
        set => SetValue(RotationProperty, value);
    }

    public Point Scale
    {
        get => (Point)GetValue(ScaleProperty);
        set => SetValue(ScaleProperty, value);
    }

    public virtual bool ShouldResizeMoveElement => true;

    /// <summary>
    /// Determines whether the map item can be resized with the zoom. It will maintain a desired size according to zoom level.
    /// </summary>
    public virtual bool SupportsAutoScale => false;

    public virtual bool SupportsIdentity => true;

    /// <summary>
    /// Gets or sets the tool tip's text.
    /// </summary>
    /// <value>The tool tip pane.</value>
    public string ToolTipText
    {
        get => (string)GetValue(ToolTipTextProperty);
        set => SetValue(ToolTipTextProperty, value);
    }

    public virtual Guid IdentityType => Type;

    /// <summary>
    /// Gets or sets the unique id of the item.
    /// </summary>
    public Guid UniqueId { get; set; }

    /// <summary>
    /// Gets a value indicating whether to get the default bounds.
    /// </summary>
    public virtual bool UseDefaultBounds => true;

    /// <summary>
    /// Gets a value indicating whether to get the View of the MapItemView.
    /// </summary>
    public System.Windows.Media.Visual Visual => this;

    /// <summary>
    /// Gets the workspace.
    /// </summary>
    public IWorkspace Workspace { get; private set; }

    /// <summary>
    /// Gets a value indicating whether Enables mouse and right clicks inputs.
    /// </summary>
    protected virtual bool EnableMouseInputs => !IsInDesignerMode;

    /// <summary>
    /// This is true while a flash cycle is counting or the refresh timer is running, so
    /// StartAnimation does not start a second cycle.
    /// </summary>
    protected bool IsAnimating => m_animationCount == 0 ? m_refreshAnimationTimer?.IsEnabled == true : true;

    /// <summary>
    /// Gets the adorner layer dor the current item
    /// </summary>
    protected AdornerLayer Layer => m_adornmentLayer ??= AdornerLayer.GetAdornerLayer(this);

    protected virtual double DesiredOpacity => 1;

    /// <summary>
    /// Gets the related entity ids.
    /// </summary>
    public virtual List<Guid> RelatedItemIds => [];

    /// <summary>
    /// Creates the map object matching this item.
    /// </summary>
    /// <returns>The new map object.</returns>
    protected abstract IMapObject CreateMapObject();

    #endregion Members

    #region MapItemViewBase LIfe Cycle

    /// <summary>
    /// Occurs when the item is changed.
    /// </summary>
    public event EventHandler Modified;

    /// <summary>
    /// Pixel rectangle computed by MeasurePosition and applied by Reposition; Rect.Empty means no
    /// valid position.
    /// </summary>
    private Rect m_desiredPosition = Rect.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="MapItem" /> class.
    /// </summary>
    protected MapItem()
    {
        UniqueId = Guid.NewGuid();
        // Inherited property values and resource lookup skip the elements above this item and go
        // to the application resources.
        InheritanceBehavior = InheritanceBehavior.SkipToAppNext;
        // Items start hidden until ApplyVisibility shows them in view.
        Visibility = Visibility.Hidden;
        Init();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapItem" /> class.
    /// </summary>
    /// <param name="mapObject">The map object.</param>
    /// <param name="signalReadyOnLoad">if set to <c>true</c> [signal ready on load].</param>
    protected MapItem(IMapObject mapObject, bool signalReadyOnLoad = true)
    {
        m_mapObject = mapObject;
        InheritanceBehavior = InheritanceBehavior.SkipToAppNext;
        // Rotation turns around the item's centre, as GetRotatedBounds assumes.
        RenderTransformOrigin = new Point(.5, .5);
        Visibility = Visibility.Hidden;
        Init();

        //if parameter is null. It mean that it's a new item
        if (mapObject is not null)
        {
            // This must run after Init, because Init sets IsNewItem to true and synchronizing
            // clears it for items loaded from a stored object.
            SynchronizeMapObject();
        }
        else
        {
            //Needed so its responsive to design time actions
            UniqueId = Guid.NewGuid();
            Scale = new Point(1, 1);
        }

        //Signal that the map item object is ready if the loading is done in an async manner.
        //Will work with all the maps items that derives from this one because its loaded event is fired by WPF to enable them to render.
        if (signalReadyOnLoad)
        {
            Loaded += OnMapItemLoaded;
        }
    }

    /// <summary>
    /// Disposes the the current instance.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the the current instance.
    /// </summary>
    /// <param name="disposing">indicated whether the current instance explicitly called dispose of it's self.</param>
    protected virtual void Dispose(bool disposing)
    {
        // Only the explicit path detaches handlers and drops the style; the map engine and
        // instance references are cleared on both paths.
        if (disposing)
        {
            Loaded -= OnLoaded;
            SizeChanged -= OnSizeChanged;

            Style = null;
            Template = null;

            if (m_refreshAnimationTimer is not null)
            {
                m_refreshAnimationTimer.Tick -= OnRefreshAnimationTimer;
                m_refreshAnimationTimer = null;
            }

            if (m_animateTimer is not null)
            {
                m_animateTimer.Tick -= OnAnimateTimerTick;
                m_animateTimer = null;
            }

            if (m_inputsTimer is not null)
            {
                m_inputsTimer.Tick -= OnInputsTimerTick;
                m_inputsTimer = null;
            }
        }

        m_mapEngine = null;
        m_mapInstance = null;
    }

    ~MapItem()
    {
        Dispose(false);
    }

    #endregion MapItemViewBase LIfe Cycle

    #region Dependency Properties PropertyChangedCallback

    /// <summary>
    /// Called when the size of the item changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="sizeChangedEventArgs">The <see cref="SizeChangedEventArgs" /> instance containing the event data.</param>
    private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
    {
        // Zero sizes are ignored, so a collapsed or not yet arranged item keeps its last real size
        // as the fallback in MeasurePosition.
        if (sizeChangedEventArgs.NewSize.Width > 0 && sizeChangedEventArgs.NewSize.Height > 0)
        {
            m_lastSize = sizeChangedEventArgs.NewSize;
        }
    }

    /// <summary>
    /// Called when [is selected property changed].
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="e">The e.</param>
    private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnIsSelectedChanged();
        }
    }

    /// <summary>
    /// Called when [keep bubble open property changed].
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="e">The e.</param>
    private static void OnKeepBubbleOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is EntityMapItem item)
        {
            item.OnKeepBubbleOpenChanged();
        }
    }

    /// <summary>
    /// Called when [is in designer mode changed].
    /// </summary>
    /// <param name="d">The dependency object.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
    private static void OnPropertyIsInDesignerModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnIsInDesignerModeChanged();
        }
    }

    private static void OnPropertyLatitudeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnLatitudeChanged();
        }
    }

    private static void OnPropertyLongitudeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnLongitudeChanged();
        }
    }

    private static void OnPropertyRelativeSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnRelativeSizeChanged();
        }
    }

    private static void OnPropertyRotationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnRotationChanged();
        }
    }

    #endregion Dependency Properties PropertyChangedCallback

    #region Event Handlers

    private void OnAnimateTimerTick(object sender, EventArgs e)
    {
        Animate();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        OnLoaded();
    }

    protected void OnModified()
    {
        Modified?.Invoke(this, EventArgs.Empty);
    }

    private void OnIsInDesignerModeChanged()
    {
    }

    /// <summary>
    /// Called when [is selected changed].
    /// </summary>
    protected virtual void OnIsSelectedChanged()
    {
    }

    protected virtual void OnTransitionFadeOutCompleted(object sender, EventArgs eventArgs)
    {
    }

    private void OnKeepBubbleOpenChanged()
    {
    }

    private void OnMapItemLoaded(object sender, EventArgs routedEventArgs)
    {
        // An explicit Width and Height become the fallback size for MeasurePosition.
        if (Width > 0 && Height > 0)
        {
            m_lastSize = new Size(Width, Height);
        }

        // Unregister to avoid adding another handler executing same task (Loaded event might be fire multiple times)
        if (sender is MapItem item)
        {
            item.Loaded -= OnMapItemLoaded;
        }
    }

    /// <summary>
    /// On the timer reset it will reanimate the map item if it's still selected.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void OnRefreshAnimationTimer(object sender, EventArgs e)
    {
        m_animateTimer?.Start();
    }

    /// <summary>
    /// Called when [size changed].
    /// </summary>
    protected virtual void OnRelativeSizeChanged()
    {
    }

    private void OnRotationChanged()
    {
        UpdateRenderTransform();
    }

    #endregion Event Handlers

    #region Static Methods

    public Point? CoordinateToPixel(Coordinate coordinate)
    {
        Point? result = null;
        // Without a map engine this returns null, and PixelToCoordinate returns Coordinate.Empty.
        if (m_mapEngine != null)
        {
            result = m_mapEngine.CoordinateToPixel(coordinate);
        }

        return result;
    }

    public Coordinate PixelToCoordinate(Point pt)
    {
        var result = Coordinate.Empty;
        if (m_mapEngine != null)
        {
            result = m_mapEngine.PixelToCoordinate(pt);
        }

        return result;
    }

    public static Uri CreateEntityLink(Guid entityGuid)
    {
        // The link is an opaque entityguid URI, and ExtractEntityGuid reads the GUID back from its
        // AbsolutePath.
        return new Uri("entityguid:" + entityGuid.ToString());
    }

    public static Color Darken(Color color, float percentage)
    {
        return InterpolateColors(color, Colors.Black, percentage);
    }

    public static Guid ExtractEntityGuid(Uri link)
    {
        // Null links, other schemes and unparsable text all give Guid.Empty.
        if (link != null && link.Scheme == "entityguid" && Guid.TryParse(link.AbsolutePath, out var eguid))
        {
            return eguid;
        }

        return Guid.Empty;
    }

    public static Color InterpolateColors(Color color1, Color color2, float percentage)
    {
        double a1 = color1.A / (double)255;
        double sr1 = color1.R / (double)255;
        double sg1 = color1.G / (double)255;
        double sb1 = color1.B / (double)255;
        double a2 = color2.A / (double)255;
        double sr2 = color2.R / (double)255;
        double sg2 = color2.G / (double)255;
        double sb2 = color2.B / (double)255;
        // A percentage of 0 gives color1 and 1 gives color2. Convert.ToByte rounds to the nearest
        // byte and throws OverflowException outside 0 to 255, so percentages outside 0 to 1 can
        // throw. Darkening a channel of 200 by 0.25 gives 150.
        var a = Convert.ToByte((a1 + (a2 - a1) * percentage) * 255);
        var sr = Convert.ToByte((sr1 + (sr2 - sr1) * percentage) * 255);
        var sg = Convert.ToByte((sg1 + (sg2 - sg1) * percentage) * 255);
        var sb = Convert.ToByte((sb1 + (sb2 - sb1) * percentage) * 255);
        return Color.FromArgb(a, sr, sg, sb);
    }

    /// <summary>
    /// Invalidates the client.
    /// </summary>
    public void Invalidate(MapObjectValidFlags flags, bool isLocalUpdate)
    {
        // Needs to be running on the UI thread because we might modify properties referenced by the UI
        void Action()
        {
            OnInvalidated(flags, isLocalUpdate);
        }

        // CheckAccess can be used to determine whether the current thread has access
        // to the DispatcherObject thread.
        if (Dispatcher.CheckAccess())
        {
            Action();
        }
        else
        {
            // BeginInvoke queues the work without waiting, so callers on other threads return
            // before OnInvalidated runs.
            Dispatcher.BeginInvoke(Action);
        }
    }

    /// <summary>
    /// Apply visibility based on the view area.
    /// </summary>
    public virtual void ApplyVisibility()
    {
        const double animationDuration = 400;

        // Items already visible and in view are left alone, so the fade is not replayed.
        if (InViewArea && !m_hideDueToScale && Visibility == Visibility.Visible)
        {
            return;
        }

        if (!InViewArea || m_hideDueToScale)
        {
            Visibility = Visibility.Hidden;

            if (m_hideDueToScale)
            {
                // Items hidden by zoom also have their tile hidden, with shouldKeepBubblesOpen
                // set.
                HideTile(true);
            }
        }
        else if (this is Cluster)
        {
            // Clusters are shown without a fade.
            Visibility = InViewArea ? Visibility.Visible : Visibility.Collapsed;
        }
        else
        {
            Visibility = Visibility.Visible;

            if (m_isFadingIn)
            {
                return;
            }

            // Repeat calls during a fade return early. Without that guard, a second call would
            // save the half-faded opacity as the value to restore.
            m_isFadingIn = true;

            m_currentOpacity = Opacity;
            // The local value is 0 during the fade, so the saved opacity is restored explicitly
            // when the fade completes.
            Opacity = 0;

            var fadeIn = new DoubleAnimation
            {
                From = 0,
                To = m_currentOpacity,
                FillBehavior = FillBehavior.HoldEnd,
                Duration = new Duration(TimeSpan.FromMilliseconds(animationDuration))
            };

            fadeIn.Completed += (sender, args) =>
            {
                Visibility = InViewArea && !IsClustered ? Visibility.Visible : Visibility.Collapsed;
                // The HoldEnd clock is removed so that later local Opacity changes take effect.
                // Visibility is re-evaluated because the item may have left the view or been
                // clustered during the 400 ms fade.
                this.ApplyAnimationClock(OpacityProperty, null);
                Opacity = m_currentOpacity;
                m_isFadingIn = false;
            };
            Timeline.SetDesiredFrameRate(fadeIn, 20);
            BeginAnimation(OpacityProperty, fadeIn);
        }
    }

    public static Color Lighten(Color color, float percentage)
    {
        return InterpolateColors(color, Colors.White, percentage);
    }

    /// <summary>
    /// Support of entities event processing by their unique identifier.
    /// </summary>
    /// <param name="fields">The entity unique identifier. This value may be of an undetermined type, it is the duty of the entity to ensure the can compare properly and deal with these values.</param>
    /// <returns><c>true</c> if this entity can accept and event with this unique identifier.</returns>
    public virtual bool SupportsEvent(FieldsCollection fields)
    {
        return false;
    }

    /// <summary>
    /// Notifies the entity about a new event in the system.
    /// </summary>
    /// <param name="fields">All the fields from the event.</param>
    /// <returns>true if the event is in the correct state or was preprocessed</returns>
    public virtual bool ProcessEvent(FieldsCollection fields)
    {
        return true;
    }

    public virtual void ClearFields(FieldsCollection fields)
    {
        MapObject.Fields = null;
    }

    #endregion Static Methods

    #region Methods

    public virtual Rect GetBounds()
    {
        return new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);
    }

    public virtual List<Point> GetRotatedBounds()
    {
        var currentBounds = GetBounds();

        // Rotations within double.Epsilon of zero return the axis-aligned corners. Both paths list
        // the corners clockwise from top-left.
        if (CanRotate && Math.Abs(Rotation) > double.Epsilon)
        {
            var centerPoint = new Point(currentBounds.X + (currentBounds.Width / 2.0), currentBounds.Y + (currentBounds.Height / 2.0));
            var topLeft = GeoTools.GetRotatedPoint(currentBounds.TopLeft, centerPoint, Rotation);
            var bottomRight = GeoTools.GetRotatedPoint(currentBounds.BottomRight, centerPoint, Rotation);
            var topRight = GeoTools.GetRotatedPoint(currentBounds.TopRight, centerPoint, Rotation);
            var bottomLeft = GeoTools.GetRotatedPoint(currentBounds.BottomLeft, centerPoint, Rotation);

            return [topLeft, topRight, bottomRight, bottomLeft];
        }

        return [currentBounds.TopLeft, currentBounds.TopRight, currentBounds.BottomRight, currentBounds.BottomLeft];
    }

    /// <summary>
    /// Hides the map item (if shouldKeepBubbleOpen=false, else hide content only).
    /// </summary>
    /// <param name="shouldKeepBubblesOpen">a boolean indicating if bubbles should be closed.</param>
    public virtual void HideTile(bool shouldKeepBubblesOpen = false)
    {
        // Nothing is hidden while KeepBubbleOpen is set.
        if (!KeepBubbleOpen && MapHost is not null)
        {
            MapHost.HideTile(this, shouldKeepBubblesOpen);
        }
    }

    public virtual void HideAllNotification()
    {
        MapHost?.HideNotification(this);
    }

    public virtual void HideNotification()
    {
        // A null host makes the comparison false, so nothing happens. The notification also stays
        // while an alarm notification is present.
        if (MapHost?.HasAlarmNotification(this) == false)
        {
            MapHost.HideNotification(this);
        }
    }

    public virtual void Initialize(IWorkspace workspace, IMapInstance mapInstance)
    {
        m_mapInstance = mapInstance;
        // Any map instance that is not an IMapHost puts the item in designer mode, which turns off
        // mouse inputs and allows drop. This must be set before the call below, where
        // EnableMouseInputs decides whether the click timer is created.
        IsInDesignerMode = mapInstance is not IMapHost;
        AllowDrop = IsInDesignerMode;
        Initialize(workspace, mapInstance.MapEngine);
    }

    public void Initialize(IWorkspace workspace, IMapEngine mapEngine)
    {
        Workspace = workspace;
        Proxy = workspace.Proxy;
        m_mapEngine = mapEngine;

        // The item starts as in view but hidden; MeasurePosition and ApplyVisibility then decide
        // what is shown.
        InViewArea = true;
        Visibility = Visibility.Hidden;

        // Without the click timer, OnMouseUp counts no clicks, so the item never selects or raises
        // double clicks. Calling this overload directly leaves IsInDesignerMode at its current
        // value.
        if (EnableMouseInputs)
        {
            // Initialize intersection timer and its event handler
            m_inputsTimer = new DispatcherTimer(DispatcherPriority.Input)
            {
                Interval = TimeSpan.FromMilliseconds(50)
            };
            m_inputsTimer.Tick += OnInputsTimerTick;
        }

        Update(null);
    }

    /// <summary>
    /// Applies the template.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // The trigger is added only once, since each later template application would add another
        // copy to the same style. It mirrors IsMouseOver into IsMouseOverShape, which drives
        // HandleMouseEnter and HandleMouseLeave.
        if (!m_templateApplied)
        {
            var style = Style ?? new Style();

            // Register trigger to mouse over event
            var setter = new Setter
            {
                Property = IsMouseOverShapeProperty,
                Value = true
            };

            var trigger = new Trigger
            {
                Property = IsMouseOverProperty,
                Value = true
            };

            trigger.Setters.Add(setter);

            style.Triggers.Add(trigger);

            Style = style;

            m_templateApplied = true;
        }
    }

    /// <summary>
    /// Called when the inputs timer ticks.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void OnInputsTimerTick(object sender, EventArgs e)
    {
        // The timer ticks every 50 ms and the decision is taken once 200 ms have built up. Clicks
        // released within four ticks of the first release are therefore counted together. The
        // count and elapsed time are reset only after this decision or by a drag.
        m_milliseconds += 50;

        if (m_milliseconds >= 200)
        {
            m_inputsTimer?.Stop();

            //Single click occurs
            if (m_clickCount == 1)
            {
                if (m_isRightClick)
                {
                    // A single right click is rebuilt as a right-button MouseDown sourced from
                    // this item and passed to the concrete MapHost. Other host types receive
                    // nothing, and the right-click flag is cleared either way.
                    MouseButtonEventArgs args = new(Mouse.PrimaryDevice, 0, MouseButton.Right)
                    {
                        RoutedEvent = Mouse.MouseDownEvent,
                        Source = this
                    };
                    (MapHost as MapHost)?.OnMouseRightClick(args);
                    m_isRightClick = false;
                }
                else if (this is ShapeItem || this is LinksItem || this is Map)
                {
                    // Shapes, links and maps do not select on click while the active mapping page
                    // is in draw mode. The cast requires Workspace to implement
                    // Lantedor.Workspace.IWorkspace; otherwise it throws InvalidCastException.
                    if (((Lantedor.Workspace.IWorkspace)Workspace).ActiveMonitor.ActivePage is not IMappingPage mappingPage || mappingPage.CanvasMode != CanvasMode.Draw)
                    {
                        HandleSingleClick();
                    }
                }
                else
                {
                    HandleSingleClick();
                }
            }
            //Double click occurs
            else if (m_clickCount == 2)
            {
                // Subclasses get the double click first, except in draw mode. Whatever they do not
                // handle is replayed to the map engine as a synthetic double click.
                bool handled = false;

                if (((Lantedor.Workspace.IWorkspace)Workspace).ActiveMonitor.ActivePage is not IMappingPage mappingPage || mappingPage.CanvasMode != CanvasMode.Draw)
                {
                    handled = HandleDoubleClick();
                }

                //Simulate the MoueDoubleClick Event
                if (!handled)
                {
                    var button = MouseButton.Left;

                    if (m_isRightClick)
                    {
                        button = MouseButton.Right;
                        m_isRightClick = false;
                    }

                    MouseButtonEventArgs args = new(Mouse.PrimaryDevice, 0, button)
                    {
                        RoutedEvent = MouseLeftButtonDownEvent,
                        Source = this
                    };

                    // Field is obsolete but won't be removed until .net 4.5 is supported
                    PropertyInfo eventInfo = typeof(System.Windows.Input.MouseButtonEventArgs).GetProperty("ClickCount");

                    // ClickCount cannot be given to the constructor, so it is written through
                    // reflection. If the property is not found, the forwarded args keep their
                    // default click count.
                    if (eventInfo is not null)
                    {
                        eventInfo.SetValue(args, 2, null);
                    }

                    if ((MapHost as MapHost) is MapHost host)
                    {
                        // Forwarding happens only when the host is the concrete MapHost type; with
                        // any other IMapHost the double click is dropped.
                        host.MapEngine.ForwardEvent(args);
                    }
                }
            }

            // Reset after every decision. Counts above two reach neither branch and are dropped
            // without any action.
            m_clickCount = 0;
            m_milliseconds = 0;
        }
    }

    /// <summary>
    /// Handles the single underlying map item click.
    /// </summary>
    protected virtual bool HandleSingleClick()
    {
        if (MapHost is not null)
        {
            MapHost.SelectItem(this, true);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles the double click underlying map item click.
    /// </summary>
    protected virtual bool HandleDoubleClick()
    {
        return false;
    }

    /// <summary>
    /// Handles the map item drag.
    /// </summary>
    protected virtual bool HandleDrag()
    {
        return false;
    }

    /// <summary>
    /// Handles the mouse enter event.
    /// </summary>
    protected virtual bool HandleMouseEnter()
    {
        return false;
    }

    /// <summary>
    /// Handles the mouse leave event.
    /// </summary>
    protected virtual bool HandleMouseLeave()
    {
        return false;
    }

    /// <summary>
    /// Raises the <see cref="UIElement.PreviewMouseLeftButtonDown" /> event. This method is invoked whenever the MouseLeftButtonDown event is handled in any class
    /// derived from <see cref="MapItem" />, even if handled. Implement this method to add class handling for this event.
    /// </summary>
    /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
    protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        // The view area at press time is compared on release to tell a click from a map pan.
        m_mouseDownViewArea = MapEngine?.GetViewArea(false) ?? LatLngRectangle.Empty;
    }

    /// <summary>
    /// Invoked when an unhandled <see cref="UIElement.MouseLeftButtonDown"/> routed event is raised on this element. Implement this method to add class handling for this event.
    /// </summary>
    /// <param name="e">The MouseButtonEventArgs that contains the event data. The event data reports that the left mouse button was pressed.</param>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        // Args that are already MapItemMouseButtonEventArgs are skipped, so the custom event
        // raised below is not wrapped and raised again if it reaches this handler. Marking the
        // original handled keeps it from bubbling past the item.
        if (EnableMouseInputs && e is not MapItemMouseButtonEventArgs)
        {
            // The press position is kept to measure drag distance in OnMouseMove and to tell a
            // tracked press in OnMouseLeave.
            m_mouseDownPosition = e.GetPosition(this);

            // Raise a custom event
            MapItemMouseButtonEventArgs customEvent = new(e, Mouse.MouseDownEvent);
            RaiseEvent(customEvent);
            e.Handled = true;
        }

        base.OnMouseLeftButtonDown(e);
    }

    /// <summary>
    /// Raises the <see cref="UIElement.MouseUp" /> event. This method is invoked whenever the MouseUp event is handled in any class
    /// derived from <see cref="MapItem" />, even if handled. Implement this method to add class handling for this event.
    /// </summary>
    /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
        if (m_inputsTimer is not null)
        {
            var boundingView = MapEngine?.GetViewArea(false) ?? LatLngRectangle.Empty;

            // If the map's view area moved between button down and up, the press was a pan, so the
            // release is not counted as a click. The event is also left unhandled in that case.
            if (m_mouseDownViewArea != boundingView)
            {
                return;
            }

            if (e.ChangedButton == MouseButton.Left)
            {
                // A left release after a right click restarts the count, so mixing buttons never
                // adds up to a double click.
                if (m_isRightClick)
                {
                    m_clickCount = 0;
                    m_isRightClick = false;
                }

                m_clickCount++;
                ReleaseMouseCapture();
                m_mouseDownPosition = null;
                OnMouseLeftButtonUp(e);
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                // Likewise, a right release after one left click restarts the count, so a left
                // click followed by a right click is read as one right click.
                if (!m_isRightClick && m_clickCount == 1)
                {
                    m_clickCount = 0;
                }

                m_clickCount++;
                m_isRightClick = true;
            }

            // Only the first release starts the timer. Later releases in the window just raise the
            // count, so the 200 ms window is measured from the first click.
            if (!m_inputsTimer.IsEnabled)
            {
                m_inputsTimer.Start();
            }
        }

        e.Handled = true;
    }

    /// <summary>
    /// The mouse double click.
    /// </summary>
    /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
    protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
    {
        // The native double click is swallowed here. Double clicks are detected by the click timer
        // instead and replayed to the map engine when no subclass handles them.
        e.Handled = true;
        OnMouseDoubleClick(e);
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        e.Handled = true;
    }

    /// <summary>
    /// Invoked when an unhandled <see cref="UIElement.MouseLeave"/> attached event reaches an element in its route that is derived from this class.
    /// </summary>
    /// <param name="e">The MouseEventArgs that contains the event data.</param>
    protected override void OnMouseLeave(MouseEventArgs e)
    {
        base.OnMouseLeave(e);

        if (e.LeftButton != MouseButtonState.Pressed)
        {
            return;
        }

        // Assumes that the mouse button was already down but not tracked to fix some bug when starting a drag event
        if (m_mouseDownPosition is not null)
        {
            // Once the pointer leaves the item, further moves no longer reach it, so a tracked
            // press with the button still down is turned into a drag right away.
            ProcessDragEvent();
        }
    }

    /// <summary>
    /// Invoked when an unhandled <see cref="UIElement.MouseMove"/> attached event reaches an element in its router that is derived from this class.
    /// </summary>
    /// <param name="e">The MouseEventArgs that contains the event data.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        if (e.LeftButton != MouseButtonState.Pressed)
        {
            return;
        }

        if (m_mouseDownPosition is not null)
        {
            // Current mouse position
            var mousePosition = e.GetPosition(this);

            // Get the dragged distance
            var xDiff = Math.Abs(mousePosition.X - m_mouseDownPosition.Value.X);
            var yDiff = Math.Abs(mousePosition.Y - m_mouseDownPosition.Value.Y);

            // Drag threshold reach
            if (xDiff >= SystemParameters.MinimumHorizontalDragDistance || yDiff >= SystemParameters.MinimumVerticalDragDistance)
            {
                // A drag begins only once the pointer has moved at least the system drag distance
                // on either axis. Smaller moves still end as a click.
                ProcessDragEvent();
            }
        }
        else if (EnableMouseInputs && !e.Handled)
        {
            // Raise missing fake MouseMove event when we own mouse capture
            MapEngine?.RaiseEventOnMap(e);
        }
    }

    /// <summary>
    /// Called when on the callout content bubble raising, to allow overriding of the position.
    /// </summary>
    /// <param name="offset">The bubble offset original value.</param>
    /// <param name="alignmentX">The x alignment.</param>
    /// <param name="alignmentY">The y alignment.</param>
    /// <returns>The modified bubble offset value.</returns>
    public virtual Point OnOverrideBubbleContentOffset(Point offset, AlignmentX alignmentX, AlignmentY alignmentY)
    {
        return offset;
    }

    public virtual void SelectAdorners(bool adornersSelected)
    {
    }

    public IMapObject ToMapObject(Guid mapId, List<Point> points, bool copyMapObject = false)
    {
        // With copyMapObject, a fresh object is filled and m_mapObject is left untouched. Without
        // a stored object, one is created in either case.
        var mapObject = copyMapObject ? CreateMapObject() : m_mapObject;

        if (mapObject is null)
        {
            mapObject = CreateMapObject();
        }

        // Objects that are not serializable are returned as they are, unfilled.
        if (mapObject is not null && mapObject.IsSerializable)
        {
            // This overload initializes with the existing Owner, while the other one passes null.
            mapObject.Initialize(Workspace, mapObject.Owner);
            FillMapObject(mapObject, points);
            string serialized = mapObject.Serialize(mapId);
            ((DatastoreMapObject)mapObject).Data = serialized;
        }

        return mapObject;
    }

    public IMapObject ToMapObject(Guid mapId)
    {
        IMapObject mapObject = m_mapObject ?? CreateMapObject();

        if (mapObject is not null && mapObject.IsSerializable)
        {
            //Set the workspace
            mapObject.Initialize(Workspace, null);

            FillMapObject(mapObject);
            string serialized = mapObject.Serialize(mapId);
            ((DatastoreMapObject)mapObject).Data = serialized;
        }

        return mapObject;
    }

    /// <summary>
    /// The base ignores the points and saves the item's own properties.
    /// </summary>
    protected virtual void FillMapObject(IMapObject obj, List<Point> points)
    {
        FillMapObject(obj);
    }

    protected virtual void FillMapObject(IMapObject obj)
    {
        if (obj is MapObject mapItemObject)
        {
            mapItemObject.Id = UniqueId;
        }

        //Save the zone
        ((DatastoreMapObject)obj).Longitude = Longitude;
        ((DatastoreMapObject)obj).Latitude = Latitude;
        // The casts above require obj to implement the datastore IMapObject as well; otherwise
        // they throw InvalidCastException.
        obj.RelativeHeight = RelativeHeight;
        obj.RelativeWidth = RelativeWidth;

        // Rotation and scale are saved from RenderTransform, not from the Rotation and Scale
        // properties. With the plain RotateTransform set by UpdateRenderTransform, the saved scale
        // is (1, 1).
        double angle = 0;
        Point scale = new(1, 1);

        // Handle simple rotation as well
        if (RenderTransform is RotateTransform rotateTransform)
        {
            angle = rotateTransform.Angle;
        }
        else if (RenderTransform is TransformGroup renderGroupTransform)
        {
            RotateTransform transform = renderGroupTransform.Children.OfType<RotateTransform>().FirstOrDefault();

            if (transform is not null)
            {
                angle = transform.Angle;
            }

            ScaleTransform scaleTransform = renderGroupTransform.Children.FirstOrDefault((c) => c is ScaleTransform) as ScaleTransform;

            if (scaleTransform is not null &&
                Math.Abs(scaleTransform.ScaleX) > double.Epsilon &&
                Math.Abs(scaleTransform.ScaleY) > double.Epsilon)
            {
                // A zero scale component would collapse the item, so only non-zero scales replace
                // the (1, 1) default.
                scale = new Point(scaleTransform.ScaleX, scaleTransform.ScaleY);
            }
        }

        obj.Scale = scale;
        obj.Rotation = angle;
        obj.ZIndex = Panel.GetZIndex(this);
    }

    /// <summary>
    /// Determines whether an entity update is required depends on local and remote version.
    /// </summary>
    /// <param name="updateData">The provided update data.</param>
    /// <returns>
    /// True if the update is required; false otherwise.
    /// </returns>
    public virtual bool IsUpdateRequired(EventUpdateData updateData)
    {
        return false;
    }

    public virtual IEnumerable<PrefetchQueryData> Prefetch()
    {
        return null;
    }

    public virtual IEnumerable<PrefetchQueryData> PrefetchExtended(IDatastoreProxy proxy)
    {
        return null;
    }

    public void MeasurePosition(IMapEngine mapEngine)
    {
        MeasurePosition(mapEngine, Latitude, Longitude, RelativeHeight, RelativeWidth);
    }

    /// <summary>
    /// Measures the position of the map item.
    /// </summary>
    /// <param name="mapEngine">The map engine.</param>
    /// <param name="latitude">The latitude.</param>
    /// <param name="longitude">The longitude.</param>
    /// <param name="relativeHeight">The relative height in degrees or NaN if the control is to keep its design size.</param>
    /// <param name="relativeWidth">The relative width in degrees or NaN if the control is to keep its design size.</param>
    public virtual void MeasurePosition(IMapEngine mapEngine, double latitude, double longitude, double relativeHeight, double relativeWidth)
    {
        if (mapEngine is null)
        {
            return;
        }

        // This is the size used when the item's design size measures as zero: the last positive
        // rendered size, or else the size of the previously computed position. It must be read
        // before m_desiredPosition is cleared below.
        var size = m_lastSize;

        // Because of &&, the fallback is taken only when both dimensions are non-positive.
        if (size.Width <= 0 && size.Height <= 0)
        {
            size = m_desiredPosition.Size;
        }

        // From here on the position counts as invalid until a full measure succeeds. A failure
        // leaves m_desiredPosition empty, which Reposition treats as hide.
        m_desiredPosition = Rect.Empty;
        IsPositionValid = false;
        m_hideDueToScale = false;
        double autoMaxHeight = 0;
        double autoMaxWidth = 0;

        // Get the zoom size to measure
        if (SupportsAutoScale && MapsHelper.AutoScaleEntities)
        {
            // Get the proper size in pixel depending of the zoom
            double iconSize = mapEngine.GetScale(latitude);
            int sizeBaseOnZoom = GetSizeFromScale(iconSize);
            // A size of 0 means the zoom is below MapsHelper.ScaleHide, and the item is then
            // hidden rather than drawn at zero size.
            m_hideDueToScale = sizeBaseOnZoom == 0;
            autoMaxHeight = Math.Min(sizeBaseOnZoom, MaxHeight);
            autoMaxWidth = Math.Min(sizeBaseOnZoom, MaxWidth);
        }

        //if no Height and Width give, use the best size this entity can give for itself.
        bool shouldUseHeight = double.IsNaN(relativeHeight);
        // A NaN relative size means the item keeps its design size. Its span is taken as 0
        // degrees, so both corners fall on the location.
        bool shouldUseWidth = double.IsNaN(relativeWidth);

        if (shouldUseHeight)
        {
            relativeHeight = 0;
        }

        if (shouldUseWidth)
        {
            relativeWidth = 0;
        }

        //float also used as MapItem drawing tools bounds
        Coordinate northWest = new(latitude + (relativeHeight / 2), longitude - (relativeWidth / 2));
        // Latitude and Longitude are the centre of the zone. With latitude 45, longitude -73,
        // relative height 0.02 and relative width 0.04, the corners are (45.01, -73.02) and
        // (44.99, -72.98).
        Coordinate southEast = new(latitude - (relativeHeight / 2), longitude + (relativeWidth / 2));
        var isValid = true;

        // While the map pans, the view-area test is skipped and InViewArea keeps its previous
        // value further down.
        if (!mapEngine.IsPanning)
        {
            var viewArea = mapEngine.GetViewArea(true);
            var bounds = new LatLngRectangle(northWest, southEast);

            // Rotated shapes are tested with their rotated geographic bounds, while ellipses use
            // the unrotated box.
            if (this is ShapeItem shapeItem && this is not EllipseShapeItem)
            {
                bounds = shapeItem.GetRotatedGeoBounds();
            }

            isValid = viewArea.IntersectWith(bounds);
        }

        var location = mapEngine.CoordinateToPixel(new Coordinate(latitude, longitude));
        Point? topLeftPosition;
        Point? bottomRightPosition;

        if (SupportsAutoScale && MapsHelper.AutoScaleEntities && location != null)
        {
            //generate a perfectly squared zone around the given point.
            topLeftPosition = new Point(location.Value.X - (autoMaxWidth / 2), location.Value.Y - (autoMaxHeight / 2));
            // Auto-scaled items get a pixel box of the capped auto size centred on the location
            // pixel, whatever their relative size.
            bottomRightPosition = new Point(location.Value.X + (autoMaxWidth / 2), location.Value.Y + (autoMaxHeight / 2));
        }
        else
        {
            topLeftPosition = mapEngine.CoordinateToPixel(northWest);
            bottomRightPosition = mapEngine.CoordinateToPixel(southEast);
        }

        //there's a valid zone to put the maps object inside and it's on top of the current view area.
        if ((IsValid(location) && IsValid(topLeftPosition) && IsValid(bottomRightPosition)) && isValid)
        {
            // The location and both corners must map to pixels that are non-null and not NaN, and
            // the zone must touch the view. Otherwise no position is stored.
            double top = topLeftPosition.Value.Y;
            double left = topLeftPosition.Value.X;
            double measureHeight = Math.Abs(bottomRightPosition.Value.Y - topLeftPosition.Value.Y);
            double measureWidth = Math.Abs(bottomRightPosition.Value.X - topLeftPosition.Value.X);

            //If the width or height is not given, uses its design size for that dimension
            if (shouldUseHeight || shouldUseWidth)
            {
                if (!DetermineIsMeasureValid())
                {
                    // Measuring with infinite space gives the item's natural size, which is then
                    // used as its design size.
                    Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                }

                var transformedSize = GetDesiredSize();

                if (shouldUseHeight)
                {
                    measureHeight = transformedSize.Height;

                    // A zero desired size falls back to the size captured at the start.
                    if (measureHeight == 0 && size.Height > 0)
                    {
                        measureHeight = size.Height;
                    }
                }

                if (shouldUseWidth)
                {
                    measureWidth = transformedSize.Width;

                    if (measureWidth == 0 && size.Width > 0)
                    {
                        measureWidth = size.Width;
                    }
                }
            }

            double extraHeight = 0;
            double extraWidth = 0;
            var newMaxHeight = MaxHeight;
            var newMinHeight = MinHeight;

            if (!double.IsInfinity(newMaxHeight) && measureHeight > newMaxHeight)
            {
                // When the measured height exceeds MaxHeight, top is rebuilt so the capped height
                // is centred on the location pixel. With location Y 300 and MaxHeight 40, top
                // becomes 280 before any design-size adjustment below.
                extraHeight = location.Value.Y - (newMaxHeight / 2);
                top = 0;
            }
            else if (!double.IsInfinity(newMinHeight) && measureHeight < newMinHeight)
            {
                // Under MinHeight the box is shifted up by half the shortfall, so the enlarged
                // item stays centred. A measure of 10 with MinHeight 16 gives an offset of -3.
                extraHeight = (measureHeight - newMinHeight) / 2;
            }

            var newMaxWidth = MaxWidth;
            var newMinWidth = MinWidth;

            if (!double.IsInfinity(newMaxWidth) && measureWidth > newMaxWidth)                     //if >
            {
                // The stored width is not clamped; WPF clamps the rendered width to MaxWidth and
                // this offset centres it. A measure of 100 with MaxWidth 60 gives +20.
                extraWidth = (measureWidth - newMaxWidth) / 2;
            }
            else if (!double.IsInfinity(newMinWidth) && measureWidth < newMinWidth)             //if <
            {
                extraWidth = (measureWidth - newMinWidth) / 2;
            }

            if (shouldUseHeight)
            {
                // Design-sized items have both corners on the location, so half their size is
                // subtracted to centre them. A 32 by 32 item at pixel (200, 150) gets left 184 and
                // top 134.
                extraHeight -= (measureHeight / 2);
            }

            if (shouldUseWidth)
            {
                extraWidth -= (measureWidth / 2);
            }

            m_desiredPosition = new Rect(left + extraWidth, top + extraHeight, measureWidth, measureHeight);
            // Modified is raised only when a new position was computed.
            OnModified();
        }

        // During panning the previous InViewArea is kept, since the view-area test was skipped.
        InViewArea = mapEngine.IsPanning ? InViewArea : isValid;

        IsPositionValid = InViewArea;

        // Visibility is applied here only for items without a stored map object, new items, or
        // items hidden by zoom. Other items keep their current visibility at this point.
        if (MapObject == null || IsNewItem || m_hideDueToScale)
        {
            ApplyVisibility();
        }
    }

    public void Reposition()
    {
        if (m_mapEngine is not null)
        {
            Reposition(m_mapEngine);
        }
    }

    public virtual void Reposition(IMapEngine mapEngine)
    {
        if (mapEngine is null)
        {
            return;
        }

        Reposition(mapEngine, Latitude, Longitude, RelativeHeight, RelativeWidth);
    }

    /// <summary>
    /// Repositions the specified map engine.
    /// </summary>
    /// <param name="mapEngine">The map engine.</param>
    /// <param name="latitude">The latitude.</param>
    /// <param name="longitude">The longitude.</param>
    /// <param name="relativeHeight">The relative height in degrees or NaN if the control is to keep its design size.</param>
    /// <param name="relativeWidth">The relative width in degrees or NaN if the control is to keep its design size.</param>
    public virtual void Reposition(IMapEngine mapEngine, double latitude, double longitude, double relativeHeight, double relativeWidth)
    {
        // Fixes bug taking place with deleting an item when a visual layer is displayed after being hidden.
        if (MapHost is MapHost mapHost && mapHost.LayerManager is not null
                && mapHost.LayerManager.GetLayer(LayerId) is MapVisualsLayer layer && !layer.IsDisplayed)
        {
            // Items on a layer that is not displayed are hidden and never positioned.
            mapHost.HideNotification(this);
            HideTile(true);
            return;
        }

        // Only a finite, non-empty desired position is applied. An empty one means the last
        // MeasurePosition found no valid spot.
        if (!m_desiredPosition.IsEmpty
            && !double.IsInfinity(m_desiredPosition.X) && !double.IsNaN(m_desiredPosition.X)
            && !double.IsInfinity(m_desiredPosition.Y) && !double.IsNaN(m_desiredPosition.Y))
        {
            var top = Canvas.GetTop(this);
            var left = Canvas.GetLeft(this);

            if (double.IsNaN(top) || Math.Abs(top - m_desiredPosition.Y) > double.Epsilon)
            {
                Canvas.SetTop(this, m_desiredPosition.Y);
            }

            if (double.IsNaN(left) || Math.Abs(left - m_desiredPosition.X) > double.Epsilon)
            {
                Canvas.SetLeft(this, m_desiredPosition.X);
            }

            Height = m_desiredPosition.Height;
            Width = m_desiredPosition.Width;

            OnModified();
            InViewArea = true;
            IsPositionValid = true;

            return;
        }

        // New items being placed are left as they are when they have no valid position. Existing
        // items are hidden along with their notification and tile.
        if (!IsNewItem)
        {
            InViewArea = false;
            IsPositionValid = false;
            Visibility = Visibility.Hidden;
            MapHost?.HideNotification(this);
            HideTile(true);
        }
    }

    /// <summary>
    /// This sets the pixel position directly without touching size or m_desiredPosition, so the
    /// next Reposition with an engine overrides it.
    /// </summary>
    public void Reposition(double left, double top)
    {
        Canvas.SetTop(this, top);
        Canvas.SetLeft(this, left);

        OnModified();
        InViewArea = true;
        IsPositionValid = true;
    }

    public void SetPosition()
    {
        SetPosition(m_mapEngine);
    }

    public virtual void SetPosition(IMapEngine mapEngine)
    {
        if (mapEngine is null)
        {
            return;
        }

        // Layout is forced when measure is stale so that ActualWidth and ActualHeight below
        // reflect the current content.
        if (!IsMeasureValid)
        {
            UpdateLayout();
        }

        // While ActualWidth is still 0, an explicit Width is used instead.
        double width = ActualWidth == 0 && !double.IsNaN(Width) ? Width : ActualWidth;
        double height = ActualHeight == 0 && !double.IsNaN(Height) ? Height : ActualHeight;

        var origin = new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
        var rect = new Rect(origin.X, origin.Y, width, height);
        // Only the unrotated top-left and bottom-right corners are passed on; Rotation is not
        // applied to them here.
        SetPosition(mapEngine, [rect.TopLeft, rect.BottomRight]);
    }

    public virtual void SetPosition(IMapEngine mapEngine, PointCollection points)
    {
        MapsHelper.SetPosition(this, points, mapEngine);
    }

    public virtual void Update(EventUpdateData updateData)
    {
    }

    /// <summary>
    /// Animates the item, and on the timer reset it will reanimate the map item if it's still selected.
    /// </summary>
    protected virtual void Animate()
    {
        // One flash is a 150 ms fade to 0 and back, 300 ms with AutoReverse, matching the 300 ms
        // animate timer. After four flashes, about 1.2 s, flashing pauses until the 60 s refresh
        // timer starts it again.
        if (m_animationCount == 4)
        {
            m_animationCount = 0;
            m_refreshAnimationTimer?.Start();
            m_animateTimer?.Stop();
            return;
        }

        m_animationCount++;

        // Flashes start from at least half opacity, so items with a low DesiredOpacity still
        // blink.
        var opacityAnim = new DoubleAnimation
        {
            From = Math.Max(1.0 / 2.0, DesiredOpacity),
            To = 0,
            FillBehavior = FillBehavior.HoldEnd,
            Duration = new Duration(TimeSpan.FromMilliseconds(150))
        };

        opacityAnim.AutoReverse = true;
        Timeline.SetDesiredFrameRate(opacityAnim, 20);
        BeginAnimation(OpacityProperty, opacityAnim);
    }

    protected internal virtual IList<System.Windows.Controls.Control> AppendContextMenuItems()
    {
        return null;
    }

    /// <summary>
    /// Determines whether Measure is valid.
    /// </summary>
    /// <remarks>Override by subclasses as needed. By default this property simply returns System.Windows.UIElement.IsMeasureValid.</remarks>
    protected virtual bool DetermineIsMeasureValid()
    {
        return IsMeasureValid;
    }

    /// <summary>
    /// Gets the size this element computed during measure and layout.</summary>
    /// <remarks>Override by subclasses as needed. By default this property simply returns System.Windows.UIElement.DesiredSize.</remarks>
    protected virtual Size GetDesiredSize()
    {
        return DesiredSize;
    }

    /// <summary>
    /// Gets the size adapted to the current map zoom level.
    /// </summary>
    /// <param name="scaleFactor">The current scale.</param>
    /// <returns>An adapted size.</returns>
    protected int GetSizeFromScale(double scaleFactor)
    {
        int resultSize;

        // ScaleHide is tested first, so scales below it return 0 even when they are also below
        // MinScale. A result of 0 makes MeasurePosition hide the item.
        if (scaleFactor < MapsHelper.ScaleHide)
        {
            resultSize = 0;
        }
        else if (scaleFactor >= MapsHelper.MaxScale)
        {
            resultSize = MapsHelper.MaxSize;
        }
        else if (scaleFactor <= MapsHelper.MinScale)
        {
            resultSize = MapsHelper.MinSize;
        }
        else
        {
            // Between the bounds, the offset from MinScale is divided by MaxScale and the result
            // is truncated by the int cast. With MinScale 1, MaxScale 11, MinSize 16 and MaxSize
            // 48, a scale of 6 gives 5 / 11 × 32 + 16 = 30.5, returned as 30.
            resultSize = (int)(((scaleFactor - MapsHelper.MinScale) / MapsHelper.MaxScale * (MapsHelper.MaxSize - MapsHelper.MinSize)) + MapsHelper.MinSize);
        }

        return resultSize;
    }

    /// <summary>
    /// Initializes the map item.
    /// </summary>
    protected virtual void Init()
    {
        IsNewItem = true;
        Loaded += OnLoaded;
        SizeChanged += OnSizeChanged;

        //Don't set min width and min height for polygons it will alter the design.
        if (this is not IPolygonItem)
        {
            // Items other than polygons are never smaller than 16 by 16 pixels.
            MinHeight = MinSize.Y;
            MinWidth = MinSize.X;
        }

        if (m_animateTimer is null)
        {
            m_animateTimer = new DispatcherTimer(DispatcherPriority.Input) { Interval = TimeSpan.FromMilliseconds(300) };
            m_animateTimer.Tick += OnAnimateTimerTick;
        }

        if (m_refreshAnimationTimer is null)
        {
            m_refreshAnimationTimer = new DispatcherTimer(DispatcherPriority.Input) { Interval = TimeSpan.FromSeconds(60) };
            m_refreshAnimationTimer.Tick += OnRefreshAnimationTimer;
        }

        // Removes the keyboard focus rectangle from the item.
        FocusVisualStyle = null;
    }

    /// <summary>
    /// Called when current instance is loaded.
    /// </summary>
    protected virtual void OnLoaded()
    {
        Update(null);

        ApplyVisibility();
    }

    /// <summary>
    /// Called when [latitude changed].
    /// </summary>
    protected virtual void OnLatitudeChanged()
    {
    }

    /// <summary>
    /// Called when [longitude changed].
    /// </summary>
    protected virtual void OnLongitudeChanged()
    {
    }

    private static void OnPropertyIsMouseOverShape(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnIsMouseOverShapeChanged();
        }
    }

    /// <summary>
    /// Called when [is mouse over shape changed].
    /// </summary>
    private void OnIsMouseOverShapeChanged()
    {
        if (IsMouseOverShape)
        {
            HandleMouseEnter();
        }
        else
        {
            HandleMouseLeave();
        }
    }

    /// <summary>
    /// Called when the map item view is added as a map tile; allowing it to initialize custom behavior.
    /// </summary>
    public virtual void OnTileOpened()
    {
    }

    /// <summary>
    /// Called when closing the map item view tile; allowing it to reject the request.
    /// </summary>
    public virtual void OnTileClosing(CancelEventArgs e)
    {
    }

    /// <summary>
    /// Called when the map item view tile is removed and is guaranteed to no longer being displayed.
    /// </summary>
    public virtual void OnTileClosed()
    {
    }

    /// <summary>
    /// Get the map item points.
    /// </summary>
    /// <returns>The points.</returns>
    public virtual List<Point> GetPoints()
    {
        return GetPoints(false);
    }

    /// <summary>
    /// Get the map item points.
    /// </summary>
    /// <param name="recalculate">If true recalculate the star and end points.</param>
    /// <returns>The points.</returns>
    public virtual List<Point> GetPoints(bool recalculate)
    {
        var points = new List<Point>();

        var leftTop = new Point((double)GetValue(Canvas.LeftProperty), (double)GetValue(Canvas.TopProperty));
        var itemBound = new Rect(leftTop.X, leftTop.Y, ActualWidth == 0 ? Width : ActualWidth, ActualHeight == 0 ? Height : ActualHeight);

        if (m_mapEngine is not null)
        {
            var cTopLeft = m_mapEngine.PixelToCoordinate(itemBound.TopLeft);
            var cTopRight = m_mapEngine.PixelToCoordinate(itemBound.TopRight);
            var cBottomRight = m_mapEngine.PixelToCoordinate(itemBound.BottomRight);
            var cBottomLeft = m_mapEngine.PixelToCoordinate(itemBound.BottomLeft);

            // Points are stored as (longitude, latitude) in X and Y. The list is empty when there
            // is no map engine.
            points.Add(new Point(cTopLeft.Longitude, cTopLeft.Latitude));
            points.Add(new Point(cTopRight.Longitude, cTopRight.Latitude));
            points.Add(new Point(cBottomRight.Longitude, cBottomRight.Latitude));
            points.Add(new Point(cBottomLeft.Longitude, cBottomLeft.Latitude));
        }

        return points;
    }

    #endregion Methods

    #region Animations

    /// <summary>
    /// Flashes done in the current cycle, from 0 to 4.
    /// </summary>
    protected int m_animationCount;
    protected DispatcherTimer m_animateTimer;
    private bool m_isFadingIn;
    protected DispatcherTimer m_refreshAnimationTimer;
    private bool m_hideDueToScale;

    /// <summary>
    /// Animates the map item.
    /// </summary>
    protected void StartAnimation()
    {
        if (!IsAnimating)
        {
            Animate();
            m_animateTimer?.Start();
        }
    }

    /// <summary>
    /// Helper function used to quickly stop the opacity animation.
    /// </summary>
    public void StopOpacityAnimation()
    {
        if (HasAnimatedProperties)
        {
            // This restores the opacity saved by the last fade-in.
            this.ApplyAnimationClock(OpacityProperty, null);
            Opacity = m_currentOpacity;
        }
    }

    /// <summary>
    /// Stops the animation.
    /// </summary>
    protected void StopAnimation()
    {
        m_refreshAnimationTimer?.Stop();
        m_animateTimer?.Stop();
        // The clock must be removed before Opacity is set, because a held animation masks the
        // local value.
        this.ApplyAnimationClock(OpacityProperty, null);
        Opacity = DesiredOpacity;
        m_animationCount = 0;
    }

    #endregion Animations

    #region Map Objects members

    /// <summary>
    /// Reset all the MapItemObject visible property.
    /// </summary>
    protected virtual void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
    {
        SynchronizeMapObject();

        // The map object is always re-read, but layout is redone only when the flags report a
        // layout or position change.
        if (flags.HasFlag(MapObjectValidFlags.ModifiedLayout) || flags.HasFlag(MapObjectValidFlags.ModifiedPosition))
        {
            MeasurePosition(m_mapEngine);
            Reposition();
        }
    }

    protected void AddAdorner(Adorner adorner)
    {
        if (Layer is not null && adorner is not null)
        {
            if (Layer.GetAdorners(this) is not null)
            {
                Layer.Remove(adorner); // Make sure we remove the adorner (extremely rare but can happen if the adorner is already here).
            }

            Layer.Add(adorner);
        }
    }

    protected void RemoveAdorners()
    {
        if (Layer is not null)
        {
            var adorners = Layer.GetAdorners(this);

            if (adorners is not null)
            {
                foreach (var adorner in adorners)
                {
                    Layer.Remove(adorner);
                }
            }
        }
    }

    /// <summary>
    /// The is in fov test mode.
    /// </summary>
    /// <param name="d">The new dependency object.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
    private static void OnPropertyIsInFOVTestModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MapItem item)
        {
            item.OnIsInFOVTestModeChanged();
        }
    }

    /// <summary>
    /// Called when  is in fov test mode changed.
    /// </summary>
    private void OnIsInFOVTestModeChanged()
    {
    }

    private bool IsValid(Point? pt)
    {
        return pt.HasValue && !double.IsNaN(pt.Value.X) && !double.IsNaN(pt.Value.Y);
    }

    /// <summary>
    /// Processes the drag event.
    /// </summary>
    private void ProcessDragEvent()
    {
        // Stopping the click timer, together with clearing the count below, keeps a pending single
        // click from firing after the drag.
        m_inputsTimer?.Stop();

        // When no subclass takes the drag, a press is replayed on the map so the map engine
        // handles the gesture itself.
        if (!HandleDrag() && EnableMouseInputs && MapEngine is not null)
        {
            //Cancel current drawing
            MouseButtonEventArgs eventArgs = new(Mouse.PrimaryDevice, 0, MouseButton.Left)
            {
                RoutedEvent = Mouse.PreviewMouseDownEvent
            };

            MapEngine.RaiseEventOnMap(eventArgs);

            eventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
            {
                RoutedEvent = Mouse.MouseDownEvent
            };

            MapEngine.RaiseEventOnMap(eventArgs);
        }

        m_clickCount = 0;
        m_milliseconds = 0;
        m_mouseDownPosition = null;
    }

    /// <summary>
    /// Update the map item view data with the map item object data.
    /// </summary>
    private void SynchronizeMapObject()
    {
        if (m_mapObject is not null)
        {
            UniqueId = ((DatastoreMapObject)m_mapObject).Guid;
            Longitude = ((DatastoreMapObject)m_mapObject).Longitude;
            Latitude = ((DatastoreMapObject)m_mapObject).Latitude;
            // Setting Rotation replaces RenderTransform with a plain RotateTransform and raises
            // Modified.
            Rotation = m_mapObject.Rotation;
            // A stored scale of (0, 0) is read as unset and becomes (1, 1), matching
            // FillMapObject, which never saves a zero scale component.
            Scale = m_mapObject.Scale == new Point(0, 0) ? new Point(1, 1) : m_mapObject.Scale;
            SynchronizeRelativeSize(m_mapObject);
            SetValue(Panel.ZIndexProperty, m_mapObject.ZIndex);
            IsNewItem = false;
        }
    }

    protected virtual void SynchronizeRelativeSize(IMapObject mapObject)
    {
        RelativeHeight = m_mapObject.RelativeHeight;
        RelativeWidth = m_mapObject.RelativeWidth;
    }

    /// <summary>
    /// Updates the render transform.
    /// </summary>
    private void UpdateRenderTransform()
    {
        RenderTransform = new RotateTransform(Rotation);
        OnModified();
    }

    /// <summary>
    /// View area at the left-button press, compared on release to detect a pan.
    /// </summary>
    private LatLngRectangle m_mouseDownViewArea = LatLngRectangle.Empty;

    /// <summary>
    /// Press position in item coordinates; null when no press is being tracked for a drag.
    /// </summary>
    private Point? m_mouseDownPosition;

    #endregion Map Objects members
}
