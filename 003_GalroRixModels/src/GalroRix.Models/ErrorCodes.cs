/*
 * Numeric error codes, grouped by area in blocks of one hundred: district codes in the 100s,
 * authorization in the 200s, student rules in the 300s, and so on up to the geocoder codes in the
 * 1200s. Every member has an explicit value, so reordering or inserting members never renumbers
 * existing codes. The enum sits in the GalroRix namespace rather than GalroRix.Models, and the
 * DataAnnotations import serves the single Display description on the opt-out date code.
 */
using System.ComponentModel.DataAnnotations;

namespace GalroRix
{
    public enum ErrorCodes
    {
        /// <summary>
        /// Zero makes Success the value of any ErrorCodes field left unset, since
        /// default(ErrorCodes) is 0.
        /// </summary>
        Success = 0,
        UNKNOWN = 1,

        // District Stuff
        NO_ACCESS_TO_DISTRICT = 100,
        UNABLE_TO_GET_INFO = 101,
        UNABLE_TO_GET_ATTRIBUTE_INFO = 102,
        INVALID_DISTRICT_FORMAT = 103,
        ALREADY_ACCESS_DISTRICT = 104,
        TOO_MANY_DISTRICTS = 105,
        DISTRICT_MISSING_INFO = 106,
        UNABLE_TO_ADD_USER_TO_DISTRICT = 107,
        PRIVATE_DISTRICT = 108,
        UNABLE_TO_REMOVE_USER_FROM_DISTRICT = 109,
        TENANT_NOT_FOUND = 110,
        UNABLE_TO_GET_DISTRICT_CONFIGURATION = 111,
        NO_DISTRICT_PROVIDED = 112,
        SCHOOL_SEARCH_DISABLED = 113,
        NO_USER_EMAIL_PROVIDED = 114,
        USER_IS_INACTIVE_AT_DISTRICT = 115,
        ProfileVerificationError = 116,
        UNABLE_TO_UPDATE_USER = 117,

        /// <summary>
        /// The verification, rate-limit and MFA codes continue the 100 block's numbering rather
        /// than opening a new block, running from 118 through 129.
        /// </summary>
        EmailVerificationCodeMismatchError=118,
        VERIFICATION_CODE_EXPIRED=119,
        EmailVerificationCodeMismatch=120,
        EmailAlreadyExistsError=121,
        UNABLE_TO_RESEND_CONFIRMATION_CODE=122,
        TooManyRequests=123,
        USER_CANCELLED_REQUEST=124,
        NO_ACTIVE_USER_ACCOUNT=125,
        INVALID_MFA_TYPE=126,
        UNABLE_TO_GENERATE_TOTP_SECRET= 127,
        TOTP_NOT_ENABLED=128,
        UNABLE_TO_CONFIGURE_TOTP=129,

        // Add Authorization Stuff
        NO_USER = 200,
        NO_GROUP_CLAIM = 201,
        NO_GROUPS = 202,

        // Route Search Rule Stuff
        AddStudentNoOrgsOrRules = 300,
        AddStudentNoRulesProvided = 301,
        AddStudentNotAllRulesHaveAnswer = 302,
        AddStudentNoStudentUniqueIdProvided = 303,
        NoStudentsMatched = 304,
        /// <summary>
        /// This is a distinct value, 305, and not an alias of AddStudentNoOrgsOrRules at 300
        /// despite the similar name.
        /// </summary>
        AddStudentNoOrgsOrRules2 = 305,
        AddStudentMoreThanOneStudentFound = 306,
        NO_DATA_FOUND_FOR_RULE = 307,
        AddStudentAnswersDontMatchPleaseCheckAnswers = 308,
        AddStudentCannotAssociate = 309,
        StudentAlreadyAssociated2 = 310,
        NO_ASSOCIATION_FOUND = 311,
        NO_STUDENT_TO_SHARE = 312,
        NO_EMAILS_PROVIDED = 313,
        STUDENT_SESSION_NOT_VERIFIED = 314,
        STUDENT_NOT_ASSOCIATED_TO_USER = 315,
        AddStudentAlreadyAssociatedToUser = 316,
        /// <summary>
        /// Alias of the line above: both names parse to 316, and ToString on 316 may return either
        /// name.
        /// </summary>
        MultipleStudentsMatched3 = AddStudentAlreadyAssociatedToUser,
        /// <summary>
        /// Value 317 is distinct from StudentAlreadyAssociated2 at 310, so the suffix numbers do
        /// not follow numeric order.
        /// </summary>
        StudentAlreadyAssociated1 = 317,
        UNABLE_TO_REMOVE_STUDENTS = 318,
        NO_STUDENTS_OPT_OUTS_PROVIDED = 319,
        /// <summary>
        /// This is the only member with a Display description, which can be read through reflection
        /// on the enum field when the error is reported.
        /// </summary>
        [Display(Description = "Start Date cannot be after End Date")]
        INVALID_OPT_OUT_DATES = 320,
        INVALID_OPT_OUT_PERIOD = 321,
        FAILED_RULE_LIMIT_REACHED = 322,
        StudentAlreadySharedToYou = 323,
        StudentNotViewable2 = 324,
        StudentNotViewable3 = 325,
        NO_STUDENT_PROVIDED = 326,
        TOO_MANY_EMAILS_TO_SHARE = 327,
        INVALID_EMAIL_PROVIDED = 328,
        SHARING_DISABLED = 329,

