using System;
using System.Runtime.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.Diagnostic;

namespace Lantedor.Archiver.Common.HealthMonitoring
{
    /// <summary>
    /// DataContract containing the properties which are indended to be sent through WCF to other applications
    /// connected to the agent (namely Sentinel applications and router.
    /// 
    /// Since it's a DataContract, all properties tagged with the DataMember attribute will
    /// be serialized. The private members tagged with the DataMember attribute will always be sent across
    /// the network, if you don't wish some properties to be serialized, don't give the DataMember attribute to them
    /// </summary>
    [DataContract]
    public class HealthMessage
    {
        /// <summary>
        /// The id of the agent that sent the health message
        /// </summary>
        [DataMember]
        public Guid AgentId { get; set; }

        /// <summary>
        /// The context of the health message. The context can be anything you want and is used 
        /// mostly to give insights on the context in which the health message was created.
        /// </summary>
        [DataMember]
        public string Context { get; set; }

        /// <summary>
        /// The detailed data of the health message. This is intended to give more information
        /// than the message alone, but on the other hand, it's not "human readable".
        /// Users don't need to know that the context or message are not up-to-date, but they need to know
        /// that the Authentication Service is down, and I could put a more detailed error (such as a stack trace)
        /// in here
        /// </summary>
        [DataMember]
        public string Details { get; set; }

        /// <summary>
        /// The "human readable" message for the health message. You want to put the information you want users 
        /// to see here.
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// The severity of the health message. Use this to set how "grave" the message is to users.
        /// </summary>
        [DataMember]
        public DisplayStatus Severity { get; set; }

        /// <summary>
        /// The default constructor
        /// </summary>
        /// <param name="context">Contextual data</param>
        /// <param name="message">Human readable message</param>
        public HealthMessage(string context, string message)
        {
            Context = context;
            Message = message;
        }

        /// <summary>
        /// Creates a HealthMessage with an Error status severity
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static HealthMessage Error(string context, string message, Exception exception)
        {
            // When exception is null, Details is the empty string rather than null.
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Error,
                Details = exception != null ? exception.ToString() : string.Empty
            };
        }

        /// <summary>
        /// Creates a HealthMessage with an Error status severity for the specified agent
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static HealthMessage Error(string context, string message, Exception exception, Guid agentId)
        {
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Error,
                Details = exception != null ? exception.ToString() : string.Empty,
                AgentId = agentId
            };
        }

        /// <summary>
        /// Creates a HealthMessage with an invisible status severity
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <param name="agentId"></param>
        /// <returns></returns>
        public static HealthMessage NotVisible(string context, string message, Guid agentId = new Guid())
        {
            // The default agentId is Guid.Empty, which here means no specific agent.
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.NotVisible,
                AgentId = agentId
            };
        }

        /// <summary>
        /// Creates a HealthMessage with a Success severity
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static HealthMessage Success(string context, string message)
        {
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Success
            };
        }

        /// <summary>
        /// Success severity tagged with the reporting agent's id. Details is not set, so it stays
        /// null.
        /// </summary>
        public static HealthMessage Success(string context, string message, Guid agentId)
        {
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Success,
                AgentId = agentId
            };
        }

        /// <summary>
        /// Creates a HealthMessage with a Warning Severity
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static HealthMessage Warning(string context, string message)
        {
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Warning
            };
        }

        /// <summary>
        /// Creates a HealthMessage with a Warning Severity for the specified agent
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static HealthMessage Warning(string context, string message, Guid agentId)
        {
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Warning,
                AgentId = agentId
            };
        }

        /// <summary>
        /// Warning severity carrying the exception text in Details, or the empty string when
        /// exception is null.
        /// </summary>
        public static HealthMessage Warning(string context, string message, Exception exception)
        {
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Warning,
                Details = exception != null ? exception.ToString() : string.Empty
            };
        }

        /// <summary>
        /// Like the overload above, with the reporting agent's id added.
        /// </summary>
        public static HealthMessage Warning(string context, string message, Exception exception, Guid agentId)
        {
            return new HealthMessage(context, message)
            {
                Severity = DisplayStatus.Warning,
                Details = exception != null ? exception.ToString() : string.Empty,
                AgentId = agentId
            };
        }

        /// <summary>
        /// Converts a HealthMessage to a human-readable string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Details and AgentId are left out of this text. Null Context or Message are shown as
            // <null>.
            return string.Format("Context: {0}, Message: {1}, Severity: {2}", Context ?? "<null>", Message ?? "<null>", Severity);
        }

        /// <summary>
        /// Converts a HealthMessage to a DiagnosticLogItem
        /// used to show a HealthMessage in 'Test Actions'
        /// </summary>
        /// <param name="healthMessage"></param>
        /// <returns></returns>
        public static implicit operator DiagnosticLogItem(HealthMessage healthMessage)
        {
            string message = healthMessage.Message;
            string details = healthMessage.Details;
            // Any severity not listed below maps to Succeeded by this default.
            Result result = Result.Succeeded;

            switch (healthMessage.Severity)
            {
                case DisplayStatus.Error:
                    result = Result.Failed;
                    break;

                case DisplayStatus.Warning:
                    result = Result.Warning;
                    break;

                case DisplayStatus.Success:
                // NotVisible messages count as succeeded in the diagnostic log.
                case DisplayStatus.NotVisible:
                    result = Result.Succeeded;
                    break;
            }

            return new DiagnosticLogItem(message, result, details);
        }
    }
}
