using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    /// <summary>
    /// Definition of attributes returned by openid-connect for a user on successful login.
    /// </summary>
    public class UserInfo
    {
        

        /// <summary>
        /// Claim provided by OIDC for the Subject User Id
        /// </summary>
        [JsonPropertyName("sub")]
        public string Sub { get; set; }

        /// <summary>
        /// Claim provided by OIDC for the Users Name
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Claim provided by OIDC for the Users First Name
        /// </summary>
        [JsonPropertyName("given_name")]
        public string GivenName { get; set; }

        /// <summary>
        /// Claim provided by OIDC for the Users Last Name
        /// </summary>
        [JsonPropertyName("family_name")]
        public string FamilyName { get; set; }

        /// <summary>
        /// Claim provided by OIDC that is the Users default username for the UI
        /// </summary>
        [JsonPropertyName("preferred_username")]
        public string PreferredUsername { get; set; }

        /// <summary>
        /// Claim provided by OIDC that is the Users email address if one is available
        /// </summary>
        [JsonPropertyName("email")]
        public string Email { get; set; }

        /// <summary>
        /// The Users full name
        /// </summary>
        [JsonIgnore]
        public string FullName { get; set; }

        /// <summary>
        /// The Users role
        /// </summary>
        [JsonIgnore]
        public Role Role { get; set; }

        /// <summary>
        /// A copy of this user's information
        /// </summary>
        public UserInfo GetUserInfo() => (UserInfo)MemberwiseClone();
    }
}