        // ESRI Stuff
        UNABLE_TO_GET_ESRI_TOKEN = 400,

        //SEND MESSAGE STUFF
        NO_MESSAGE_FROM_ADDRESS = 500,
        NO_MESSAGE_PORTAL_CATEGORY = 501,
        NO_MESSAGE_BODY = 502,
        MESSAGE_CATEGORY_NOT_FOUND = 503,
        UNABLE_TO_REMOVE_MESSAGES = 504,

        // Device Registration Stuff
        NO_REGISTRATION_ID = 600,
        NO_HANDLE = 601,

        NO_DEVICE_REGISTRATION = 602,
        INVALID_DEVICE_PLATFORM = 603,

        // MTAPI Stuff
        NO_MTAPI_CONFIGURED = 700,
        INVALID_MTAPI_URL = 701,
        /// <summary>
        /// UNABLE_TO_SEND_EMAIL sits in the MTAPI 700 block, apart from the confirmation codes at
        /// 1113 and 1114.
        /// </summary>
        UNABLE_TO_SEND_EMAIL = 702,

        // Form Stuff
        NO_FORMS_REQUIRED = 800,
        NO_FORMS_FOUND = 801,
        FORM_RESPONSE_IS_NULL = 802,
        DISTRICT_FORM_NOT_FOUND = 803,
        UserAccessNotAllowed = 804,
        FORM_QUERY_ERROR = 805,
        FORM_INACTIVE = 806,
        FormLinkExpired = 807,
        FormNotYetAvailable = 808,
        FORM_RESPONSE_NOT_FOUND = 809,

        // Term Stuff
        NO_TERM_FOUND = 900,
        DISTRICT_DEFAULT_TERM_NOT_FOUND = 901,

        // ReleaseNotes
        NO_VERSION_FOUND = 1000,
        NO_LANGUAGE_FOUND = 1001,
        NO_TABLE_NAME_FOUND = 1002,
        RELASENOTES_DYNAMODB_QUERY_FAILED = 1003,

        /// <summary>
        /// This 1100 block has no heading; it holds the token, password and user-account codes and
        /// runs through 1117.
        /// </summary>
        NO_AUTH_HEADER = 1100,
        NO_TOKEN = 1101,
        NO_PREVIOUS_PASSWORD = 1102,
        NO_NEW_PASSWORD = 1103,
        UNABLE_TO_CHANGE_PASSWORD = 1104,
        INVALID_PASSWORD = 1105,
        PASSWORD_RESET_REQUIRED = 1106,
        EmailNotVerified = 1107,
        USER_NOT_FOUND = 1108,
        UNABLE_TO_DELETE_USER = 1109,

        NO_GRADES = 1110,
        INVALID_TOKEN_FOR_OPERATION = 1111,
        EmailAndPhoneNumberMissing = 1112,
        UnableToSendConfirmation = 1113,
        CONFIRMATION_EMAIL_LIMIT_EXCEEDED = 1114,
        NO_CLIENT_ID_FOUND = 1115,
        UNABLE_TO_REVOKE_CLIENT = 1116,

        AWS_COGNITO_ERROR = 1117,

        // Geocoder Responses
        NO_GEOCODER_SERVERS = 1200,
        NO_ADDRESS_PROVIDED = 1201,
        NO_SEARCH_PROVIDED = 1202,
        NO_GRADE_PROVIDED = 1203,
        NO_PROGRAM_PROVIDED = 1204,
        ALL_SCHOOLS_WALKER = 1205,
        UNABLE_TO_GET_LOCATION = 1206,
        
    }
}
