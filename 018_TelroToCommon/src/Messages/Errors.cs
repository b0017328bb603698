namespace TelroTo.Common.Messages
{
    /// <summary>
    /// Error codes of the machine (approve, reject, reset) requests on the main update service.
    /// They are compared with error codes as numbers, so they keep fixed values.
    /// </summary>
    public enum Errors
    {
        UnableToFindMachine = 100,
        NoMachineConnectedForThisSession = 101,
        FailedToProcessWebServerRequest = 102
    }
}
