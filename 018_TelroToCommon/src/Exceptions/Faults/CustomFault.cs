namespace TelroTo.Common.Exceptions.Faults
{
    /// <summary>
    /// The message of a failure, shown to the user.
    /// </summary>
    public class CustomFault
    {
        public CustomFault(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
