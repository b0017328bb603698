/*
 * Unit tests for the Archiver common helpers: camera warning grouping, tolerant deserialization,
 * discovery configs, statistic identity, and the events data source's query and row conversions.
 * SynchronousWorker runs pushed work inline, so CameraWarningGrouper raises its change events
 * before ProcessEvent or RemoveSource returns and the tests can check them right after. Cameras
 * answers as a camera only for the ids in Known and returns Guid.Empty for the rest. TooOldFileXml
 * builds the event payload the grouper parses; only the days value varies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using Lantedor;
using Lantedor.Archiver.Common.Correlation;
using Lantedor.Archiver.Common.Enums;
using Lantedor.Archiver.Common.Helpers;
using Lantedor.Archiver.Common.HealthMonitoring;
using Lantedor.Archiver.Common.Statistics;
using Lantedor.Archiver.Common.UnitDiscoveryConfig;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.Correlation;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.Synergis.Routables.Events;
using Xunit;
using StreamingTypes = Lantedor.Sentinel.Common.StreamingType;

namespace ClientModules.Tests
{
    public class ArchiverCommonTests
    {
        /// <summary>
        /// Makes every pushed action run on the caller's thread, so the grouper's notifications
        /// need no waiting.
        /// </summary>
        private sealed class SynchronousWorker : IBasicWorkerThread
        {
            public void Push(Action work) => work();
            public void PushAndBlock(Action work) => work();
        }

        private sealed class Cameras : ICameraGuidFinder
        {
            public HashSet<Guid> Known { get; } = new HashSet<Guid>();
            /// <summary>
            /// An id outside Known gives Guid.Empty, which the last ProcessEvent of the first test
            /// relies on.
            /// </summary>
            public Guid GetCameraGuid(Guid entityId) => Known.Contains(entityId) ? entityId : Guid.Empty;
            public Guid GetFusionStreamGuid(Guid entityId) => Guid.Empty;
            public event EventHandler<EventArgs<IEnumerable<Guid>>> EntitiesRemoved;
        }

        private static string TooOldFileXml(int days) =>
            "<XmlTooOldExpiredFileFoundEvent><HoursBeforeExcessRetentionAreAccepted>1</HoursBeforeExcessRetentionAreAccepted>" +
            $"<AllowedExcessRetentionHours>2</AllowedExcessRetentionHours><DaysExceedsRetentionBy>{days}</DaysExceedsRetentionBy></XmlTooOldExpiredFileFoundEvent>";

        [Fact]
        public void CameraWarningGrouper_GroupsCamerasOfOneWarningType()
        {
            var cameras = new Cameras();
            Guid agent = Guid.NewGuid(), first = Guid.NewGuid(), second = Guid.NewGuid();
            cameras.Known.UnionWith(new[] { first, second });
            var raised = new List<CameraWarningsForRoleChangedEventArgs>();
            using var grouper = new CameraWarningGrouper(new SynchronousWorker(), cameras);
            grouper.CameraWarningsForRoleChanged += (s, e) => raised.Add(e);

            // The first two calls each add a camera to the one warning type and raise a change;
            // raised[1] therefore lists both cameras.
            grouper.ProcessEvent(OmnicastEvent.Application_TooOldExpiredFileFound, 5, agent, first, TooOldFileXml(3));
            grouper.ProcessEvent(OmnicastEvent.Application_TooOldExpiredFileFound, 5, agent, second, TooOldFileXml(4));
            // Same camera and same warning again, then a camera the finder does not know; with
            // only two notifications expected, neither of these may raise one.
            grouper.ProcessEvent(OmnicastEvent.Application_TooOldExpiredFileFound, 5, agent, second, TooOldFileXml(4));
            grouper.ProcessEvent(OmnicastEvent.Application_TooOldExpiredFileFound, 5, agent, Guid.NewGuid(), TooOldFileXml(1));

            Assert.Equal(2, raised.Count);
            Assert.Equal(new[] { first, second }, raised[1].AffectedCameras);
            Assert.Equal(TLanguage.GetString(0x1000054D), raised[1].LocalizedMessage);
            // The details line is built from the camera, the 5 given to ProcessEvent and the days
            // from the XML, here 4.
            Assert.Contains($"{second} | 5 | 4", raised[1].LocalizedDetails);

            // Dropping the agent that reported the warnings clears them and raises a change with
            // no cameras and no message.
            grouper.RemoveSource(agent);
            Assert.Empty(raised.Last().AffectedCameras);
            Assert.Null(raised.Last().LocalizedMessage);
        }

        [Fact]
        public void CameraWarningGrouper_DropsAnExpiredWarning()
        {
            var cameras = new Cameras();
            var camera = Guid.NewGuid();
            cameras.Known.Add(camera);
            using var grouper = new CameraWarningGrouper(new SynchronousWorker(), cameras);
            grouper.ProcessEvent(OmnicastEvent.Application_TooOldExpiredFileFound, 5, Guid.NewGuid(), camera, TooOldFileXml(3));
            CameraWarningsForRoleChangedEventArgs expired = null;
            using var done = new ManualResetEventSlim();
            // Subscribed after ProcessEvent, so only the notification raised by the expiry is
            // captured.
            grouper.CameraWarningsForRoleChanged += (s, e) => { expired = e; done.Set(); };

            // Fire the eight-minute expiry timer of the warning now.
            var byType = (IDictionary)typeof(CameraWarningGrouper).GetField("m_activeWarningsByType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(grouper);
            // Walks the grouper's private state by reflection: warnings by type, then the Warnings
            // field keyed by camera, then the single entry holding CleanupTimer; renaming any of
            // these members breaks this test.
            var state = byType.Values.Cast<object>().Single();
            var byCamera = (IDictionary)state.GetType().GetField("Warnings").GetValue(state);
            var entry = ((IDictionary)byCamera[camera]).Values.Cast<object>().Single();
            ((Timer)entry.GetType().GetProperty("CleanupTimer").GetValue(entry)).Change(0, Timeout.Infinite);

            // The timer callback runs on a thread-pool thread, hence the wait on done rather than
            // an immediate check.
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Empty(expired.AffectedCameras);
            Assert.Null(expired.LocalizedDetails);
        }

        [Fact]
        public void SerializationHelper_FallsBackToADefaultInstance()
        {
            var parsed = new VSIPDiscoveryConfig { StartPort = 1 };
            // A parser that succeeds has its own result returned unchanged.
            Assert.Same(parsed, SerializationHelper.TryDeserialize("<x/>", _ => parsed));
            // Blank text gives a default instance without calling the parser, which would throw if
            // called; the default StartPort is 4000.
            Assert.Equal(4000, SerializationHelper.TryDeserialize<VSIPDiscoveryConfig>(" ", _ => throw new InvalidOperationException("not called")).StartPort);
            // A parser that throws FormatException also yields the default instance instead of the
            // exception.
            Assert.Equal(4000, SerializationHelper.TryDeserialize<VSIPDiscoveryConfig>("<x/>", _ => throw new FormatException()).StartPort);
            // A parser returning null still gives a non-null result.
            Assert.NotNull(SerializationHelper.TryDeserialize<VSIPDiscoveryConfig>("<x/>", _ => null));
        }

        [Fact]
        public void VsipDiscoveryConfig_ReadsIntegerFlagsAndKeepsUnknownElements()
        {
            var config = VSIPDiscoveryConfig.Deserialize("<VSIPDiscoveryConfig><StartPort>5000</StartPort><UseUniquePort>0</UseUniquePort><MulticastDiscovery>2</MulticastDiscovery><Extra>x</Extra></VSIPDiscoveryConfig>");

            // StopPort is absent from the XML, so 6000 is the default that survives
            // deserialization.
            Assert.Equal((5000, 6000), (config.StartPort, config.StopPort));
            Assert.False(config.UseUniquePort);
            // Flags are read as integers: 0 is false and 2 is true, so any non-zero value counts
            // as set.
            Assert.True(config.MulticastDiscovery);
            var xml = config.Serialize();
            // UnicastResponse, absent from the input, is written with its default of 1, and the
            // unknown Extra element is written back as read.
            Assert.Contains("<UnicastResponse>1</UnicastResponse>", xml);
            Assert.Contains("<Extra>x</Extra>", xml);
        }

        [Fact]
        public void VivotekDiscoveryConfig_StoresIPv4AddressesAsNumbers()
        {
            var config = new VivotekDiscoveryConfig { StartIP = IPAddress.Parse("192.168.0.10"), StopIP = IPAddress.IPv6Loopback };

            var xml = config.Serialize();
            Assert.Contains("<StartIP>3232235530</StartIP>", xml);
            // An IPv6 address has no such number and is stored as 0.
            Assert.Contains("<StopIP>0</StopIP>", xml);
            Assert.Equal(IPAddress.Parse("192.168.0.10"), VivotekDiscoveryConfig.Deserialize(xml).StartIP);
            Assert.Equal(IPAddress.Broadcast, new VivotekDiscoveryConfig().StopIP);
        }

        [Fact]
        public void BaseStatistic_IsIdentifiedBySourceNameAndType()
        {
            // The trailing values (1 here, 2 below) are not part of equality or the hash code;
            // source, name and StatisticType are.
            var fps = new Statistic<int>("agent", "fps", default, 1);

            Assert.Equal(fps, new Statistic<int>("agent", "fps", default, 2));
            Assert.Equal(fps.GetHashCode(), new BaseStatistic("agent", "fps", default).GetHashCode());
            Assert.NotEqual(fps, new BaseStatistic("agent", "kbps", default));
            Assert.NotEqual(fps, new BaseStatistic("agent", "fps", (StatisticType)1));
            Assert.False(fps.Equals("agent"));
        }

        /// <summary>
        /// Produces an event type value in the templated form that ConvertQuery parses back to an
        /// EventType.
        /// </summary>
        private static string Name(EventType eventType) => VideoDataSource.TemplateString(EventBuilder.GetName(eventType));

        [Fact]
        public void EventsDataSource_TurnsConditionsIntoACameraEventQuery()
        {
            var source = new EventsDataSource();
            Guid role = Guid.NewGuid(), camera = Guid.NewGuid();
            // The role given here becomes the query's only target role.
            source.Initialize(null, role);
            var live = VideoDataSource.TemplateString(StreamingType.GetStreamingTypeResourceId(StreamingTypes.Live));
            var query = new CorrelationDataSourceQuery { MaxResultsCount = 50 };
            // MotionPercentage is given twice; the expected ValueFilter of 40 shows the first
            // value is the one kept.
            foreach (var (field, value) in new[] { ("EventTypes", Name(EventType.Motion) + "," + Name(EventType.Operator)), ("MediaTypes", live),
                ("MotionPercentage", "40"), ("MotionPercentage", "90"), ("Description", "door"), ("CameraId", camera.ToString()) })
            {
                query.AdditionalParameters.Add(new CorrelationSearchParameter { FieldName = field, Value = value });
            }

            var cameraQuery = source.ConvertQuery(query);

            Assert.Equal(new List<EventType> { EventType.Motion, EventType.Operator }, cameraQuery.Events);
            Assert.Equal(new[] { StreamingTypes.Live }, cameraQuery.MediaTypes);
            Assert.Equal((40, "door", 50), (cameraQuery.ValueFilter, cameraQuery.DescriptionFilter, cameraQuery.MaxResultsCount));
            // The CameraId text is parsed back into the queried entity.
            Assert.Equal(new[] { camera }, cameraQuery.QueryEntities);
            Assert.Equal(new[] { role }, cameraQuery.TargetRoles);

            // An event type name with no matching EventType makes ConvertQuery throw
            // KeyNotFoundException.
            query.AdditionalParameters[0].Value = "Nothing";
            Assert.Throws<KeyNotFoundException>(() => source.ConvertQuery(query));
        }

        [Fact]
        public void EventsDataSource_TurnsRowsWithACameraIntoDatums()
        {
            var source = new EventsDataSource();
            source.Initialize(null, Guid.NewGuid());
            var table = new VideoEventDataSet().VideoEvents;
            var camera = Guid.NewGuid();
            // Three rows: one fully filled, one with only a camera, and one with an event type but
            // no camera.
            var motion = table.NewVideoEventsRow();
            (motion.CameraGuid, motion.EventTime, motion.EventType, motion.Value, motion.MediaTypeGuid, motion.TimeZone)
                = (camera, new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc), 4101u, 37, StreamingTypes.Live, "UTC");
            var untimed = table.NewVideoEventsRow();
            untimed.CameraGuid = camera;
            var noCamera = table.NewVideoEventsRow();
            noCamera.EventType = 4101u;
            table.Rows.Add(motion);
            table.Rows.Add(untimed);
            table.Rows.Add(noCamera);

            var datums = source.ConvertToDatums(table, CultureInfo.InvariantCulture);

            // The row without a camera gives no datum, so only the first two rows come back, in
            // order.
            Assert.Equal(2, datums.Count);
            var values = datums[0].AdditionalParameters;
            Assert.Equal(motion.EventTime, datums[0].TimestampUtc);
            // The row's Value of 37 appears both as the plain percentage and, with a percent sign,
            // as the description.
            Assert.Equal(("37", "37%", camera.ToString(), "UTC"), (values["MotionPercent"], values["Description"], values["CameraId"], values["TimeZone"]));
            Assert.Equal(TLanguage.GetString(StreamingType.GetStreamingTypeResourceId(StreamingTypes.Live)), values["MediaTypeName"]);
            // A row with no event time gives DateTime.MinValue and an empty title.
            Assert.Equal((DateTime.MinValue, ""), (datums[1].TimestampUtc, datums[1].AdditionalParameters["Title"]));
        }
    }
}
