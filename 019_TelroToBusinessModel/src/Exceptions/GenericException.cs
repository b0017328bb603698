using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Models;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// A request of the update service failed with the errors listed, each with its code.
    /// </summary>
    public class GenericException : Exception
    {
        public GenericException(IEnumerable<Error<int>> responseErrors, string message = null, Exception innerException = null)
            : base(message, innerException)
        {
            ResponseErrors = responseErrors ?? Enumerable.Empty<Error<int>>();
        }

        public IEnumerable<Error<int>> ResponseErrors { get; }
    }
}
