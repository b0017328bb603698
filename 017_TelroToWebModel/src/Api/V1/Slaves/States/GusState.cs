using System;
using System.Text;

namespace TelroTo.Web.Model.Api.V1.Slaves.States
{
    /// <summary>
    /// Contains Gus internal state information.
    /// </summary>
    public class GusState
    {
        #region Properties

        /// <summary>
        /// Current GUS update state.
        /// </summary>
        public UpdateServiceState UpdateState { get; set; }

        /// <summary>
        /// Gus version.
        /// </summary>
        public string? Version { get; set; }

        #endregion

        #region Overrides of Object

        /// <inheritdoc />
        public override string ToString()
        {
            // Gives one "Name=value" line for each property, with a trailing newline.
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine($"{nameof(UpdateState)}={UpdateState}");
            // A null Version prints as an empty value after the equals sign.
            stringBuilder.AppendLine($"Version={Version}");

            return stringBuilder.ToString();
        }

        #endregion
    }
}
