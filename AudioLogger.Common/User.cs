using System;
using System.Collections.Generic;

namespace AudioLogger.Common
{
    /// <summary>
    /// A user as the server sends it. Two users are the same user when their UserID is.
    /// </summary>
    [Serializable]
    public class User : IEquatable<User>
    {
        /// <summary>
        /// The user the schema creates; he sees every radio and can't be inserted again.
        /// </summary>
        public static string AdminUserName
        {
            get { return "admin"; }
        }

        private IList<Radio> radios = new List<Radio>();

        public long UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public Gender Gender { get; set; }
        public bool Enabled { get; set; }
        public UserType Type { get; set; }

        public IList<Radio> Radios
        {
            get { return radios; }
            set { radios = value; }
        }

        /// <summary>
        /// User names compare as the database compares them, without regard to case.
        /// </summary>
        public static bool IsDefaultAdmin(string userName)
        {
            return string.Equals(userName, AdminUserName, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsDefaultAdmin(User user)
        {
            return IsDefaultAdmin(user.UserName);
        }

        public bool Equals(User other)
        {
            return other != null && other.UserID == UserID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as User);
        }

        public override int GetHashCode()
        {
            return UserID.GetHashCode();
        }
    }
}
