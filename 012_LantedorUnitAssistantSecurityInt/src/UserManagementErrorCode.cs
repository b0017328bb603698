namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    /// <summary>
    /// Outcome of a user-management operation, carried by responses and by UserManagementException.
    /// </summary>
    public enum UserManagementErrorCode
    {
        Success,
        UnexpectedError,
        RequestFailed,
        ProxyError,
        Timeout,
        Unauthorized,
        NotSecure,
        NotSupported,
        OperationAlreadyPending,
        UnitOffline,
        UnitNotFound,
        AccountBlocked,
        UnitAlreadyOnline
    }
}
