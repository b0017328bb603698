using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Lantedor.AccessControl.Extensions
{
    /// <summary>
    /// Health report of one unit; VerificationResults defaults to an empty sequence, so readers
    /// never get null unless a caller sets it.
    /// </summary>
    public class UnitHealthReport
    {
        /// <summary>
        /// Returns an ordered collection of verification results
        /// </summary>
        public IEnumerable<VerificationResultItem> VerificationResults {get; set;} = Enumerable.Empty<VerificationResultItem>();

        /// <summary>
        /// Immutable record: every property is set only through the constructor.
        /// </summary>
        public class VerificationResultItem
        {
            /// <summary>
            /// The members are ordered by severity, 0 to 2, so a higher value is a worse result.
            /// </summary>
            public enum VerificationResult
            {
                /// <summary>
                /// The verification test succeeded
                /// </summary>
                Passed = 0,
                /// <summary>
                /// The verification succeeded, but with warnings. (i.e. Reached the allotted maximum allowed retries)
                /// </summary>
                PassedWithWarnings = 1,
                /// <summary>
                /// The verification test failed
                /// </summary>
                Failed = 2
            }

            /// <summary>
            /// Returns the UTC timestamp of the verification result
            /// </summary>
            public DateTime TimestampUtc {get;}

            /// <summary>
            /// Maps a failure condition to a result: true gives Failed and false gives Passed. It
            /// never yields PassedWithWarnings.
            /// </summary>
            public static VerificationResult FailIf(bool r)
            {
                return r ? VerificationResult.Failed : VerificationResult.Passed;
            }

            /// <summary>
            /// Like FailIf, but true gives PassedWithWarnings, so the check still counts as passed.
            /// </summary>
            public static VerificationResult WarnIf(bool r)
            {
                return r ? VerificationResult.PassedWithWarnings : VerificationResult.Passed;
            }

            /// <summary>
            /// Returns the result statis of the verification result
            /// </summary>
            public VerificationResult Result {get;}

            /// <summary>
            /// Returns a short description indicating the verification result type.
            /// </summary>
            public object Description {get;}

            /// <summary>
            /// Returns a short description indicating verification result detail
            /// </summary>
            public object Details {get;}

            /// <summary>
            /// An array of objects to be passed as parameters to the detail string.
            /// </summary>
            /// <remarks>
            /// Setting this value instead of passing pre-formatted details to the <see cref="Details"/> field of the <see cref="VerificationResultItem"/> is the preferred way of doing things
            /// since this will allow for localisation of the report to the screen's current language.
            /// </remarks>
            public object[] DetailsParameters {get;}

            /// <summary>
            /// Parameter names match the property names, so the this. qualifier is needed on every
            /// assignment. DetailsParameters may be null; nothing here checks it.
            /// </summary>
            public VerificationResultItem(DateTime TimestampUtc, VerificationResult Result, object Description, object Details, object[] DetailsParameters)
            {
                this.Result = Result;
                this.Description = Description;
                this.Details = Details;
                this.DetailsParameters = DetailsParameters;
                this.TimestampUtc = TimestampUtc;
            }
        }
    }
}

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Optional capability a unit extension implements to expose a health report.
    /// </summary>
    public interface IProvideUnitHealthReport
    {
        AccessControl.Extensions.UnitHealthReport GetUnitHealthReport();
    }
}
