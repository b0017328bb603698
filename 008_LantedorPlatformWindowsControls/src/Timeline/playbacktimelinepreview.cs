/*
 * Draws a WPF preview timeline over the window between BeginTime and EndTime, stacking separate
 * visual layers for sequences, ticks, events and blocking periods. Event data comes from a
 * PlaybackTimelinePresenter: each event it delivers is hooked for popups and kept for later
 * disposal, and ArrangeLayers rebuilds every layer from scratch whenever the window, the size or
 * the zoom changes. Times map linearly to x positions across the canvas width through GetXFromPos
 * and GetPosFromX. Initialize must be called with a workspace to obtain the time zone service used
 * for tick alignment and popup content. Dispose releases the layers, the events and every
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Lantedor.Diagnostics;
using Lantedor.Platform.Interfaces.Video.EventArgs;
using Lantedor.Platform.Windows.Controls.Timeline.Events;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.VideoSurveillance.BusinessObjects;
using Lantedor.VideoSurveillance.Common;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;


namespace Lantedor.Platform.Windows.Controls.Timeline
{
    public partial class PlaybackTimelinePreview : PlaybackTimelineBase, IDisposable
    {
        /// <summary>
        /// Raised by ZoomIn and ZoomOut only when the zoom comes from a user action;
        /// Zoom(DateTimeRange) never raises it.
        /// </summary>
        public event EventHandler<DateTimeRange> Zoomed;
        public ITimeZoneService TimeZoneService { get; set; }
        private IWorkspace Workspace { get; set; }
        /// <summary>
        /// Becomes null after Dispose.
        /// </summary>
        public PlaybackTimelinePresenter DataProvider => m_presenter;
        public static readonly DependencyProperty PointedCenterOffsetProperty =
            DependencyProperty.Register(nameof(PointedCenterOffset), typeof(double), typeof(PlaybackTimelinePreview), new PropertyMetadata((double)0));
        public static readonly DependencyProperty PointedTimeProperty =
            DependencyProperty.Register(nameof(PointedTime), typeof(DateTime), typeof(PlaybackTimelinePreview), new PropertyMetadata(DateTime.MinValue));
        public static readonly DependencyProperty TooltipPlacementProperty =
            DependencyProperty.Register(nameof(TooltipPlacement), typeof(PlacementMode), typeof(PlaybackTimelinePreview), new PropertyMetadata(PlacementMode.Top));
        public static readonly DependencyProperty GapEnhancementSizeProperty =
            DependencyProperty.Register(nameof(GapEnhancementSize), typeof(TimeSpan), typeof(PlaybackTimelinePreview), new PropertyMetadata(default(TimeSpan)));
        public static readonly DependencyProperty IsZoomEnabledProperty =
            DependencyProperty.Register(nameof(IsZoomEnabled), typeof(bool), typeof(PlaybackTimelinePreview), new PropertyMetadata(false));
        private PlaybackTimelinePresenter m_presenter = new PlaybackTimelinePresenter();

        /// <summary>
        /// Every event hooked to OnPlaybackEvent_Popup, both those received from the presenter and
        /// the long-term events built by ArrangeSequences, so DisposeEvents can unhook and dispose
        /// them.
        /// </summary>
        private readonly List<ITimelineEvent> m_lstCleanupEvents = new List<ITimelineEvent>();
        /// <summary>
        /// Only the long-term events built by the last ArrangeSequences pass; the next pass
        /// releases them so they do not pile up.
        /// </summary>
        private readonly List<ITimelineEvent> m_lstLongTermEvents = new List<ITimelineEvent>();
        /// <summary>
        /// Set by UpdateTickSpacing, which ArrangeTicks calls before reading it.
        /// </summary>
        private TickInterval m_tickInterval;

        /// <summary>
        /// Assigning BeginTime or EndTime does not redraw; callers must call ArrangeLayers
        /// afterwards.
        /// </summary>
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Limits only ZoomOut; ZoomIn and Zoom do not check it.
        /// </summary>
        public DateTimeRange TimeBoundaries { get; set; }
        public bool IsZoomEnabled
        {
            get => (bool)GetValue(IsZoomEnabledProperty);
            set => SetValue(IsZoomEnabledProperty, value);
        }
        /// <summary>
        /// Builds a new list on each access; Dispose uses it to reach all four layers.
        /// </summary>
        private IEnumerable<VisualsLayer> Layers => new List<VisualsLayer> { m_layerEvents, m_layerSequences, m_layerTicks, m_layerBlocking };
        /// <summary>
        /// Measured in seconds by ZoomIn.
        /// </summary>
        private const int TimelineMinSequenceLength = 5;
        private const int TimelineZoomFactor = 2;
        /// <summary>
        /// Milliseconds per pixel of ActualWidth: 60 s over 600 px gives 100. It returns 1 when the
        /// width is zero to avoid dividing by zero.
        /// </summary>
        internal double ConversionFactor => ActualWidth == 0 ? 1 : (EndTime - BeginTime).TotalMilliseconds / ActualWidth;
        private double InternalHeight => m_canvas.ActualHeight;
        protected override double InternalWidth => m_canvas.ActualWidth;
        public double PointedCenterOffset
        {
            get => (double)GetValue(PointedCenterOffsetProperty);
            set => SetValue(PointedCenterOffsetProperty, value);
        }
        public DateTime PointedTime
        {
            get => (DateTime)GetValue(PointedTimeProperty);
            set => SetValue(PointedTimeProperty, value);
        }
        public PlacementMode TooltipPlacement
        {
            get => (PlacementMode)GetValue(TooltipPlacementProperty);
            set => SetValue(TooltipPlacementProperty, value);
        }
        public TimeSpan GapEnhancementSize
        {
            get => (TimeSpan)GetValue(GapEnhancementSizeProperty);
            set => SetValue(GapEnhancementSizeProperty, value);
        }
        /// <summary>
        /// Target gap in pixels between ticks, used by UpdateTickSpacing.
        /// </summary>
        private const int TICK_SPACING = 10;

        public PlaybackTimelinePreview()
        {
            Name = "ctl";
            InitializeComponent();
            InitializeDataProvider();

            // Paired with RemoveInstance in the finalizer.
            MemoryProfiler.AddInstance(this);
        }

        /// <summary>
        /// The time zone service is looked up only if none is set yet. The workspace is also passed
        /// to GetPopupContent when a popup opens.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            InitializeTimeZoneService();
        }

        public void ArrangeLayers()
        {
            ArrangeSequences();
            ArrangeTicks();
            ArrangeEvents();
            ArrangeBlocking();
        }

        /// <summary>
        /// Halves the span while keeping the pointed time at the same relative position. Example: a
        /// 60 s window from T with RelativePosition 0.25 gives newSpan 30, posCenter T+15 s and
        /// offsetCenter 7.5 s, so the new window is T+7.5 s to T+37.5 s and T+15 s is still a
        /// quarter of the way in.
        /// </summary>
        public override void ZoomIn(TimelineZoomInfo zoomInfo)
        {
            //Do not zoom to smaller interval if disabled
            if (!IsZoomEnabled)
            {
                return;
            }

            //Only allow zoom when bigger than the minimum sequence length
            TimeSpan currentSpan = EndTime - BeginTime;
            // A span of 5 s or less cannot shrink any further.
            if (currentSpan.TotalSeconds <= TimelineMinSequenceLength)
            {
                return;
            }

            // The cast truncates before the integer division, so 9.8 s becomes 9, then 4, which
            // the check below raises to 5.
            int newSpan = (int)currentSpan.TotalSeconds / TimelineZoomFactor;
            if (newSpan < TimelineMinSequenceLength)
            {
                newSpan = TimelineMinSequenceLength;
            }

            var span = new TimeSpan(0, 0, newSpan);
            var posCenter = BeginTime + TimeSpan.FromTicks((long)(currentSpan.Ticks * zoomInfo.RelativePosition));
            var offsetCenter = TimeSpan.FromTicks((long)(span.Ticks * zoomInfo.RelativePosition));

            BeginTime = posCenter - offsetCenter;
            EndTime = (posCenter + span) - offsetCenter;

            // Programmatic zooms redraw without notifying listeners.
            if (zoomInfo.IsUserAction)
            {
                Zoomed?.Invoke(this, new DateTimeRange(BeginTime, EndTime));
            }

            ArrangeLayers();
        }

        /// <summary>
        /// Doubles the span around the same relative position and then clips each end to
        /// TimeBoundaries on its own. Example: T+7.5 s to T+37.5 s at 0.25 gives newSpan 60 s,
        /// posCenter T+15 s and offset 15 s, so the new window is T to T+60 s. If one end gets
        /// clipped, the result is less than double.
        /// </summary>
        public override void ZoomOut(TimelineZoomInfo zoomInfo)
        {
            //Do not zoom to an interval larger the TimeBoundaries if disabled
            if (!IsZoomEnabled)
            {
                return;
            }

            //Do not zoom if time boundaries are already reached
            if (TimeBoundaries.StartTime == BeginTime && TimeBoundaries.EndTime == EndTime)
            {
                return;
            }

            TimeSpan currentSpan = EndTime - BeginTime;
            int newSpan = (int)currentSpan.TotalSeconds * TimelineZoomFactor;

            var span = new TimeSpan(0, 0, newSpan);
            var posCenter = BeginTime + TimeSpan.FromTicks((long)(currentSpan.Ticks * zoomInfo.RelativePosition));
            var offsetCenter = TimeSpan.FromTicks((long)(span.Ticks * zoomInfo.RelativePosition));

            var beginTime = posCenter - offsetCenter;
            var endTime = (posCenter + span) - offsetCenter;

            if (TimeBoundaries.StartTime > beginTime) { beginTime = TimeBoundaries.StartTime; }
            if (TimeBoundaries.EndTime < endTime) { endTime = TimeBoundaries.EndTime; }

            // Raised before BeginTime and EndTime are assigned, so handlers reading those
            // properties still see the old window; the event arguments carry the clipped new one.
            if (zoomInfo.IsUserAction)
            {
                Zoomed?.Invoke(this, new DateTimeRange(beginTime, endTime));
            }

            BeginTime = beginTime;
            EndTime = endTime;

            ArrangeLayers();
        }

        /// <summary>
        /// Applies the range as given, with no boundary clipping and no Zoomed event.
        /// </summary>
        public void Zoom(DateTimeRange zoomRange)
        {
            //Do not zoom if disabled
            if (!IsZoomEnabled)
            {
                return;
            }

            BeginTime = zoomRange.StartTime;
            EndTime = zoomRange.EndTime;

            ArrangeLayers();
        }

        private void InitializeDataProvider()
        {
            SubscribeDataProvider();
        }

        /// <summary>
        /// Subscribes to Modified only when it fetches the service itself; a service assigned
        /// through the property from outside is not subscribed here.
        /// </summary>
        private void InitializeTimeZoneService()
        {
            if (TimeZoneService == null && Workspace != null)
            {
                TimeZoneService = Workspace.Services.Get<ITimeZoneService>();
                SubscribeTimeZoneService();
            }
        }

        private void SubscribeDataProvider()
        {
            m_presenter.EventsReceived += OnDataProvider_EventsReceived;
        }

        private void UnsubscribeDataProvider()
        {
            m_presenter.EventsReceived -= OnDataProvider_EventsReceived;
        }

        private void SubscribeTimeZoneService()
        {
            if (TimeZoneService != null)
            {
                TimeZoneService.Modified += OnServiceTimeZone_Modified;
            }
        }

        private void UnsubscribeTimeZoneService()
        {
            if (TimeZoneService != null)
            {
                TimeZoneService.Modified -= OnServiceTimeZone_Modified;
            }
        }

        /// <summary>
        /// Draws long-term storage ranges only where they do not overlap requested or regular
        /// sequence ranges, and requested ranges only where they do not overlap regular sequences.
        /// It then adds regular sequences with gap markers and finally the motion events.
        /// </summary>
        private void ArrangeSequences()
        {
            m_layerSequences.Clear();

            //Release the long-term events created by the previous pass
            foreach (var oldEvent in m_lstLongTermEvents)
            {
                UnsubscribeEvent(oldEvent);
                m_lstCleanupEvents.Remove(oldEvent);
                oldEvent.Dispose();
            }
            m_lstLongTermEvents.Clear();

            //Check all the ranges in sourceRange not present in compareRanges. If the range was not present, call insertFunc.
            bool InsertSequenceEvent(IDateTimeRange sourceRange, IEnumerable<IDateTimeRange> compareRanges, Action<IDateTimeRange> insertFunc)
            {
                bool isIntersection = false;

                //Do a recursive call for each range of the sourceRange contained in compareRanges
                foreach (var intersection in compareRanges.Where(hd => DateTimeRangeHelper.Intersect(sourceRange, hd, false) != null))
                {
                    isIntersection = true;

                    //Get the ranges in sourceRange not contained in intersection
                    var exceptRanges = DateTimeRangeHelper.Except(sourceRange, intersection);
                    //For each of the exceptRange, do recursive call
                    foreach (var exceptRange in exceptRanges)
                    {
                        if (!InsertSequenceEvent(exceptRange, compareRanges, insertFunc))
                        {
                            insertFunc?.Invoke(exceptRange);
                        }
                    }
                }
                return isIntersection;
            }

            //Register the event for cleanup and draw it
            void InsertLongTermEvent(ITimelineEvent sequenceEvent)
            {
                SubscribeEvent(sequenceEvent);
                m_lstCleanupEvents.Add(sequenceEvent);
                m_lstLongTermEvents.Add(sequenceEvent);
                InsertEvent(sequenceEvent);
            }

            //Get the distinct events of the given type ordered by time, with their merged time ranges
            (List<T> events, List<IDateTimeRange> ranges) GetSpecificLongTermEvents<T>()
            {
                var events = m_presenter.Sequences.OfType<T>()
                    .OrderBy(s => ((ITimelineEvent)s).EventTime)
                    .Distinct((IEqualityComparer<T>)(object)new TimelineEventComparer())
                    .ToList();
                // An empty range list makes the loops below do nothing, so the First() calls
                // inside them only run when the matching event list is non-empty.
                if (!events.Any())
                {
                    return (events, new List<IDateTimeRange>());
                }

                var eventRanges = events.Select(x => new DateTimeRange(((ITimelineEvent)x).EventTime, ((ITimelineEvent)x).EventTime + ((ITimelineEvent)x).Duration)).ToList();
                var mergedRanges = new List<IDateTimeRange>();
                var currentRange = eventRanges.First();
                foreach (var eventRange in eventRanges)
                {
                    if (currentRange.EndTime < eventRange.StartTime)
                    {
                        mergedRanges.Add(currentRange);
                        currentRange = eventRange;
                    }
                    else if (currentRange.EndTime < eventRange.EndTime)
                    {
                        // If Merge returns null, the current range is kept.
                        currentRange = eventRange.Merge(currentRange) ?? currentRange;
                    }
                }
                mergedRanges.Add(currentRange);
                return (events, mergedRanges);
            }

            // Zero by default, so any positive gap between sequences gets a marker.
            TimeSpan enhancementSize = GapEnhancementSize;

            var (sequencesInLongTerm, longTermRange) = GetSpecificLongTermEvents<SequenceInLongTermStorageEvent>();
            var (sequencesRequestedFromLongTerm, requestedRange) = GetSpecificLongTermEvents<RequestedFromLongTermStorageEvent>();
            var (sequenceEvents, otherRange) = GetSpecificLongTermEvents<SequenceEvent>();

            foreach (var longTerm in longTermRange)
            {
                var range = longTerm;
                // The same long-term range is checked separately against the requested ranges and
                // against the regular sequence ranges.
                var requestedIntersectionExists = InsertSequenceEvent(range, requestedRange, dateTimeRange =>
                    InsertLongTermEvent(new SequenceInLongTermStorageEvent(sequencesInLongTerm.First().Source, sequencesInLongTerm.First().Camera, dateTimeRange.StartTime,
                        dateTimeRange.EndTime)));
                var otherIntersectionExists = InsertSequenceEvent(range, otherRange, dateTimeRange =>
                    InsertLongTermEvent(new SequenceInLongTermStorageEvent(sequencesInLongTerm.First().Source, sequencesInLongTerm.First().Camera, dateTimeRange.StartTime, dateTimeRange.EndTime)));
                // The whole merged range is drawn only when it overlaps neither kind.
                if (!requestedIntersectionExists && !otherIntersectionExists)
                {
                    InsertLongTermEvent(new SequenceInLongTermStorageEvent(sequencesInLongTerm.First().Source, sequencesInLongTerm.First().Camera, longTerm.StartTime, longTerm.EndTime));
                }
            }

            foreach (var requestedRangeItem in requestedRange)
            {
                var range = requestedRangeItem;
                if (!InsertSequenceEvent(range, otherRange, dateTimeRange =>
                    InsertLongTermEvent(new RequestedFromLongTermStorageEvent(sequencesRequestedFromLongTerm.First().Source, sequencesRequestedFromLongTerm.First().Camera, dateTimeRange.StartTime, dateTimeRange.EndTime))))
                {
                    InsertLongTermEvent(new RequestedFromLongTermStorageEvent(sequencesRequestedFromLongTerm.First().Source, sequencesRequestedFromLongTerm.First().Camera, requestedRangeItem.StartTime, requestedRangeItem.EndTime));
                }
            }

            // A gap marker runs from the previous sequence's start to the next one's start when
            // the gap after the previous sequence's end exceeds the threshold. Example: with a 10
            // s threshold, a sequence at 0–5 s followed by one at 20 s leaves a 15 s gap and gets
            // a marker from 0 to 20 s. Gap markers are neither hooked for popups nor tracked for
            // cleanup.
            SequenceEvent previousEvent = null;
            foreach (var s in sequenceEvents)
            {
                if (previousEvent != null)
                {
                    //Calculates the difference between the start of the first event and the end of the previous one
                    if (s.EventTime - (previousEvent.EventTime + previousEvent.Duration) > enhancementSize)
                    {
                        InsertEvent(new GapEnhancementEvent(s.Source, previousEvent.EventTime, s.EventTime));
                    }
                }
                InsertEvent(s);
                previousEvent = s;
            }

            //Stacking motion before sequence
            var motionEvents = m_presenter.Sequences.OfType<MotionEvent>().OrderBy(s => s.EventTime);
            foreach (var m in motionEvents)
            {
                InsertEvent(m);
            }
        }

        /// <summary>
        /// Redraws the point events held by the presenter.
        /// </summary>
        private void ArrangeEvents()
        {
            m_layerEvents.Clear();
            foreach (ITimelineEvent e in m_presenter.Events)
            {
                InsertEvent(e);
            }
        }
        /// <summary>
        /// Redraws the presenter's blocking entries.
        /// </summary>
        private void ArrangeBlocking()
        {
            m_layerBlocking.Clear();
            foreach (var e in m_presenter.Blocking)
            {
                InsertEvent(e);
            }
        }

        /// <summary>
        /// Redraws the dotted top and bottom border lines and a white gradient over the top 40%
        /// that fades from partly opaque at the top to clear lower down. It then draws short tick
        /// pairs at time-aligned positions along the top and bottom edges.
        /// </summary>
        private void ArrangeTicks()
        {
            m_layerTicks.Clear();
            var visual = new DrawingVisual();

            var context = visual.RenderOpen();
            var color = Colors.DarkGray;
            // Alpha 102 out of 255.
            color.A = 102;
            // The border thickness scales with the control height, at 4.5% of ActualHeight.
            var pen = new Pen(new SolidColorBrush(color), ActualHeight * 0.045);
            pen.DashStyle = DashStyles.Dot;
            context.DrawLine(pen, new Point(0, 0), new Point(ActualWidth, 0));
            context.DrawLine(pen, new Point(0, InternalHeight), new Point(ActualWidth, InternalHeight));

            //Background gradient
            var gradient = new LinearGradientBrush(
                Color.FromArgb(0, 255, 255, 255),
                Color.FromArgb(92, 255, 255, 255),
                new Point(0, 1), new Point(0, 0));
            context.DrawRectangle(gradient, null, new Rect(new Point(0, 0), new Point(ActualWidth, ActualHeight * 0.4)));

            // Must run before m_tickInterval is read below.
            UpdateTickSpacing();

            // Each flag is true when the interval is finer than that unit. For a 5 min interval
            // (300000 ms), showMs and showSec are false while showMin and showH are true.
            var showMs = m_tickInterval.MilliSec < 200;
            var showSec = m_tickInterval.MilliSec < 10 * 1000;
            var showMin = m_tickInterval.MilliSec < 10 * 60 * 1000;
            var showH = m_tickInterval.MilliSec < 4 * 60 * 60 * 1000;

            //Calculate the time shift to apply to norm intervalles of ms (at beginning), of seconds, of minutes, of hours, of days based on the interval
            var localTime = ConvertToTimeZone(BeginTime);
            long localTimeAddition = localTime.Millisecond; // + time[unit] * number of ms in a unit
            if (!showMs)
            {
                localTimeAddition += localTime.Second * 1000L;
            }
            if (!showSec)
            {
                localTimeAddition += localTime.Minute * 60 * 1000L;
            }
            if (!showMin)
            {
                localTimeAddition += localTime.Hour * 60 * 60 * 1000L;
            }
            if (!showH)
            {
                localTimeAddition += localTime.Day * 24 * 60 * 60 * 1000L;
            }

            //the first tick could be outise of the screen, hence the <= 
            var span = EndTime - BeginTime;
            // Adding the shift makes the count reach past the shifted start; together with <= the
            // last tick can land at or after EndTime.
            var tickCount = (int)((span.TotalMilliseconds + localTimeAddition) / m_tickInterval.MilliSec);
            for (var i = 0; i <= tickCount; i++)
            {
                var normTime = BeginTime.AddMilliseconds(i * (double)m_tickInterval.MilliSec - localTimeAddition);
                var hPos = GetXFromPos(normTime);
                double tickHeight = ActualHeight * 0.11;
                // Every MajorTick-th index gets a tick twice as tall, counted from the aligned
                // start so major ticks land on aligned times. A MajorTick of 0 disables them.
                if (m_tickInterval.MajorTick != 0 && i % m_tickInterval.MajorTick == 0)
                {
                    tickHeight = ActualHeight * 0.22;
                }
                // The tick at i = 0 lies at or before BeginTime and is skipped, as is any tick at
                // a negative x.
                if (i > 0 && hPos >= 0)
                {//Skip first tick
                    context.DrawLine(new Pen(new SolidColorBrush(Colors.Gray), 1), new Point(hPos, 0), new Point(hPos, 0 + tickHeight));
                    context.DrawLine(new Pen(new SolidColorBrush(Colors.Gray), 1), new Point(hPos, InternalHeight - tickHeight), new Point(hPos, InternalHeight));
                }
            }
            // The drawing context must be closed before the visual is added to the layer.
            context.Close();
            m_layerTicks.AddChild(visual);                      
        }

        /// <summary>
        /// Converts through the time zone service for the presenter's entity and falls back to the
        /// machine's local time when no service is set.
        /// </summary>
        private DateTime ConvertToTimeZone(DateTime toConvert)
        {
            return TimeZoneService?.ConvertTimeToLocal(toConvert, m_presenter.EntityGuid) ?? toConvert.ToLocalTime();
        }

        private void DisposeEvents()
        {
            DisposeEvents(null);
        }

        /// <summary>
        /// A null type disposes everything; otherwise only exact type matches are disposed, not
        /// subclasses. It iterates over a copy because it removes items from the list as it goes.
        /// </summary>
        private void DisposeEvents(Type type)
        {
            foreach (var e in m_lstCleanupEvents.ToArray())
            {
                if (type == null || e.GetType() == type)
                {
                    UnsubscribeEvent(e);
                    e.Dispose();
                    m_lstCleanupEvents.Remove(e);
                }
            }
        }

        /// <summary>
        /// The inverse of GetXFromPos: with a 600 px canvas and a 60 s window, x = 150 maps to
        /// BeginTime + 15 s.
        /// </summary>
        private DateTime GetPosFromX(double nX)
        {
            var start = BeginTime;
            var range = EndTime - start;
            var pos = start.AddMilliseconds((nX * range.TotalMilliseconds) / InternalWidth);
            return pos;
        }

        /// <summary>
        /// Returns 0 for a zero-length window instead of dividing by zero. Times outside the window
        /// give a negative x or one past the width.
        /// </summary>
        private double GetXFromPos(DateTime dtPos)
        {
            if (EndTime == BeginTime)
            {
                return 0;
            }
            var posRange = dtPos - BeginTime;
            var range = EndTime - BeginTime;
            var pos = (posRange.TotalMilliseconds * InternalWidth) / range.TotalMilliseconds;
            return pos;
        }

        /// <summary>
        /// Point events get a 3 px wide rectangle; sequences span their duration, clamped to at
        /// least 0. A sequence starting left of the view but reaching into it is trimmed: x = -40
        /// with width 100 becomes x = 0 with width 60. A rectangle lying wholly to the left keeps
        /// its negative x.
        /// </summary>
        private void InsertEvent(ITimelineEvent timelineEvent)
        {
            var large = PlaybackTimelinePresenter.IsSequence(timelineEvent);
            var rectEvent = new Rect(0, 0, 3, InternalHeight);
            rectEvent.X = GetXFromPos(timelineEvent.EventTime);

            if (large)
            {
                rectEvent.Width = Math.Max(0, GetXFromPos(timelineEvent.EventTime + timelineEvent.Duration) - rectEvent.Left);
            }

            double left = rectEvent.X;

            if (left < 0 && rectEvent.Width + left >= 0)
            {
                rectEvent.Width += left;
                rectEvent.X = 0;
                left = 0;
            }

            // The event may decline to draw by returning null.
            var visualInfo = timelineEvent.GetVisual(rectEvent, ConversionFactor);
            if (visualInfo == null)
            {
                return;
            }
            var visual = visualInfo.Visual;
            if (visual == null)
            {
                return;
            }

            var width = visualInfo.IsSpecificSize ? visualInfo.Size.Width : (double)visual.GetValue(FrameworkElement.WidthProperty);
            // Left puts the visual's right edge at x, Center centers it on x and Right starts it
            // at x: for width 10 at x = 100 the left edges are 90, 95 and 100.
            switch (visualInfo.AlignmentX)
            {
                case AlignmentX.Left: left -= width; break;
                case AlignmentX.Center: left -= width / 2; break;
                case AlignmentX.Right: break;
            }
            double top = 0;
            var height = visualInfo.IsSpecificSize ? visualInfo.Size.Height : (double)visual.GetValue(FrameworkElement.HeightProperty);
            switch (visualInfo.AlignmentY)
            {
                case AlignmentY.Top: break;
                case AlignmentY.Center: top = InternalHeight / 2 - height / 2; break;
                case AlignmentY.Bottom: top = InternalHeight - height; break;
            }
            visual.SetValue(Canvas.LeftProperty, left);
            visual.SetValue(Canvas.TopProperty, top);

            // The layer is chosen after positioning, so the same placement logic serves all
            // layers.
            var layer = GetVisualsLayer(timelineEvent);
            layer.AddChild(visual);
        }

        /// <summary>
        /// Blocking is checked first, so an event that is both blocking and a sequence goes to the
        /// blocking layer.
        /// </summary>
        private VisualsLayer GetVisualsLayer(ITimelineEvent timelineEvent)
        {
            if (PlaybackTimelinePresenter.IsBlockingEvent(timelineEvent))
            {
                return m_layerBlocking;
            }
            else if (PlaybackTimelinePresenter.IsSequence(timelineEvent))
            {
                return m_layerSequences;
            }
            else
            {
                return m_layerEvents;
            }
        }

        /// <summary>
        /// mSecPerPix actually holds the time covered by TICK_SPACING pixels. If it falls in
        /// [list[i], list[i+1]), the larger entry is chosen; for a list holding 500, 1000 and 5000
        /// ms, a value of 1000 picks 5000. When no adjacent pair brackets the value, the last entry
        /// is used.
        /// </summary>
        private void UpdateTickSpacing()
        {
            var span = EndTime - BeginTime;
            double mSecPerPix = (TICK_SPACING * span.TotalMilliseconds) / (ActualWidth - 2);
            var list = PlaybackTimeline.TickIntervals;
            for (int i = 0; i < list.Count; i++)
            {
                if (i < list.Count - 1)
                {
                    if (mSecPerPix >= list[i].MilliSec && mSecPerPix < list[i + 1].MilliSec)
                    {
                        m_tickInterval = list[i + 1];
                        break;
                    }
                }
                else
                {
                    m_tickInterval = list[i];
                    break;
                }
            }
        }

        /// <summary>
        /// The time-to-x mapping depends on the canvas width, so every layer is redrawn.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            ArrangeLayers();
        }

        private void SubscribeEvent(ITimelineEvent timelineEvent)
        {
            if (timelineEvent != null)
            {
                timelineEvent.Popup += OnPlaybackEvent_Popup;
            }
        }

        private void UnsubscribeEvent(ITimelineEvent timelineEvent)
        {
            if (timelineEvent != null)
            {
                timelineEvent.Popup -= OnPlaybackEvent_Popup;
            }
        }

        /// <summary>
        /// Replaces any earlier popup content and anchors the popup to m_border at the event's x,
        /// clamped to at least 0. It sits 48 px below for Bottom placement and 24 px above
        /// otherwise. StaysOpen keeps it visible until the event reports it hidden or the control
        /// loses focus.
        /// </summary>
        private void ShowPopup(ITimelineEvent timelineEvent)
        {
            if (timelineEvent == null)
            {
                throw new ArgumentNullException();
            }
            var uiContent = timelineEvent.GetPopupContent(Workspace);

            //Display content
            m_gridPopup.Children.Clear();
            m_gridPopup.Children.Add(uiContent);
            var xPos = GetXFromPos(timelineEvent.EventTime);
            xPos = xPos < 0 ? 0 : xPos;
            m_popup.Focusable = false;
            m_popup.StaysOpen = true;
            m_popup.PlacementTarget = m_border;
            m_popup.Placement = TooltipPlacement;
            m_popup.PlacementRectangle = TooltipPlacement == PlacementMode.Bottom ? new Rect(xPos, 48, 0, 0) : new Rect(xPos, -24, 0, 0);
            m_popup.IsOpen = true;
        }

        private void HidePopup()
        {
            m_popup.IsOpen = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            HidePopup();
        }

        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            // The position is taken relative to the control, while GetPosFromX scales by the
            // canvas width.
            var position = e.GetPosition(this);
            PointedTime = GetPosFromX(position.X);
            PointedCenterOffset = position.X;
        }

        private void OnPlaybackEvent_Popup(object sender, PopupEventArgs e)
        {
            // Senders that are not timeline events are ignored.
            var timelineEvent = sender as ITimelineEvent;
            if (timelineEvent != null)
            {
                if (e.IsVisible)
                {
                    ShowPopup(timelineEvent);
                }
                else
                {
                    HidePopup();
                }
            }

        }

        /// <summary>
        /// This handler draws nothing; it only hooks each event for popups and tracks it for
        /// disposal.
        /// </summary>
        private void OnDataProvider_EventsReceived(object sender, PlaybackEventReceivedEventArgs e)
        {
            foreach (var timelineEvent in e.Events)
            {
                SubscribeEvent(timelineEvent);
                m_lstCleanupEvents.Add(timelineEvent);
            }
        }

        protected override void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!VideoFeatureFlags.ArchiverFlags.Instance.ArchivesTaskTimelineZoom)
                return;

            // The modifiers must be exactly Control, so Ctrl+Shift does not pass.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                return;
            }

            base.OnMouseWheel(sender, e);
        }

        /// <summary>
        /// The time zone affects only tick alignment, so only the ticks are redrawn.
        /// </summary>
        private void OnServiceTimeZone_Modified(object sender, EventArgs e)
        {
            ArrangeTicks();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Turning zoom off first makes any later ZoomIn, ZoomOut or Zoom call return
                // early.
                IsZoomEnabled = false;
                foreach (var layer in Layers)
                {
                    layer?.Dispose();
                }

                DisposeEvents();

                if (m_presenter != null)
                {
                    // Unhooked before disposal so the presenter cannot call back into a released
                    // control; the field is then nulled, which DataProvider reflects.
                    UnsubscribeDataProvider();
                    m_presenter.Dispose();
                    m_presenter = null;
                }

                if (TimeZoneService != null)
                {
                    UnsubscribeTimeZoneService();
                    TimeZoneService = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose(false) releases nothing here; the finalizer only removes the profiler
        /// registration made in the constructor.
        /// </summary>
        ~PlaybackTimelinePreview()
        {
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }

    }
}
