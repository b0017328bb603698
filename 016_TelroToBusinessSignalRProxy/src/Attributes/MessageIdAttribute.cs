/*
 * Marks a Message subclass with the Id string that MessageConverter matches incoming JSON against.
 */
using System;

namespace TelroTo.Business.SignalRProxy.Attributes
{
    public class MessageIdAttribute : Attribute
    {
        public string Id { get; }

        public MessageIdAttribute(string id)
        {
            Id = id;
        }
    }
}
