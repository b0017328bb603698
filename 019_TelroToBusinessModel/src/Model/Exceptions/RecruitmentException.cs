/*
 * Wraps a recruitment failure, keeping the typed error and using its message as the exception
 * message.
 */
using System;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Common.Models;

namespace TelroTo.Business.Model.Exceptions
{
    /// <summary>
    /// Recruiting a machine failed; Error tells why.
    /// </summary>
    public class RecruitmentException : Exception
    {
        /// <summary>
        /// A null error gives a null message.
        /// </summary>
        public RecruitmentException(Error<RecruitmentErrorCodes> error, Exception innerException)
            : base(error?.Message, innerException)
        {
            Error = error;
        }

        public Error<RecruitmentErrorCodes> Error { get; }
    }
}
