/*
 * Maps numeric license activation result codes to names, so an int code can be cast to a readable
 * member and back. Every member has an explicit value, so a code keeps its number even if members
 * are reordered or added. The ranges leave gaps; for example, 2 to 19, 27 to 29 and 84 to 89 have
 * no member.
 */
namespace resourcesGui.WelvidexLicenseWizard {
    public enum CryptlexActivationErrorIds {
        /// <summary>
        /// Zero is LA_OK, and it is also default(CryptlexActivationErrorIds), so an unassigned
        /// field of this type reads as LA_OK.
        /// </summary>
        LA_OK = 0,
        LA_FAIL = 1,
        LA_EXPIRED = 20,
        LA_SUSPENDED = 21,
        LA_GRACE_PERIOD_OVER = 22,
        LA_TRIAL_EXPIRED = 25,
        LA_LOCAL_TRIAL_EXPIRED = 26,
        LA_RELEASE_UPDATE_AVAILABLE = 30,
        LA_RELEASE_NO_UPDATE_AVAILABLE = 31,
        /// <summary>
        /// The LA_E_ members run from 40 to 92. An int that matches no member still casts without
        /// error: (CryptlexActivationErrorIds)100 gives a value whose ToString() is "100" and for
        /// which Enum.IsDefined returns false.
        /// </summary>
        LA_E_FILE_PATH = 40,
        LA_E_PRODUCT_FILE = 41,
        LA_E_PRODUCT_DATA = 42,
        LA_E_PRODUCT_ID = 43,
        LA_E_SYSTEM_PERMISSION = 44,
        LA_E_FILE_PERMISSION = 45,
        LA_E_WMIC = 46,
        LA_E_TIME = 47,
        LA_E_INET = 48,
        LA_E_NET_PROXY = 49,
        LA_E_HOST_URL = 50,
        LA_E_BUFFER_SIZE = 51,
        LA_E_APP_VERSION_LENGTH = 52,
        LA_E_REVOKED = 53,
        LA_E_LICENSE_KEY = 54,
        LA_E_LICENSE_TYPE = 55,
        LA_E_OFFLINE_RESPONSE_FILE = 56,
        LA_E_OFFLINE_RESPONSE_FILE_EXPIRED = 57,
        LA_E_ACTIVATION_LIMIT = 58,
        LA_E_ACTIVATION_NOT_FOUND = 59,
        LA_E_DEACTIVATION_LIMIT = 60,
        LA_E_TRIAL_NOT_ALLOWED = 61,
        LA_E_TRIAL_ACTIVATION_LIMIT = 62,
        LA_E_MACHINE_FINGERPRINT = 63,
        LA_E_METADATA_KEY_LENGTH = 64,
        LA_E_METADATA_VALUE_LENGTH = 65,
        LA_E_ACTIVATION_METADATA_LIMIT = 66,
        LA_E_TRIAL_ACTIVATION_METADATA_LIMIT = 67,
        LA_E_METADATA_KEY_NOT_FOUND = 68,
        LA_E_TIME_MODIFIED = 69,
        LA_E_RELEASE_VERSION_FORMAT = 70,
        LA_E_AUTHENTICATION_FAILED = 71,
        LA_E_METER_ATTRIBUTE_NOT_FOUND = 72,
        LA_E_METER_ATTRIBUTE_USES_LIMIT_REACHED = 73,
        LA_E_CUSTOM_FINGERPRINT_LENGTH = 74,
        LA_E_PRODUCT_VERSION_NOT_LINKED = 75,
        LA_E_FEATURE_FLAG_NOT_FOUND = 76,
        LA_E_RELEASE_VERSION_NOT_ALLOWED = 77,
        LA_E_RELEASE_PLATFORM_LENGTH = 78,
        LA_E_RELEASE_CHANNEL_LENGTH = 79,
        LA_E_VM = 80,
        LA_E_COUNTRY = 81,
        LA_E_IP = 82,
        LA_E_CONTAINER = 83,
        LA_E_RATE_LIMIT = 90,
        LA_E_SERVER = 91,
        LA_E_CLIENT = 92,
        /// <summary>
        /// From 200 on, the members drop the LA_ prefix except
        /// LA_E_NAMED_USER_AUTHENTICATION_FAILED at 210, so a test on the name prefix cannot
        /// separate this range from the 40 to 92 codes.
        /// </summary>
        FEATURE_NOT_ENABLED = 200,
        WRONG_SERIAL_NUMBER = 201,
        PRODUCT_ALREADY_ACTIVATED = 202,
        EITHER_INVALID_KEY_OR_PRODUCT_ALREADY_ACTIVATED = 203,
        KEY_ALREADY_ACTIVATED = 204,
        DEACTIVATION_NOT_ALLOWED = 205,
        SIGN_IN_SESSION_FAILED = 206,
        SIGN_OUT_SESSION_FAILED = 207,
        NAMED_USER_LICENSE_ACTIVATON_AS_STANDARD_NOT_ALLOWED = 208,
        SESSION_RENEWAL_FAILED = 209,
        LA_E_NAMED_USER_AUTHENTICATION_FAILED = 210,
        INACTIVE_LICENSE = 211,
        UNAVAILABLE_LICENSE = 212,
        DEVICE_LIMIT_REACHED = 213,
        PARALLEL_SESSIONS_NOT_ALLOWED = 214,
        DEACTIVATE_NAMED_USER_LICENSE_NOT_ALLOWED = 215,
        NO_NAMED_USER_LICENSES = 216,
        NO_NAMED_USER_LICENSES_TO_MATCH_APP = 217
    }
}
