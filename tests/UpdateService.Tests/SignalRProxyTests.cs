/*
 * Checks how pushed master messages are parsed and mapped, using only JSON strings and the shared
 * Mapping.Helper, with no service running. One test follows an update message through
 * deserializing and mapping, another an enrollment message, and a theory feeds inputs that must
 * fail to parse.
 */
using System;
using System.Linq;

using Newtonsoft.Json;
using Xunit;

using AM = TelroTo.Business.Model.MasterMessages;
using SM = TelroTo.Business.SignalRProxy.Models;

namespace UpdateService.Tests
{
    /// <summary>
    /// The messages the master pushes over SignalR: MessageConverter picks the message type from
    /// its [MessageId], UpdateConverter the update type from its ClassName, and the profile keeps
    /// both types when mapping to the business messages.
    /// </summary>
    public class SignalRProxyTests
    {
        [Fact]
        public void UpdateMessageAndItsUpdatesKeepTheirTypesThroughTheMapping()
        {
            // The first update's ClassName is lower case and the second's is not, so the asserts
            // below show that the name matches the update type either way.
            var json = "{\"Id\":\"f2cd3392-b61e-4c07-b97f-6eab3f378eff\",\"RequestId\":\"" + Guid.Empty + "\",\"Updates\":[{\"ClassName\":\"installupdate\",\"Id\":3},{\"ClassName\":\"DownloadUpdate\",\"Id\":4}]}";

            // Deserializing as the base SM.Message must still produce the concrete
            // SM.UpdateMessage, or IsType fails here before the mapping is tried.
            var message = Assert.IsType<SM.UpdateMessage>(JsonConvert.DeserializeObject<SM.Message>(json));
            var mapped = Assert.IsType<AM.UpdateMessage>(Mapping.Helper.Map<SM.Message, AM.Message>(message));

            Assert.IsType<SM.InstallUpdate>(message.Updates[0]);
            // Mapping must keep each update's concrete type and order, not fall back to a common
            // base type.
            Assert.Equal(new[] { typeof(AM.InstallUpdate), typeof(AM.DownloadUpdate) }, mapped.Updates.Select(x => x.GetType()));
            Assert.Equal(new[] { 3, 4 }, mapped.Updates.Select(x => x.Id));
        }

        [Fact]
        public void ApprovedEnrollmentBecomesEnrolled()
        {
            // The numeric EnrollmentState in this JSON must come out as the business model's
            // Enrolled once mapped.
            var json = "{\"Id\":\"D5990773-8A1D-4554-9DB4-5FC5A5F5EA68\",\"EnrollmentState\":2}";

            var message = Mapping.Helper.Map<SM.Message, AM.Message>(JsonConvert.DeserializeObject<SM.Message>(json));

            Assert.Equal(TelroTo.Business.Model.SlaveEnrollmentState.Enrolled, Assert.IsType<AM.EnrollmentStateMessage>(message).EnrollmentState);
        }

        /// <summary>
        /// Each input is expected to throw InvalidOperationException while deserializing, rather
        /// than giving back a message or update of some default type.
        /// </summary>
        [Theory]
        [InlineData("{\"RequestId\":\"" + "00000000-0000-0000-0000-000000000000" + "\"}")]
        [InlineData("{\"Id\":\"00000000-0000-0000-0000-000000000001\"}")]
        [InlineData("{\"Id\":\"f2cd3392-b61e-4c07-b97f-6eab3f378eff\",\"Updates\":[{\"ClassName\":\"Toaster\",\"Id\":3}]}")]
        public void MessageOrUpdateOfNoKnownTypeIsRefused(string json)
        {
            Assert.Throws<InvalidOperationException>(() => JsonConvert.DeserializeObject<SM.Message>(json));
        }
    }
}
