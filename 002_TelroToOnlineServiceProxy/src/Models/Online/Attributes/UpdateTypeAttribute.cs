/*
 * Attribute for classes only; UpdateConverter reads its Types to choose which Update subclass a
 * JSON Type value becomes.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Updates;
using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UpdateTypeAttribute : Attribute
    {
        public UpdateType[] Types { get; set; }
    }
}
