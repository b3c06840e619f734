/*
 * Groups key names by app area as enums nested in one record, so callers name a key as, for
 * example, StorageKeys.Students.CURRENT_STUDENTS.
 */
namespace GalroRix.Shared.Enums
{
    // This is treated as a "static" class
    public record StorageKeys()
    {
        public enum Forms
        {
            CURRENT_FORMS,
            CURRENT_FORM_RESPONSES
        }

        public enum StudentDetails
        {
            TODAY_TOGGLE_VALUE
        }

        public enum SelectDistrict
        {
            /// <summary>
            /// Each nested enum numbers its members from 0, so the same values repeat across
            /// groups, and inserting or reordering members changes them.
            /// </summary>
            district_just_added,
            selected_district,
            DISTRICT_INFO
        }

        public enum MessageCenter
        {
            CURRENT_MSGS,
            CURRENT_MSG_CATEGORIES,
            CURRENT_MSG_CATEGORIES_V2
        }

        public enum Students
        {
            CURRENT_STUDENTS,
            RUN_ETA
        }

        public enum AuthenticationLogin
        {
            NETWORK_VERSION,
            REDIRECT_URL
        }

        public enum Common
        {
            DISTRICT_BANNER_DISMISSED
        }
    }
}
