using System;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates.Attributes
{
    /// <summary>
    /// Attribute containing the supported <see cref="UpdateType"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UpdateTypeAttribute : Attribute
    {
        /// <summary>
        /// The supported <see cref="UpdateType"/>.
        /// </summary>
        public UpdateType[]? Types { get; set; }
    }

}
