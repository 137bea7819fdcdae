/*
 * Data shapes serialised to and from JSON for the web page. The GET data reply bundles the premium
 * flag, the user list, the template, the auth flag and the update type, while a user list wraps a
 * list of entries. AuthUser has only a three-argument constructor, so Json.NET builds it by
 * matching the username, password and administrator keys to parameter names.
 */
using System.Collections.Generic;
using AlvaTia.Data;

namespace PelraRio
{
    /// <summary>
    /// Web Config Data (C# Project)
    /// </summary>
    public class WebConfigData
    {
        #region FIELDS
        public bool isPremium { get; set; }
        public AuthUsers users { get; set; }
        public ConfigTemplate template { get; set; }
        public bool enableAuth { get; set; }
        public ushort valueUpdateType { get; set; }
        #endregion // FIELDS
    }

    public class AuthUsers
    {
        #region FIELDS
        public List<AuthUser> entries { get; set; }
        #endregion // FIELDS

        #region CONSTRUCTORS
        /// <summary>
        /// A new list starts empty rather than null, so callers can add or search entries at once.
        /// </summary>
        public AuthUsers()
        {
            entries = new List<AuthUser>();
        }

        public AuthUsers(List<AuthUser> entries)
        {
            this.entries = entries;
        }
        #endregion // CONSTRUCTORS
    }

    public class AuthUser
    {
        #region FIELDS
        public string username { get; set; }
        public string password { get; set; }
        public bool administrator { get; set; }
        #endregion // FIELDS

        #region CONSTRUCTORS
        public AuthUser(string username, string password, bool administrator)
        {
            this.username = username;
            this.password = password;
            this.administrator = administrator;
        }
        #endregion // CONSTRUCTORS
    }
}
