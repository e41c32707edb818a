using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using SqlClient;
using AudioLogger.Common;
using System.Data.Common;

namespace AudioLogger.Server
{
    
    public class UserManagementService : MarshalByRefObject,IUserManagementService
    {
        DbProviderFactory factory = SqlClientFactory.Instance;
        const long systemUser = 0x4000000000000000;
        const long playManager = 0x2000000000000000;
        const long archiveManager = 0x1000000000000000;
        const long publicUser = 0x0800000000000000;
        public System.Collections.Generic.IList<User> GetAllUsers()
        {
            return GetUsersByFilter(null,null,null);
        }

        private System.Collections.Generic.IList<User> GetUsersByFilter(string additionalFilter,string [] paramNames,object [] paramValues)
        {
            //Get all users
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Server.Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText =string.Format(
                       @"SELECT  r.ID as RadioID,r.RadioName,c.id AS ID, UserName, Password, FirstName, LastName, Sex AS Gender, [Enable] AS Enabled, Roles
                                        FROM    Character c left join UserRadios u on u.UserID=c.id left join Radios r on u.RadioID=r.ID or c.UserName='{0}' Where Roles>=((Roles&0x8711111111111111)|0x0800000000000000) "
                       ,User.AdminUserName);

                if (!string.IsNullOrEmpty(additionalFilter))
                {
                    command.CommandText += "AND " + additionalFilter;
                    if (paramNames != null && paramValues != null)
                    {
                        for (int i=0;i<paramNames.Length;i++)
                        {
                        DbParameter p=command.CreateParameter();
                        p.ParameterName=paramNames[i];
                        p.Value=paramValues[i];
                        command.Parameters.Add(p);
                        }
                    }
                }
                command.CommandText += " ORDER BY c.id";

                DbDataReader reader = command.ExecuteReader();

                List<User> users = new List<User>();
                User user=null;
                long userId=-1;
                while (reader.Read())
                {
                    if (userId != Convert.ToInt32(reader["ID"]))
                    {
                        //User is changed
                         user = new User();
                        user.UserID = Convert.ToInt32(reader["ID"]);

                        user.Enabled = Convert.ToBoolean(reader["Enabled"]);
                        user.FirstName = reader["FirstName"].ToString();
                        user.Gender = Convert.ToBoolean(reader["Gender"]) ? Gender.Female : Gender.Male;
                        user.LastName = reader["LastName"].ToString();

                        user.Type = GetUserType(Convert.ToInt64(reader["Roles"]));
                        user.UserName = reader["UserName"].ToString();

                        users.Add(user);
                        userId = user.UserID;
                    }
                    if (!Convert.IsDBNull(reader["RadioID"]))
                    {
                    Radio r = new Radio();
                    r.ID = Convert.ToInt32(reader["RadioID"]);
                    r.Title = reader["RadioName"].ToString();
                    user.Radios.Add(r);
                    }
                }
                return users;
            }
        }

        private UserType GetUserType(long roles)
        {

            if ((roles & systemUser) == systemUser)
                return UserType.SystemUser;
            else if ((roles & playManager) == playManager)
                return UserType.PlayManager;
            else if ((roles & archiveManager) == archiveManager)
                return UserType.ArchiveManager;
            else if ((roles & publicUser) == publicUser)
                return UserType.PublicUser;
            return UserType.PublicUser;
        }

        #region IUserManagementService Members

