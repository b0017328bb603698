using System.Globalization;
using System.Resources;

namespace TelroTo.Common.Resources
{
    /// <summary>
    /// The texts of the update service (CommonResources.resx), in the culture of the current
    /// thread unless <see cref="Culture"/> is set.
    /// </summary>
    public static class CommonResources
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("TelroTo.Common.Resources.CommonResources", typeof(CommonResources).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string CannotConnectToServer => ResourceManager.GetString(nameof(CannotConnectToServer), Culture);
        public static string ForbiddenTargetNotAvailableToOtherPeers => ResourceManager.GetString(nameof(ForbiddenTargetNotAvailableToOtherPeers), Culture);
        public static string OnlineGpackSizeValidationConnectionFailed => ResourceManager.GetString(nameof(OnlineGpackSizeValidationConnectionFailed), Culture);
        public static string OnlineGpackSizeValidationFailed => ResourceManager.GetString(nameof(OnlineGpackSizeValidationFailed), Culture);
        public static string PeerRequestFailed => ResourceManager.GetString(nameof(PeerRequestFailed), Culture);
        public static string STE_BAD_REQUEST_TO_MACHINE => ResourceManager.GetString(nameof(STE_BAD_REQUEST_TO_MACHINE), Culture);
        public static string STE_CONFIG_TOOL_CREDENTIALS_VALIDATION_FAILED => ResourceManager.GetString(nameof(STE_CONFIG_TOOL_CREDENTIALS_VALIDATION_FAILED), Culture);
        public static string STE_CONTAINER_ARGUMENT_EXCEPTION => ResourceManager.GetString(nameof(STE_CONTAINER_ARGUMENT_EXCEPTION), Culture);
        public static string STE_ERROR_INVALID_REQUEST => ResourceManager.GetString(nameof(STE_ERROR_INVALID_REQUEST), Culture);
        public static string STE_ERROR_UNABLE_TO_FIND_MACHINE => ResourceManager.GetString(nameof(STE_ERROR_UNABLE_TO_FIND_MACHINE), Culture);
        public static string STE_EXTERNAL_PROXY_SET_CLIENT_HEADER => ResourceManager.GetString(nameof(STE_EXTERNAL_PROXY_SET_CLIENT_HEADER), Culture);
        public static string STE_FAILURE_CANNOT_EXECUTE_REQUEST => ResourceManager.GetString(nameof(STE_FAILURE_CANNOT_EXECUTE_REQUEST), Culture);
        public static string STE_FORBIDDEN_TARGET_NOT_AVAILABLE_TO_OTHER_PEERS => ResourceManager.GetString(nameof(STE_FORBIDDEN_TARGET_NOT_AVAILABLE_TO_OTHER_PEERS), Culture);
        public static string STE_GUS_UNABLE_TO_LOAD_PAGE => ResourceManager.GetString(nameof(STE_GUS_UNABLE_TO_LOAD_PAGE), Culture);
        public static string STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE => ResourceManager.GetString(nameof(STE_INVALID_DOMAIN_USER_CREDENTIALS_ON_MACHINE), Culture);
        public static string STE_LABEL_CONNECTED => ResourceManager.GetString(nameof(STE_LABEL_CONNECTED), Culture);
        public static string STE_LABEL_DISCONNECTED => ResourceManager.GetString(nameof(STE_LABEL_DISCONNECTED), Culture);
        public static string STE_LOG_ATTEMPTING_TO_UPDATE_CERTIFICATE_ON_MAIN => ResourceManager.GetString(nameof(STE_LOG_ATTEMPTING_TO_UPDATE_CERTIFICATE_ON_MAIN), Culture);
        public static string STE_LOG_CERTIFICATE_BINDING_RETRY => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_BINDING_RETRY), Culture);
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BE_DELETED => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_COULD_NOT_BE_DELETED), Culture);
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BE_UPDATED => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_COULD_NOT_BE_UPDATED), Culture);
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS), Culture);
        public static string STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS_MISSING_USER => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_COULD_NOT_BINDED_HTTPS_MISSING_USER), Culture);
        public static string STE_LOG_CERTIFICATE_NOT_FOUND_GENERATING_NEW_CERTIFICATE => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_NOT_FOUND_GENERATING_NEW_CERTIFICATE), Culture);
        public static string STE_LOG_CERTIFICATE_WAS_GENERATED => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_WAS_GENERATED), Culture);
        public static string STE_LOG_CERTIFICATE_WAS_NOT_GENERATED => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATE_WAS_NOT_GENERATED), Culture);
        public static string STE_LOG_CERTIFICATIE_WAS_BINDED_ON_HTTPS_PORT => ResourceManager.GetString(nameof(STE_LOG_CERTIFICATIE_WAS_BINDED_ON_HTTPS_PORT), Culture);
        public static string STE_LOG_DISPOSING_MAIN_SIGNALR_CONNECTION => ResourceManager.GetString(nameof(STE_LOG_DISPOSING_MAIN_SIGNALR_CONNECTION), Culture);
        public static string STE_LOG_DOWNLOAD_CENTER_ENDPOINT_FAILED => ResourceManager.GetString(nameof(STE_LOG_DOWNLOAD_CENTER_ENDPOINT_FAILED), Culture);
        public static string STE_LOG_ERROR_AUTO_ENROLL => ResourceManager.GetString(nameof(STE_LOG_ERROR_AUTO_ENROLL), Culture);
        public static string STE_LOG_ERROR_AUTO_ONLINE_CHECK => ResourceManager.GetString(nameof(STE_LOG_ERROR_AUTO_ONLINE_CHECK), Culture);
        public static string STE_LOG_FAILED_TO_DISCONNECT_MAIN_SIGNALR_CONNECTION => ResourceManager.GetString(nameof(STE_LOG_FAILED_TO_DISCONNECT_MAIN_SIGNALR_CONNECTION), Culture);
        public static string STE_LOG_FAILED_TO_DOWNLOAD_FILE => ResourceManager.GetString(nameof(STE_LOG_FAILED_TO_DOWNLOAD_FILE), Culture);
        public static string STE_LOG_FAILED_TO_START_MAIN_SIGNALR_CONNECTION => ResourceManager.GetString(nameof(STE_LOG_FAILED_TO_START_MAIN_SIGNALR_CONNECTION), Culture);
        public static string STE_LOG_FIRST_CHECK_FOR_UPDATE_SCHEDULED => ResourceManager.GetString(nameof(STE_LOG_FIRST_CHECK_FOR_UPDATE_SCHEDULED), Culture);
        public static string STE_LOG_FIRST_ENROLL_SCHEDULED => ResourceManager.GetString(nameof(STE_LOG_FIRST_ENROLL_SCHEDULED), Culture);
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_CLOSED => ResourceManager.GetString(nameof(STE_LOG_MAIN_SIGNALR_CONNECTION_CLOSED), Culture);
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_ERROR => ResourceManager.GetString(nameof(STE_LOG_MAIN_SIGNALR_CONNECTION_ERROR), Culture);
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_MESSAGE_RECEIVED => ResourceManager.GetString(nameof(STE_LOG_MAIN_SIGNALR_CONNECTION_MESSAGE_RECEIVED), Culture);
        public static string STE_LOG_MAIN_SIGNALR_CONNECTION_STATE_CHANGE => ResourceManager.GetString(nameof(STE_LOG_MAIN_SIGNALR_CONNECTION_STATE_CHANGE), Culture);
        public static string STE_LOG_UPDATE_SERVICE_ENDPOINT_FAILED => ResourceManager.GetString(nameof(STE_LOG_UPDATE_SERVICE_ENDPOINT_FAILED), Culture);
        public static string STE_MAIN_GUS_REQUIRES_UPDATE => ResourceManager.GetString(nameof(STE_MAIN_GUS_REQUIRES_UPDATE), Culture);
        public static string STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS => ResourceManager.GetString(nameof(STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS), Culture);
        public static string STE_MESSAGE_AUTHENTICATION_SC_GUS_INTEGRATION_IS_DISABLED => ResourceManager.GetString(nameof(STE_MESSAGE_AUTHENTICATION_SC_GUS_INTEGRATION_IS_DISABLED), Culture);
        public static string STE_MESSAGE_AUTHENTICATION_UNSUPPORTED_GRANT_TYPE => ResourceManager.GetString(nameof(STE_MESSAGE_AUTHENTICATION_UNSUPPORTED_GRANT_TYPE), Culture);
        public static string STE_MESSAGE_FAILED_CHANGE_PASSWORD => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_CHANGE_PASSWORD), Culture);
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_APPROVE_MACHINE), Culture);
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_ALREADY_ENROLLED => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_ALREADY_ENROLLED), Culture);
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_INVALID_CERTIFICATE => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_INVALID_CERTIFICATE), Culture);
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_NOT_CONNECTED => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_NOT_CONNECTED), Culture);
        public static string STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_REJECTED => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_APPROVE_MACHINE_REJECTED), Culture);
        public static string STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_NEWPASSWORD_MISMATCH), Culture);
        public static string STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_CHANGE_GUS_PASSWORD_WRONG_PASSWORD), Culture);
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_ENROLLMENT => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_INITIALIZE_ENROLLMENT), Culture);
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET), Culture);
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE), Culture);
        public static string STE_MESSAGE_FAILED_TO_INITIALIZE_PASSWORD => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_INITIALIZE_PASSWORD), Culture);
        public static string STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_ON_MASTER => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_PROCESS_MACHINE_REQUEST_ON_MASTER), Culture);
        public static string STE_MESSAGE_FAILED_TO_REJECT_MACHINE => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_REJECT_MACHINE), Culture);
        public static string STE_MESSAGE_FAILED_TO_REJECT_MACHINE_ALREADY_REJECTED => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_REJECT_MACHINE_ALREADY_REJECTED), Culture);
        public static string STE_MESSAGE_FAILED_TO_RESET_MACHINE => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_RESET_MACHINE), Culture);
        public static string STE_MESSAGE_FAILED_TO_UPDATE_SLAVES => ResourceManager.GetString(nameof(STE_MESSAGE_FAILED_TO_UPDATE_SLAVES), Culture);
        public static string STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH => ResourceManager.GetString(nameof(STE_MESSAGE_GUS_PASSWORD_POLICY_MINIMUM_LENGTH), Culture);
        public static string STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD => ResourceManager.GetString(nameof(STE_MESSAGE_GUS_PASSWORD_POLICY_USE_DIFFERENT_PASSWORD), Culture);
        public static string STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS => ResourceManager.GetString(nameof(STE_MESSAGE_GUS_PASSWORD_POLICY_VALID_CHARACTERS), Culture);
        public static string STE_MESSAGE_INVALID_CONFIG_TOOL_USER => ResourceManager.GetString(nameof(STE_MESSAGE_INVALID_CONFIG_TOOL_USER), Culture);
        public static string STE_MESSAGE_INVALID_WINDOWS_USER => ResourceManager.GetString(nameof(STE_MESSAGE_INVALID_WINDOWS_USER), Culture);
        public static string STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED => ResourceManager.GetString(nameof(STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED), Culture);
        public static string STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_SERVER_ERROR => ResourceManager.GetString(nameof(STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_SERVER_ERROR), Culture);
        public static string STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_TRY_AGAIN => ResourceManager.GetString(nameof(STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED_TRY_AGAIN), Culture);
        public static string STE_MESSAGE_SYSTEM_VERIFICATION_CAN_ONLY_OCCUR_ON_MAIN_GUS => ResourceManager.GetString(nameof(STE_MESSAGE_SYSTEM_VERIFICATION_CAN_ONLY_OCCUR_ON_MAIN_GUS), Culture);
        public static string STE_MESSAGE_SYSTEM_VERIFICATION_NEVER_OCCURRED => ResourceManager.GetString(nameof(STE_MESSAGE_SYSTEM_VERIFICATION_NEVER_OCCURRED), Culture);
        public static string STE_MESSAGE_SYSTEM_VERIFIED_SUCCESSFULLY => ResourceManager.GetString(nameof(STE_MESSAGE_SYSTEM_VERIFIED_SUCCESSFULLY), Culture);
        public static string STE_MESSAGE_INVALID_FOLDER_PATH => ResourceManager.GetString(nameof(STE_MESSAGE_INVALID_FOLDER_PATH), Culture);
        public static string STE_MESSAGE_INVALID_PORT => ResourceManager.GetString(nameof(STE_MESSAGE_INVALID_PORT), Culture);
        public static string STE_MESSAGE_INVALID_WEB_PROXY_ADDRESS => ResourceManager.GetString(nameof(STE_MESSAGE_INVALID_WEB_PROXY_ADDRESS), Culture);
        public static string STE_NOT_AVAILABLE => ResourceManager.GetString(nameof(STE_NOT_AVAILABLE), Culture);
        public static string STE_SUCCESFULLY_RECRUITED_THIS_MACHINE => ResourceManager.GetString(nameof(STE_SUCCESFULLY_RECRUITED_THIS_MACHINE), Culture);
        public static string STE_TOKEN_MISSING => ResourceManager.GetString(nameof(STE_TOKEN_MISSING), Culture);
        public static string STE_UNABLE_TO_ENROLL_MACHINE_GUS_UPDATE_REQUIRED => ResourceManager.GetString(nameof(STE_UNABLE_TO_ENROLL_MACHINE_GUS_UPDATE_REQUIRED), Culture);
        public static string STE_UNABLE_TO_REACH_THIS_MACHINE => ResourceManager.GetString(nameof(STE_UNABLE_TO_REACH_THIS_MACHINE), Culture);
        public static string STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED => ResourceManager.GetString(nameof(STE_UNABLE_TO_RECRUIT_MACHINE_BECAUSE_ALREADY_ENROLLED), Culture);
        public static string STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MASTER_GUS_CERTIFICATE_MISMATCH => ResourceManager.GetString(nameof(STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_MASTER_GUS_CERTIFICATE_MISMATCH), Culture);
        public static string STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_UNKNOWN_ERROR => ResourceManager.GetString(nameof(STE_UNABLE_TO_RECRUIT_MACHINE_DUE_TO_UNKNOWN_ERROR), Culture);
        public static string STE_UPDATE_USING_BUILT_IN_WINDOWS_UPDATE_SERVICE => ResourceManager.GetString(nameof(STE_UPDATE_USING_BUILT_IN_WINDOWS_UPDATE_SERVICE), Culture);
        public static string STE_UP_TO_DATE => ResourceManager.GetString(nameof(STE_UP_TO_DATE), Culture);
        public static string STE_WARNING_PREREQUISITE_REQUIRED => ResourceManager.GetString(nameof(STE_WARNING_PREREQUISITE_REQUIRED), Culture);
        public static string SignalRRefreshPage => ResourceManager.GetString(nameof(SignalRRefreshPage), Culture);
        public static string WebProxyNullReferenceException => ResourceManager.GetString(nameof(WebProxyNullReferenceException), Culture);
    }
}
