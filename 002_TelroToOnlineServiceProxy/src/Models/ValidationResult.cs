/*
 * Holds a coded validation message and its kind; the nested enum numbers error, warning and
 * information as 1, 2 and 3.
 */
using System;
using System.Resources;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Helpers;
using Newtonsoft.Json;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class ValidationResult
    {
        public int Code { get; set; }
        public string Message { get; set; }

        public MessageType Type { get; set; }

        public enum MessageType
        {
            Error = 1,
            Warning = 2,
            Information = 3
        }
    }
}