        public User CreateDefaultUser()
        {
            User user = new User();
            user.Type = GetEnabledUserTypes().Last();
            user.Gender = Gender.Male;
            user.Enabled = true;
            return user;
        }
        /// <summary>
        /// Update a user
        /// </summary>
        /// <param name="user">User to be updated</param>
        /// <returns>
        /// UpdateUserResult.Success,
        /// UpdateUserResult.UserNotFound,
        /// UpdateUserResult.DuplicateUserName
        /// </returns>
        public UpdateUserResult UpdateUser(User user)
        {
            long existingUserId = GetUserID(user.UserName);
            if (existingUserId != -1 && user.UserID != existingUserId)
                return UpdateUserResult.DuplicateUserName;

            if (user.UserID == -1)
                return UpdateUserResult.UserNotFound;

            using (DbConnection c = factory.CreateConnection())
            {
                c.ConnectionString = Server.Program.ConnectionString;
                c.Open();
                DbTransaction t = c.BeginTransaction();
                try
                {
                    DeleteUserRadios(c, t, user.UserID);
                    InsertUserRadios(c, t, user);
                    DbCommand command = c.CreateCommand();
                    command.Transaction = t;
                    command.CommandText =
                        "UPDATE  Character SET UserName=@userName, Password=COALESCE(NULLIF(@password,''), Password), FirstName=@firstName, LastName=@lastName, Sex=@sex, [Enable]=@enabled, Roles=@roles WHERE ID=@id";
                    string[] paramNames = new string[]  {"id","userName","password","firstName","lastName","sex","enabled","roles" };
                    object[] paramValues = new object[] { user.UserID, user.UserName,(object)user.Password ?? DBNull.Value,user.FirstName,user.LastName,user.Gender==Gender.Male?0:1,user.Enabled,GetRoles(user.Type)};
                    
                    for (int i = 0; i < paramNames.Length; i++)
                    {
                        DbParameter p = command.CreateParameter();
                        p.Value = paramValues[i];
                        p.ParameterName = paramNames[i];
                        command.Parameters.Add(p);
                    }

                    int affected = command.ExecuteNonQuery();
                    if (affected == 0)
                    {
                        t.Rollback();
                        return UpdateUserResult.UserNotFound;
                    }
                }
                catch
                {
                    t.Rollback();
                    throw;
                }

                t.Commit();
            }

            return UpdateUserResult.Success;
        }
        #endregion
        private void InsertUserRadios(DbConnection connection, DbTransaction transaction, User user)
        {
            if(user.Radios.Count==0)
                return ;

            StringBuilder commandText = new StringBuilder();
            DbCommand c = connection.CreateCommand();
            c.Transaction = transaction;

            //Add param userID
            DbParameter param = c.CreateParameter();
            param.ParameterName = "userID";
            param.Value = user.UserID;
            c.Parameters.Add(param);

            for (int i = 0; i < user.Radios.Count; i++)
            {
                commandText.AppendFormat("INSERT INTO UserRadios (UserID,RadioID) VALUES (@userID,@radioID{0})\r\n",i);
                param = c.CreateParameter();
                param.ParameterName = "radioID" + i;
                param.Value = user.Radios[i].ID;
                c.Parameters.Add(param);
            }
            c.CommandText = commandText.ToString();
            c.ExecuteNonQuery();
        }
        private void DeleteUserRadios(DbConnection connection, DbTransaction transaction, long userID)
        {
            DbCommand c = connection.CreateCommand();
            c.Transaction = transaction;
            c.CommandText = "DELETE FROM UserRadios Where UserID=@userID";
            //Add param userID
            DbParameter param = c.CreateParameter();
            param.ParameterName = "userID";
            param.Value = userID;
            c.Parameters.Add(param);
            c.ExecuteNonQuery();
        }

        private long GetRoles(UserType userType)
        {
            switch (userType)
            {
                case UserType.ArchiveManager:
                    return archiveManager;
                case UserType.PlayManager:
                    return playManager;
                case UserType.SystemUser:
                    return systemUser;
                default:
                    return publicUser;
            }
        }

        public long GetUserID(string userName)
        {
            using (DbConnection c = factory.CreateConnection())
            {
                c.ConnectionString = Server.Program.ConnectionString;

                DbCommand command = c.CreateCommand();
                command.CommandText = "Select Top 1 ID From Character Where UserName=@userName";
                DbParameter param = command.CreateParameter();
                param.ParameterName = "userName";
                param.Value = userName;
                command.Parameters.Add(param);
                c.Open();
                object obj=command.ExecuteScalar();
                if (obj == null)
                    return -1;
                return Convert.ToInt64(obj);
            }
        }

        #region IUserManagementService Members

