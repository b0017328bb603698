/*
 * Tests Unit Assistant settings storage, audit formatting, the facade's offline cancellation
 * token, and the global module configuration. The serialization helper round-trips a string
 * settings dictionary together with unknown JSON members, and reports its failures as
 * UnitAssistantSettingException with an error code. The audit formatters turn old and new settings
 * dictionaries into AuditData rows. The Facade subclass exposes the inherited RoleOfflineCts
 * token, so a FakeProxy can drive running-state changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lantedor.Platform.Audit;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.UnitAssistant.Interface.Audit;
using Lantedor.UnitAssistant.Interface.Common;
using Lantedor.UnitAssistant.Interface.Configuration;
using Lantedor.UnitAssistant.Interface.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ClientModules.Tests
{
    public class UnitAssistantTests
    {
        /// <summary>
        /// The property's name is the dictionary key under which this setting is stored.
        /// </summary>
        private const string Key = nameof(CertificateManagementSettings.AdvancedCertificateMonitoring);

        [Fact]
        public void XmlInfo_RoundTripsSettingsAndUnknownMembers()
        {
            // "Future" matches no known member, so it checks that unrecognized JSON data is kept
            // through the round trip.
            var info = new UnitAssistantXmlInfo { AdditionalData = { ["Future"] = new JValue(3) } };
            info.UnitAssistantSettings[Key] = "True";

            var copy = UnitAssistantXmlInfoSerializationHelper.Deserialize(UnitAssistantXmlInfoSerializationHelper.Serialize(info));

            // Settings travel as strings, and Parse turns "True" back into the typed boolean.
            Assert.True(UnitAssistantSettings.Parse(copy.UnitAssistantSettings).CertificateManagement.AdvancedCertificateMonitoring);
            Assert.Equal(3, (int)copy.AdditionalData["Future"]);
            // An empty string deserializes to the same dictionary as default settings.
            Assert.Equal(new UnitAssistantSettings().ToDictionary(), UnitAssistantXmlInfoSerializationHelper.Deserialize(string.Empty).UnitAssistantSettings);
        }

        [Fact]
        public void XmlInfo_WrapsErrorsInSettingExceptions()
        {
            // "null" is valid JSON but gives no object, which is reported as InvalidSetting.
            var invalid = Assert.Throws<UnitAssistantSettingException>(() => UnitAssistantXmlInfoSerializationHelper.Deserialize("null"));
            Assert.Equal(UnitAssistantSettingErrorCode.InvalidSetting, invalid.ErrorCode);

            // Truncated JSON is reported as SerializationError, with the JsonException kept as the
            // inner exception.
            var broken = Assert.Throws<UnitAssistantSettingException>(() => UnitAssistantXmlInfoSerializationHelper.Deserialize("{\"UnitAssistantSettings\":"));
            Assert.Equal(UnitAssistantSettingErrorCode.SerializationError, broken.ErrorCode);
            Assert.IsAssignableFrom<JsonException>(broken.InnerException);

            // Serializing with a null settings dictionary fails as InvalidSetting.
            var unset = Assert.Throws<UnitAssistantSettingException>(() => UnitAssistantXmlInfoSerializationHelper.Serialize(new UnitAssistantXmlInfo { UnitAssistantSettings = null }));
            Assert.Equal(UnitAssistantSettingErrorCode.InvalidSetting, unset.ErrorCode);
        }

        private static List<AuditData> Audit(AuditFormatter formatter, Dictionary<string, string> oldValue, Dictionary<string, string> newValue)
        {
            // The formatter's own type is passed into the attribute, and the rows are materialized
            // with ToList so tests can count them.
            return formatter.GetAuditData(new AuditDataStorage { OldValue = oldValue, NewValue = newValue }, new CustomAuditAttribute("EE4720E5-7FD3-4029-8E69-C984765C8C1B", 7281, formatter.GetType())).ToList();
        }

        [Fact]
        public void UnauditedFormatter_ReportsAddedRemovedAndModifiedSettings()
        {
            // "Unknown" changes from 1 to 2 in off and on, yet this formatter reports only the
            // known Key.
            var formatter = new AuditFormatterUnauditedUnitAssistantSettings();
            var empty = new Dictionary<string, string>();
            var off = new Dictionary<string, string> { [Key] = "False", ["Unknown"] = "1" };
            var on = new Dictionary<string, string> { [Key] = "True", ["Unknown"] = "2" };

            // The side where the key is missing is reported as an empty string.
            var added = Audit(formatter, empty, on).Single();
            Assert.Equal((Key, "", "True"), (added.ValueEx, added.OldValue, added.NewValue));
            var removed = Audit(formatter, off, empty).Single();
            Assert.Equal((Key, "False", ""), (removed.ValueEx, removed.OldValue, removed.NewValue));
            var modified = Audit(formatter, off, on).Single();
            Assert.Equal((Key, "False", "True"), (modified.ValueEx, modified.OldValue, modified.NewValue));
            // Identical dictionaries produce no rows.
            Assert.Empty(Audit(formatter, off, off));

            // The other formatter reports only the unknown key and skips the known one.
            Assert.Equal("Unknown", Audit(new AuditFormatterUnknownUnitAssistantSettings(), off, on).Single().ValueEx);
        }

        private sealed class Facade : UnitAssistantFacade
        {
            public Facade(FakeProxy proxy) : base(proxy)
            {
            }

            /// <summary>
            /// Reads the token from whichever cancellation source is current at the time of the
            /// call.
            /// </summary>
            public CancellationToken Token => RoleOfflineCts.Token;
        }

        [Fact]
        public void Facade_SwapsItsTokenWhenTheRoleGoesOffline()
        {
            var proxy = new FakeProxy();
            using var facade = new Facade(proxy);
            var first = facade.Token;

            // NotRunning cancels the current source and replaces it, so facade.Token now comes
            // from a fresh, uncancelled source.
            proxy.SetRunning(proxy.UnitAssistantId, RunningState.NotRunning);
            var second = facade.Token;
            Assert.True(first.IsCancellationRequested);
            Assert.False(second.IsCancellationRequested);

            // Going back to Running neither swaps nor cancels the token.
            proxy.SetRunning(proxy.UnitAssistantId, RunningState.Running);
            Assert.Equal(second, facade.Token);
            Assert.False(second.IsCancellationRequested);
        }

        [Fact]
        public void GConfig_FallsBackToTheDefaultModules()
        {
            // The test expects four default modules: the first disabled, the second naming the
            // maintenance module type, and the third invalid. It also expects legacy modules to be
            // off.
            var modules = UnitAssistantGConfig.Current.ModuleInfos;

            Assert.Equal(4, modules.Count);
            Assert.False(modules[0].IsEnabled);
            Assert.Equal("Lantedor.UnitAssistant.Maintenance.MaintenanceModule", modules[1].TypeName);
            Assert.False(modules[2].IsValid());
            Assert.False(UnitAssistantGConfig.Current.UseLegacyModules);
        }
    }
}
