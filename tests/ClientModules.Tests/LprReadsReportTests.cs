/*
 * Checks criteria objects that round-trip through TestXml.RoundTrip, which returns both the
 * read-back copy and the XML text. It also checks LprReadsReport turning its filter into a
 * ReadsReportQuery. Moq stands in for the proxy, its entity manager, the current user and the
 * report manager. Called with a 30-second timeout, BeginReportQuery stores the query in m_started
 * and returns m_cookie. NewReport builds a report on that proxy and lets a test fill the filter,
 * Run executes it and returns the captured query, and FilterOn picks the single filter on one
 * field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Lantedor;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Platform.Reporting.Filters;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Reporting;
using Lantedor.Synergis.Reporting.AutoVu;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using Moq;
using Xunit;

namespace ClientModules.Tests
{
    /// <summary>
    /// 006: the report criteria saved as XML with a task, and the LPR reads report turning its filter into the query
    /// it starts on the report manager.
    /// </summary>
    public class LprReadsReportTests
    {
        private readonly Mock<IDatastoreProxy> m_proxy = new Mock<IDatastoreProxy>();
        private readonly Mock<IEntityManager> m_entities = new Mock<IEntityManager>();
        private readonly Mock<IBOUser> m_user = new Mock<IBOUser>();
        private readonly Mock<IReportManager> m_reports = new Mock<IReportManager>();
        /// <summary>
        /// BeginReportQuery returns this value, so Run can check that the report kept the cookie it
        /// was given.
        /// </summary>
        private readonly Guid m_cookie = Guid.NewGuid();
        /// <summary>
        /// Each BeginReportQuery call overwrites this, so it always holds the latest query.
        /// </summary>
        private IReportQuery m_started;

        public LprReadsReportTests()
        {
            m_proxy.SetupGet(p => p.EntityManager).Returns(m_entities.Object);
            m_proxy.SetupGet(p => p.ReportManager).Returns(m_reports.Object);
            m_entities.SetupGet(e => e.CurrentUser).Returns(m_user.Object);
            m_entities.SetupGet(e => e.SystemConfiguration).Returns(new Mock<IBOSystemConfiguration>().Object);
            // The timeout must be exactly 30 seconds. A report run with any other timeout would
            // get Guid.Empty from the loose mock and leave m_started unset.
            m_reports.Setup(r => r.BeginReportQuery(It.IsAny<IReportQuery>(), TimeSpan.FromSeconds(30)))
                .Callback<IReportQuery, TimeSpan>((query, timeout) => m_started = query)
                .Returns(m_cookie);
        }

        [Fact]
        public void Durations_AreSavedAsIso8601Text()
        {
            // 90 minutes is written as PT1H30M, the ISO 8601 duration form, and reads back as the
            // same TimeSpan.
            var duration = TestXml.RoundTrip(new DurationCriteria(TimeSpan.FromMinutes(90)), out var xml);
            Assert.Contains("Duration=\"PT1H30M\"", xml);
            Assert.Equal(TimeSpan.FromMinutes(90), duration.Duration);

            // Distance and unit stay plain numbers; only TravelTime goes through the text form,
            // here PT45S.
            var duplicate = TestXml.RoundTrip(new DuplicatePlateCriteria { Distance = 250, MeasurementUnitType = 1, TravelTime = TimeSpan.FromSeconds(45) }, out xml);
            Assert.Contains("TravelTime=\"PT45S\"", xml);
            Assert.Equal((250, 1, TimeSpan.FromSeconds(45)), (duplicate.Distance, duplicate.MeasurementUnitType, duplicate.TravelTime));

            // A missing or empty duration reads back as zero.
            Assert.Equal(TimeSpan.Zero, new DurationCriteria { SerializedDuration = "" }.Duration);
            Assert.Equal(TimeSpan.Zero, new DuplicatePlateCriteria { SerializedTravelTime = null }.TravelTime);
        }

        [Fact]
        public void EnhancedCriteria_KeepsItsChildrenAsXmlInsideAnAttribute()
        {
            var child = new EnhancedCriteria { Name = "make", OperatorType = FieldRangeType.EqualsTo };
            child.Children = new List<EnhancedCriteria> { new EnhancedCriteria { Name = "colour", Id = Guid.NewGuid() } };
            // Two levels deep: root holds make and type, and make holds colour, so the nested list
            // must survive inside the attribute.
            var root = new EnhancedCriteria { Name = "vehicle", Children = new List<EnhancedCriteria> { child, new EnhancedCriteria { Name = "type" } } };

            var read = TestXml.RoundTrip(root, out var xml);

            // The escaped XML declaration inside the attribute shows that the children are stored
            // as a separate XML document held as text.
            Assert.Contains("Children=\"&lt;?xml", xml);
            Assert.Equal(new[] { "make", "type" }, read.Children.Select(c => c.Name));
            var readChild = read.Children[0];
            Assert.Equal(FieldRangeType.EqualsTo, readChild.OperatorType);
            // Neither ExpressionType here nor OperatorType on "type" was set, so Or and Contains
            // are what an unset value reads back as.
            Assert.Equal(ExpressionType.Or, readChild.ExpressionType);
            Assert.Equal(FieldRangeType.Contains, read.Children[1].OperatorType);
            Assert.Equal("colour", readChild.Children.Single().Name);
            // The grandchild's Guid survives both levels of nesting.
            Assert.Equal(child.Children[0].Id, readChild.Children[0].Id);
        }

        [Fact]
        public void EnhancedCriteria_WithoutWrappedCriteria_HasNoSummary()
        {
            // A criteria that has only a name wraps nothing, so even after InitializeFromFields
            // the summary and SerializedCriteria stay null.
            var read = TestXml.RoundTrip(new EnhancedCriteria { Name = "vehicle" }, out _);

            Assert.Null(read.Criteria);
            Assert.Null(read.GetSummary(m_proxy.Object));
            read.InitializeFromFields(m_proxy.Object, "Plate", "ABC123", null);
            Assert.Null(read.SerializedCriteria);
        }

        [Fact]
        public void AcceptReasonsAndVehicleCriteria_ReadBackAsSaved()
        {
            var reasons = new AcceptReasonCriteria();
            reasons.AcceptReasons.Add(new MetaFieldFilter { KeyName = "Reason", Values = { "Towed", "Warned" } });
            reasons.AcceptReasons.Add(new MetaFieldFilter { KeyName = "Officer" });

            var read = TestXml.RoundTrip(reasons, out _);

            Assert.Equal(new[] { "Reason", "Officer" }, read.AcceptReasons.Select(r => r.KeyName));
            Assert.Equal(new[] { "Towed", "Warned" }, read.AcceptReasons[0].Values);
            // A group saved without values (the whole group) stays without values.
            Assert.Empty(read.AcceptReasons[1].Values);

            // Colours, makers and types are single comma-separated strings kept as they are, and
            // the colour is written as a plain attribute.
            Assert.Equal("Red,Blue", TestXml.RoundTrip(new VehicleColorCriteria { Colors = "Red,Blue" }, out var xml).Colors);
            Assert.Contains("Colors=\"Red,Blue\"", xml);
            Assert.Equal("Ford", TestXml.RoundTrip(new VehicleMakerCriteria { Makers = "Ford" }, out _).Makers);
            Assert.Equal("Truck", TestXml.RoundTrip(new VehicleTypeCriteria { Types = "Truck" }, out _).Types);
        }

        /// <summary>
        /// Every report gets the mocked proxy, the 30-second timeout that the BeginReportQuery
        /// setup expects, and a 500-result cap. The delegate then fills the report's own
        /// LprReadsReportFilter.
        /// </summary>
        private LprReadsReport NewReport(Action<LprReadsReportFilter> setFilter)
        {
            var report = new LprReadsReport { Proxy = m_proxy.Object, Timeout = TimeSpan.FromSeconds(30), MaximumResultCount = 500 };
            setFilter((LprReadsReportFilter)report.Filter);
            return report;
        }

        /// <summary>
        /// The query must reach the report manager before Execute returns, since the cookie and
        /// m_started are checked right after it.
        /// </summary>
        private ReadsReportQuery Run(LprReadsReport report)
        {
            report.Execute();
            Assert.Equal(m_cookie, report.Cookie);
            return Assert.IsType<ReadsReportQuery>(m_started);
        }

        /// <summary>
        /// Single throws when the field has no filter or more than one, so each use also asserts
        /// that there is exactly one.
        /// </summary>
        private static ReportQueryFilter FilterOn(ReadsReportQuery query, Enum field) => query.FilterManager.Filters.Single(f => f.Filter.Equals(field));

        [Fact]
        public void Execute_StartsAReadsQueryWithTheFilterCriteria()
        {
            var from = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc);
            var report = NewReport(filter =>
            {
                // Three plates separated by a comma and a semicolon, with stray spaces. The query
                // receives them trimmed as ABC123, "XYZ 789" and Q1, with the inner space kept.
                filter.Plate = new PlateCriteria { Plate = "ABC123, XYZ 789 ;Q1" };
                filter.EventTime = new TimeRangeCriteria { IsAbsolute = true, StartTimeUtc = from, EndTimeUtc = from.AddHours(4) };
                filter.IsHitCriterion = new BooleanCriteria(true);
                filter.IsProtectedCriterion = new BooleanCriteria(false);
            });

            var query = Run(report);

            Assert.Equal((from, from.AddHours(4)), (query.TimeRange.StartTimeUtc, query.TimeRange.EndTimeUtc));
            Assert.Equal(500, query.MaxResultsCount);
            // Only metadata is requested, with no images.
            Assert.Equal(RetrieveImagesOptions.JustMetadata, query.RetrieveImagesOptions);
            var plates = FilterOn(query, ReadFilter.LicensePlate);
            Assert.Equal(new[] { "ABC123", "XYZ 789", "Q1" }, (IEnumerable<string>)plates.Value);
            Assert.Equal(FieldRangeType.EqualsTo, plates.RangeType);
            // A single filter carries the whole plate list and ORs exact matches.
            Assert.Equal(ReportQueryFilters.ExpressionType.OrExpression, plates.ExpressionType);
            Assert.Equal(true, FilterOn(query, ReadFilter.IsHit).Value);
            Assert.Equal(false, FilterOn(query, ReadFilter.IsProtected).Value);
            // Plate, hit and protected make three filters, while the time range travels on
            // TimeRange rather than as a filter.
            Assert.Equal(3, query.FilterManager.Filters.Count);
        }

        [Fact]
        public void Execute_PartialPlates_AreMatchedByContains_AndUnsetCriteriaAddNoFilter()
        {
            // A partial plate switches matching to Contains. With no event time, TimeRange stays
            // null and only the plate filter is added.
            var query = Run(NewReport(filter => filter.Plate = new PlateCriteria { Plate = "AB1", IsPartial = true }));

            Assert.Equal(FieldRangeType.Contains, FilterOn(query, ReadFilter.LicensePlate).RangeType);
            Assert.Single(query.FilterManager.Filters);
            Assert.Null(query.TimeRange);
        }

        [Fact]
        public void Execute_QueriesThePickedEntitiesThatStillExist()
        {
            // deleted is never set up, so the loose mock returns null for it and the report leaves
            // it out of QueryEntities.
            Guid patroller = Guid.NewGuid(), rule = Guid.NewGuid(), deleted = Guid.NewGuid();
            m_entities.Setup(e => e.GetEntity<IBOEntity>(patroller)).Returns(Mock.Of<IBOEntity>(e => e.Type == EntityType.Patroller));
            m_entities.Setup(e => e.GetEntity<IBOEntity>(rule)).Returns(Mock.Of<IBOEntity>(e => e.Type == EntityType.ExtensionMaximumSpeed));

            var query = Run(NewReport(filter =>
            {
                filter.Patrollers = new EntityCriteria { IncludedEntities = { patroller, deleted } };
                filter.Rules = new EntityCriteria { IncludedEntities = { rule } };
            }));

            // Patrollers come before rules, following the order of the filter's criteria.
            Assert.Equal(new[] { patroller, rule }, query.QueryEntities);
        }

        /// <summary>
        /// The README's example, line for line: the host finds the report by its Report attribute, fills its filter and
        /// runs it over the report manager of its proxy.
        /// </summary>
        [Fact]
        public void ReadmeExample_TheHostFindsTheReportByItsAttributeAndRunsIt()
        {
            var proxy = m_proxy.Object;

            // Types that fail to load come back as null entries in e.Types, hence the
            // null-conditional check below.
            var assembly = Assembly.Load("Lantedor.Synergis.Reporting.AutoVu.Filters");
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }   // under Mono the WPF filter controls don't load
            // Single requires exactly one type carrying ReportAttribute in the assembly.
            var report = (ReportBase)Activator.CreateInstance(types.Single(t => t?.GetCustomAttribute<ReportAttribute>() != null));
            report.Proxy = proxy;
            report.Timeout = TimeSpan.FromSeconds(30);
            ((LprReadsReportFilter)report.Filter).Plate = new PlateCriteria { Plate = "ABC123" };
            report.Execute();   // starts a ReadsReportQuery for plate ABC123 on proxy.ReportManager; report.Cookie is its cookie

            Assert.IsType<LprReadsReport>(report);
            Assert.Equal(m_cookie, report.Cookie);
            Assert.Equal(new[] { "ABC123" }, (IEnumerable<string>)FilterOn(Assert.IsType<ReadsReportQuery>(m_started), ReadFilter.LicensePlate).Value);
        }

        /// <summary>
        /// The README's second example, line for line on a report made here, then the same criteria with settings that don't list the vehicle
        /// field and with no settings at all.
        /// </summary>
        [Fact]
        public void VehicleAndMetadataCriteria_ReachTheQueryOnlyForTheFieldsTheLicensePlateSettingsList()
        {
            // Replaces the constructor's bare configuration mock so that this test can script the
            // licence plate settings.
            var systemConfiguration = new Mock<IBOSystemConfiguration>();
            m_entities.SetupGet(e => e.SystemConfiguration).Returns(systemConfiguration.Object);
            var report = NewReport(filter => { });

            // Both field names are listed, so both the vehicle make and the Zone metadata become
            // annotation filters.
            var settings = new SystemConfigurationXml { ReportSettings = new ReportSettingsXml { MetadataValues = new List<Metadata>
            {
                new Metadata { FieldName = "Vehicle Make" },
                new Metadata { FieldName = "Zone" },
            } } };
            var xml = new StringWriter();
            new XmlSerializer(typeof(SystemConfigurationXml)).Serialize(xml, settings);
            // The settings reach the report as XML text, so they are serialized to a string here
            // and returned by the mock.
            systemConfiguration.Setup(c => c.GetSystemConfigElement(SystemConfigurationType.LicensePlateManagement)).Returns(xml.ToString());

            var filter = (LprReadsReportFilter)report.Filter;
            filter.VehicleMake = new VehicleMakerCriteria { Makers = "Ford" };
            filter.Metadata = new MetadataCriteria { Values = { new MetadataItem("Zone", "North", Guid.Empty) } };
            report.Execute();   // the query also filters on the annotations "Vehicle Make" = "Ford" and "Zone" = "North"

            // Reads m_started each time it is called, so it sees the query from the latest
            // Execute.
            IEnumerable<object> Annotations() => ((ReadsReportQuery)m_started).FilterManager.Filters.Where(f => f.Filter.Equals(ReadFilter.Annotation)).Select(f => f.Value);
            // Each annotation is a pair of field name and value, with the vehicle make before the
            // metadata.
            Assert.Equal(new object[] { new KeyValuePair<string, string>("Vehicle Make", "Ford"), new KeyValuePair<string, string>("Zone", "North") }, Annotations());

            // Settings that list only the metadata field leave the vehicle filter out.
            settings.ReportSettings.MetadataValues.RemoveAt(0);
            // The mock returns text rather than the settings object, so the changed settings must
            // be serialized and set up again.
            xml = new StringWriter();
            new XmlSerializer(typeof(SystemConfigurationXml)).Serialize(xml, settings);
            systemConfiguration.Setup(c => c.GetSystemConfigElement(SystemConfigurationType.LicensePlateManagement)).Returns(xml.ToString());
            // The same report and filter run again, and only the settings text has changed.
            report.Execute();
            Assert.Equal(new object[] { new KeyValuePair<string, string>("Zone", "North") }, Annotations());

            // A system without licence plate settings leaves both out.
            systemConfiguration.Setup(c => c.GetSystemConfigElement(SystemConfigurationType.LicensePlateManagement)).Returns((string)null);
            report.Execute();
            Assert.Empty(Annotations());
        }

        [Fact]
        public void DeviceTimeZones_AreUsedOnlyForAnAbsoluteEventTime_WhenTheUserAsksForThem()
        {
            // The user asks for device time zones in every run below.
            m_user.SetupGet(u => u.QueryUsingDeviceTimeZones).Returns(true);

            // Only the absolute range sets UseDeviceTimeZone. A relative last-hour range and a
            // missing event time both leave it false.
            Assert.True(Run(NewReport(filter => filter.EventTime = new TimeRangeCriteria { IsAbsolute = true })).UseDeviceTimeZone);
            Assert.False(Run(NewReport(filter => filter.EventTime = new TimeRangeCriteria { Last = TimeSpan.FromHours(1) })).UseDeviceTimeZone);
            Assert.False(Run(NewReport(filter => { })).UseDeviceTimeZone);
        }
    }
}
