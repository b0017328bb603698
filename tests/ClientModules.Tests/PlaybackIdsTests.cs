/*
 * Tests the typed identifiers GuidId<T> and StringId<T> for equality, ordering, conversions to and
 * from Guid and string, and the non-generic CompareTo. It also checks that these identifiers
 * survive the DataContractSerializer and how RehydrationComparer decides that two rehydrations are
 * equal. RoundTrip writes a value to a memory stream and reads it back with the same serializer.
 * Rehydration and OtherRehydration are bare IRehydration classes used to check the comparer's type
 * test.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Lantedor.Playback;
using Lantedor.Playback.Interfaces;
using Lantedor.Playback.Interfaces.CloudArchives;
using Lantedor.Playback.Interfaces.Services;
using Xunit;

namespace ClientModules.Tests
{
    public class PlaybackIdsTests
    {
        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // The stream must be rewound after writing, or ReadObject would start at the end
                // and find nothing.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void GuidId_EqualsAndOrdersByItsGuid()
        {
            var guid = Guid.NewGuid();
            // Two ids cast from the same Guid are equal, while a newly generated one is not.
            Assert.True((GuidId<CameraId>)guid == (GuidId<CameraId>)guid);
            Assert.False((GuidId<CameraId>)guid == GuidId<CameraId>.NewGuid());
            Assert.Equal(GuidId<CameraId>.Empty, default(GuidId<CameraId>));
            // ToString prefixes the Guid with the tag type's name, for example "CameraId:"
            // followed by the Guid.
            Assert.Equal($"CameraId:{guid}", ((GuidId<CameraId>)guid).ToString());

            // Ids built from Guids ...02 and ...01 sort by their Guid, so ...01 must come first.
            var ids = new[] { new Guid("00000000-0000-0000-0000-000000000002"), new Guid("00000000-0000-0000-0000-000000000001") }
                .Select(g => (GuidId<CameraId>)g).OrderBy(i => i).ToList();
            Assert.Equal(new Guid("00000000-0000-0000-0000-000000000001"), (Guid)ids[0]);
        }

        [Fact]
        public void GuidId_CompareToObject_NullSortsFirst_WrongTypeThrows()
        {
            IComparable id = GuidId<CameraId>.NewGuid();
            // A result of 1 against null means any id sorts after null.
            Assert.Equal(1, id.CompareTo(null));
            // An id with a different tag type cannot be compared and throws ArgumentException.
            Assert.Throws<ArgumentException>(() => id.CompareTo(GuidId<AgentId>.NewGuid()));
            // A null nullable id converts to a null Guid? rather than to Guid.Empty.
            Assert.Null((Guid?)(GuidId<CameraId>?)null);
        }

        [Fact]
        public void GuidId_FromNullableGuid_KeepsNullAndValue()
        {
            var guid = Guid.NewGuid();
            // The conversion from Guid? keeps null as null and wraps a value as the same id a
            // plain cast gives.
            Assert.Null((GuidId<CameraId>?)(Guid?)null);
            Assert.Equal((GuidId<CameraId>)guid, (GuidId<CameraId>?)(Guid?)guid);
        }

        [Fact]
        public void StringId_TreatsDefaultAsEmpty_AndRejectsNull()
        {
            Assert.Equal(StringId<StreamId>.Empty, default(StringId<StreamId>));
            // The default StringId converts to an empty string, not to null.
            Assert.Equal(string.Empty, (string)default(StringId<StreamId>));
            // Casting a null string to a StringId throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => (StringId<StreamId>)(string)null);
            // Equality is case-sensitive, so "b" and "B" differ.
            Assert.True((StringId<StreamId>)"b" != (StringId<StreamId>)"B");
            Assert.True(((StringId<StreamId>)"a").CompareTo((StringId<StreamId>)"b") < 0);
        }

        [Fact]
        public void StringId_CompareToObject_NullSortsFirst_WrongTypeThrows()
        {
            IComparable id = (StringId<StreamId>)"a";
            Assert.Equal(1, id.CompareTo(null));
            // A plain string with the same text is not a StringId, so the comparison throws.
            Assert.Throws<ArgumentException>(() => id.CompareTo("a"));
        }

        [Fact]
        public void TypedIds_SurviveADataContractRoundTrip()
        {
            var guidId = GuidId<StreamGroupId>.NewGuid();
            var stringId = (StringId<StreamId>)"stream-7";
            Assert.Equal(guidId, RoundTrip(guidId));
            Assert.Equal(stringId, RoundTrip(stringId));

            // Only AgentId and ServerId are compared after the round trip; the RoleId is not
            // checked.
            var configuration = new AgentConfiguration(GuidId<RoleId>.NewGuid(), GuidId<AgentId>.NewGuid(), GuidId<ServerId>.NewGuid());
            var copy = RoundTrip(configuration);
            Assert.Equal(configuration.AgentId, copy.AgentId);
            Assert.Equal(configuration.ServerId, copy.ServerId);
        }

        private class Rehydration : IRehydration
        {
            public GuidId<CameraId> CameraId { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public DateTime ExpectedBefore { get; set; }
            public DateTime RequestTime { get; set; }
            public DateTime RehydrationStarted { get; set; }
            public string Message { get; set; }
            public RehydrationState State { get; set; }
        }

        /// <summary>
        /// Adds nothing, so its instances differ from Rehydration only in their runtime type.
        /// </summary>
        private class OtherRehydration : Rehydration
        {
        }

        [Fact]
        public void RehydrationComparer_MatchesOnCameraAndRange_OfTheSameType()
        {
            var comparer = new RehydrationComparer();
            var camera = GuidId<CameraId>.NewGuid();
            var start = new DateTime(2024, 1, 1);
            // a and b differ in Message and State but share the camera and time range, which is
            // all the comparer is expected to weigh. They must therefore be equal and hash alike.
            var a = new Rehydration { CameraId = camera, StartTime = start, EndTime = start.AddHours(1), Message = "a", State = RehydrationState.Error };
            var b = new Rehydration { CameraId = camera, StartTime = start, EndTime = start.AddHours(1), Message = "b" };

            Assert.True(comparer.Equals(a, b));
            Assert.Equal(comparer.GetHashCode(a), comparer.GetHashCode(b));
            // Same camera and start, but an end one hour later is enough to make the two unequal.
            Assert.False(comparer.Equals(a, new Rehydration { CameraId = camera, StartTime = start, EndTime = start.AddHours(2) }));
            // Identical data in a subclass instance is still unequal, so the comparer also checks
            // the runtime type.
            Assert.False(comparer.Equals(a, new OtherRehydration { CameraId = camera, StartTime = start, EndTime = start.AddHours(1) }));
        }
    }
}