        public InsertUserResult InsertUser(User user, out long userID)
        {
            userID = -1;
            long id=GetUserID(user.UserName);
            if (id != -1 || user.UserName==User.AdminUserName)
            return InsertUserResult.UserNameExists;

            using(DbConnection c=factory.CreateConnection())
            {
                c.ConnectionString = Server.Program.ConnectionString;
                c.Open();
                DbTransaction t=c.BeginTransaction();
                try
                {
                    DbCommand command = c.CreateCommand();
                    command.Transaction = t;
                    command.CommandText ="SELECT @maxid=ISNULL(MAX(id)+1,0) from [Character]\r\n                Insert into Character (ID,UserName, Password, FirstName, LastName, Sex, [Enable], Roles) VALUES (@maxid,@userName, @password, @firstName, @lastName, @sex, @enabled, @roles)";
                string[] paramNames = new string[] { "id", "userName", "password", "firstName", "lastName", "sex", "enabled", "roles" };
                object[] paramValues = new object[] { user.UserID, user.UserName, user.Password, user.FirstName, user.LastName, user.Gender == Gender.Male ? 0 : 1, user.Enabled, GetRoles(user.Type) };

                for (int i = 0; i < paramNames.Length; i++)
                {
                    DbParameter p = command.CreateParameter();
                    p.Value = paramValues[i];
                    p.ParameterName = paramNames[i];
                    command.Parameters.Add(p);
                }
                DbParameter max=command.CreateParameter();
                max.Direction = ParameterDirection.Output;
                max.ParameterName = "@maxid";
                max.DbType = DbType.Int64;
                command.Parameters.Add(max);
                command.ExecuteNonQuery();
                user.UserID = Convert.ToInt64(max.Value);
                InsertUserRadios(c, t, user);
                userID = user.UserID;
                }
                catch
                {
                    t.Rollback();
                    throw;
                }

                t.Commit();
            }

            return InsertUserResult.Success;
        }
        /// <param name="user">User to be deleted.</param>
        /// <returns>0 - Success
        /// 1 - userNotFound
        /// 2 - Is Already Logged In
        /// </returns>
        public UserDeleteResult DeleteUser(User user)
        {
            if (IsLoggedIn(user.UserID))
                return UserDeleteResult.UserIsLoggedIn;

            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Server.Program.ConnectionString;
                connection.Open();

                DeleteUserRadios(connection,null, user.UserID);

                
                DbCommand command = connection.CreateCommand();
                command.CommandText = "Delete From Character WHERE ID=@id";
                DbParameter param=command.CreateParameter();
                param.ParameterName = "id";
                param.Value=user.UserID;
                command.Parameters.Add(param);

                int affected = command.ExecuteNonQuery();
                if (affected == 0)
                    return UserDeleteResult.UserNotFound;

                return UserDeleteResult.Success;

            }
        }

        #endregion

        #region IUserManagementService Members

        public bool IsLoggedIn(long userID)
        {
            using (DbConnection c = factory.CreateConnection())
            {
                c.ConnectionString = Server.Program.ConnectionString;
                c.Open();
                DbCommand command=c.CreateCommand();
                command.CommandText = "Select Count(*) FROM Character WHERE ID=@id AND logindate>logout";
                DbParameter param = command.CreateParameter();
                param.ParameterName="id";
                param.Value=userID;
                command.Parameters.Add(param);
                int count = Convert.ToInt32(command.ExecuteScalar());
                return count==1;
            }
        }

        #endregion

        #region IUserManagementService Members

        public UserLoginResult PerformLogin(string username, string password)
        {
            //Get User if exists
            System.Collections.Generic.IList<User> users = GetUsersByFilter(
                "c.UserName=@userName AND c.Password=@password",
                new string[] { "userName", "password" },
                new object[] { username, password });
            if (users.Count == 0)
                return new UserLoginResult(LoginResultState.UserNotFound);
            
            if(!users[0].Enabled)
                return new UserLoginResult(LoginResultState.UserDisabled);
            
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Server.Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = "Update Character Set logindate=GetDate() Where ID=@userID";
                DbParameter param = command.CreateParameter();
                param.ParameterName = "userID";
                param.Value = users[0].UserID;
                command.Parameters.Add(param);
                if (command.ExecuteNonQuery() == 0)
                    return new UserLoginResult(LoginResultState.UpdateFailed);
            }
            Server.Program.Log("User logged on:" + users[0].UserName, System.ConsoleColor.Green);
            return new UserLoginResult(users[0]);
        }

        public void PerformLogoff(User user)
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Server.Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = "Update Character Set logout=GetDate() Where ID=@userID";
                DbParameter param = command.CreateParameter();
                param.ParameterName = "userID";
                param.Value = user.UserID;
                command.Parameters.Add(param);
                command.ExecuteNonQuery();
            }
            Server.Program.Log("User logged off:" + user.UserName, System.ConsoleColor.Blue);
        }

        #endregion

        #region IUserManagementService Members

        public IList<User> GetRelativeRadioUsers(User user)
        {
            if (User.IsDefaultAdmin(user))
                return GetAllUsers();

            //Get Users That Current Radio Is One of their Assigned userRadios(In User Relative Radios)
            //AND one of the following is true
            //The User is not a Admin User OR the users is the current user
            //:Or:
            //Get Users That Is Radio Administrator or ArchiveManager

            if ((user.Type != UserType.PlayManager) && (user.Type != UserType.SystemUser))
                return new List<User>();

            if (user.Radios.Count == 0)
                return new List<User>();

            List<object> paramValues = new List<object>();
            List<string> paramNames = new List<string>();

            StringBuilder queryBuilder = new StringBuilder("c.id IN (SELECT UserID FROM UserRadios WHERE RadioID IN (");
            //Add All User Radios to build Where cluse to get all related users
            for (int i = 0; i < user.Radios.Count; i++)
            {
                string paramName = string.Format("radioID{0}", i);
                queryBuilder.Append("@" + paramName);
                paramNames.Add(paramName);
                paramValues.Add(user.Radios[i].ID);
                queryBuilder.Append(',');
            }
            queryBuilder.Length -= 1;
            queryBuilder.Append(")) AND ((Roles & @roleTest)!=0 OR c.id=@userID)");
            paramNames.Add("userID");
            paramValues.Add(user.UserID);

            paramNames.Add("roleTest");
            if (user.Type == UserType.SystemUser)
                paramValues.Add(playManager | archiveManager | publicUser);
            else
                paramValues.Add(archiveManager|publicUser);


            return GetUsersByFilter(queryBuilder.ToString(), paramNames.ToArray(), paramValues.ToArray());
        }

        public User GetUserByID(long userID)
        {
            IList<User> users = GetUsersByFilter(
                "c.ID=@userID",
                new string [] { "userID" },
                new object [] { userID });

            if (users.Count == 0)
                return null;
            return users[0];
        }

        public UserType[] GetEnabledUserTypes()
        {
            if (Server.Properties.Settings.Default.EnableLimitedUser)
                return new UserType[] { UserType.SystemUser, UserType.PlayManager, UserType.ArchiveManager, UserType.PublicUser };
            return new UserType[] { UserType.SystemUser,UserType.PlayManager,UserType.ArchiveManager};
        }

        #endregion

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
