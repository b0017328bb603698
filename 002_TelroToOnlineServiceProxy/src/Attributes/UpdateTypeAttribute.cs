/*
 * Marks an Update subclass with the UpdateType values that UpdateConverter maps to that subclass.
 */
using System;
using TelroTo.OnlineServiceProxy.Models.Updates;

namespace TelroTo.OnlineServiceProxy.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class UpdateTypeAttribute : Attribute
    {
        public UpdateType[] Types { get; set; }
    }
}
