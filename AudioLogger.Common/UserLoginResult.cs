using System;

namespace AudioLogger.Common
{
    [Serializable]
    public class UserLoginResult
    {
        /// <summary>
        /// For failures, leaving User null; passing Success here gives a Success with no user.
        /// </summary>
        public UserLoginResult(LoginResultState state)
        {
            State = state;
        }

        public UserLoginResult(User user)
        {
            State = LoginResultState.Success;
            User = user;
        }

        public LoginResultState State { get; private set; }
        public User User { get; private set; }
    }
}
