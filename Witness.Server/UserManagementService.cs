using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Witness.Common;

namespace Witness.Server
{
    public class UserManagementService : MarshalByRefObject, IUserManagementService 
    
    {
        private DbProviderFactory factory = SqlClientFactory.Instance;
        private const long systemUser = (long)0x4000000000000000;
        private const long playManager = (long)0x2000000000000000;
        private const long archiveManager = (long)0x1000000000000000;
        private const long publicUser = (long)0x0800000000000000;
        
        

        public IList<User> GetAllUsers()
        {
            return GetUsersByFilter(null, null, null);
        }

        private IList<User> GetUsersByFilter(string additionalFilter, string[] paramNames, object[] paramValues)
        {
            using (DbConnection connection = factory.CreateConnection())

            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = @"SELECT  u.RadioID,r.RadioName,c.id AS ID, UserName, Password, FirstName, LastName, Sex AS Gender, [Enable] AS Enabled, Roles
                                        FROM    Character c left join UserRadios u on u.UserID=c.id left join Radios r on u.RadioID=r.ID Where Roles>=((Roles&0x8711111111111111)|0x0800000000000000) ";
                if (!string.IsNullOrEmpty(additionalFilter))
                {
                    command.CommandText += "AND " + additionalFilter;
                    if (paramNames != null && paramValues != null)
                        for (int i = 0; i < paramNames.Length; i++)
                        {
                            DbParameter p = command.CreateParameter();
                            p.ParameterName = paramNames[i];
                            p.Value = paramValues[i];
                            command.Parameters.Add(p);
                        }
                }
                DbDataReader reader = command.ExecuteReader();
                List<User> users = new List<User>();
                User user = null;
                Radio radio;
                long lastUserID = -1;
                while (reader.Read())
                {
                    //if this is a new user
                    if (lastUserID != Convert.ToInt32(reader["ID"]))
                    {
                        user = new User();
                        user.UserID = Convert.ToInt32(reader["ID"]);
                        user.Enabled = Convert.ToBoolean(reader["Enabled"]);
                        user.FirstName = reader["FirstName"].ToString();
                        user.Gender = Convert.ToBoolean(reader["Gender"]) ? Gender.Male : Gender.Female;
                        user.LastName = reader["LastName"].ToString();
                        user.Type = GetUserType(Convert.ToInt64(reader["Roles"]));
                        user.UserName = reader["UserName"].ToString();
                        users.Add(user);
                        lastUserID = user.UserID;
                    }
                    //if this record has a radio, add it as a member of the radio collection
                    if (!Convert.IsDBNull(reader["RadioID"]))
                    {
                        radio = new Radio();
                        radio.ID = Convert.ToInt32(reader["RadioID"]);
                        radio.Title = reader["RadioName"].ToString();
                        user.Radios.Add(radio);

                    }
                }

                return users;
            }
        }
        private UserType GetUserType(long r)
        {
            if ((r & systemUser) == systemUser)
                return UserType.System;
            if ((r & playManager) == playManager)
                return UserType.PlayManager;
            if ((r & archiveManager) == archiveManager)
                return UserType.ArchiveManager;
            if ((r & publicUser) == publicUser)
                return UserType.Public;
            return UserType.Public;
        }

        public User CreateDefaultUser()
        {
            return new User() { Type = GetEnabledUserTypes().Last<UserType>(), Gender = Gender.Female, Enabled = true };
        }
        public UpdateUserResult UpdateUser(User user)
        {
            long id = GetUserID(user.UserName);
            if (id != -1 && user.UserID != id)
                return UpdateUserResult.DuplicateUserName;
            if (user.UserID == -1)
                return UpdateUserResult.DoesNotExist;
            using (DbConnection connection = factory.CreateConnection())

            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                var trans = connection.BeginTransaction();
                try
                {
                    DeleteUserRadios(connection, trans, user.UserID);
                    InsertUserRadios(connection, trans, user);
                    DbCommand command = connection.CreateCommand();
                    command.Transaction = trans;
                    command.CommandText = @"UPDATE  Character SET UserName=@userName, Password=COALESCE(NULLIF(@password,''), Password), FirstName=@firstName, LastName=@lastName, Sex=@sex, [Enable]=@enabled, Roles=@roles WHERE ID=@id";
                    string[] paramNames = new string[] { "id", "userName", "password", "firstName", "lastName", "sex", "enabled", "roles" };
                    object[] values = new object[] { user.UserID, user.UserName, (object)user.Password ?? DBNull.Value, user.FirstName, user.LastName, user.Gender == Gender.Female ? 0 : 1, user.Enabled, GetUserType(user.Type) };
                    for (int i = 0; i < paramNames.Length; i++)
                    {
                        DbParameter p = command.CreateParameter();
                        p.Value = values[i];
                        p.ParameterName = paramNames[i];
                        command.Parameters.Add(p);
                    }
                    int affectedRows = command.ExecuteNonQuery();
                    if (affectedRows == 0)
                    {
                        trans.Rollback();
                        return UpdateUserResult.DoesNotExist;
                    }
                }
                catch
                {
                    trans.Rollback();
                    throw;
                }
                trans.Commit();
                return UpdateUserResult.Succeeded;
            }

        }

        private void InsertUserRadios(DbConnection connection,DbTransaction transaction,User user)
        {
            if (user.Radios.Count == 0) return;
            StringBuilder commandText = new StringBuilder();
            DbCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            DbParameter p = command.CreateParameter();
            p.ParameterName = "userID";
            p.Value = user.UserID;
            command.Parameters.Add(p);
            for (int i = 0; i < user.Radios.Count; i++)
            {
                commandText.AppendFormat("INSERT INTO UserRadios (UserID,RadioID) VALUES (@userID,@radioID{0})\r\n",i);
                p = command.CreateParameter();
                p.ParameterName = "radioID" + i;
                p.Value = user.Radios[i].ID;
                command.Parameters.Add(p);
            }
            command.CommandText = commandText.ToString();
            command.ExecuteNonQuery();
        }
        private void DeleteUserRadios(DbConnection connection,DbTransaction transaction,long userID)
        {
            DbCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = "DELETE FROM UserRadios Where UserID=@userID";
            DbParameter p = command.CreateParameter();
            p.ParameterName = "userID";
            p.Value = userID;
            command.Parameters.Add(p);
            command.ExecuteNonQuery();
        }

        private long GetUserType(UserType userType)
        {
            switch (userType)
            {
                case UserType.ArchiveManager:
                    return archiveManager;
                case UserType.PlayManager:
                    return playManager;
                case UserType.System:
                    return systemUser;
                case UserType.Public:
                default:
                    return publicUser;
            }
        }

        public long GetUserID(string userName)
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = @"Select Top 1 ID From Character Where UserName=@userName";
                DbParameter p = command.CreateParameter();
                p.ParameterName = "userName";
                p.Value = userName;
                command.Parameters.Add(p);
                object res = command.ExecuteScalar();
                if (res == null)
                    return -1;
                return Convert.ToInt64(res);
            }
        }
        public InsertUserResult InsertUser(User user,out long userID)
        {
            userID = -1;
            long id = GetUserID(user.UserName);
            if (id != -1 || user.UserName == User.AdminUserName)
                return InsertUserResult.DuplicateUserName;
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                try
                {
                    DbCommand command = connection.CreateCommand();
                    command.Transaction = transaction;
                    command.CommandText = @"SELECT @maxid=ISNULL(MAX(id)+1,0) from [Character]
                Insert into Character (ID,UserName, Password, FirstName, LastName, Sex, [Enable], Roles) VALUES (@maxid,@userName, @password, @firstName, @lastName, @sex, @enabled, @roles)";
                    
                    string[] paramNames = new string[] { "id", "userName", "password", "firstName", "lastName", "sex", "enabled", "roles" };
                    object[] values = new object[] { user.UserID, user.UserName, user.Password, user.FirstName, user.LastName, user.Gender == Gender.Female ? 0 : 1, user.Enabled, GetUserType(user.Type) };
                    for (int i = 0; i < paramNames.Length; i++)
                    {
                        DbParameter p = command.CreateParameter();
                        p.Value = values[i];
                        p.ParameterName = paramNames[i];
                        command.Parameters.Add(p);
                    }
                    DbParameter res = command.CreateParameter();
                    res.Direction = ParameterDirection.Output;
                    res.ParameterName = "@maxid";
                    res.DbType = DbType.Int64;
                    command.Parameters.Add(res);
                    command.ExecuteNonQuery();
                    user.UserID = Convert.ToInt64(res.Value);
                    InsertUserRadios(connection,transaction,user);
                    userID = user.UserID;
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
                transaction.Commit();
            }
            return InsertUserResult.Succeeded;
        }
        public UserDeleteResult DeleteUser(User user)
        {
            if (IsLoggedIn(user.UserID))
                return UserDeleteResult.UserInUse;
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DeleteUserRadios(connection, null, user.UserID);
                DbCommand command = connection.CreateCommand();
                command.CommandText = "Delete From Character WHERE ID=@id";
                DbParameter p = command.CreateParameter();
                p.ParameterName = "id";
                p.Value = user.UserID;
                command.Parameters.Add(p);
                int count = command.ExecuteNonQuery();
                if (count == 0)
                    return UserDeleteResult.DoesNotExist;
                return UserDeleteResult.Succeeded;
            }

        }
        public bool IsLoggedIn(long userID)
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = @"Select Count(*) FROM Character WHERE ID=@id AND logindate>logout";
                DbParameter p = command.CreateParameter();
                p.ParameterName = "id";
                p.Value = userID;
                command.Parameters.Add(p);
                int affectedRows = Convert.ToInt32(command.ExecuteScalar());
                return affectedRows == 1;
            }
        }
        public UserLoginResult PerformLogin(string username,string password)
        {
            
            string filter="c.UserName=@userName AND c.Password=@password";
            string []paramNames=new string[]{"userName","password"};
            IList<User> res=GetUsersByFilter(filter,paramNames,new object[]{username,password});
            if(res.Count==0)
                return new UserLoginResult( LoginResultState.UserNotFound);
            if(!res[0].Enabled)
                return new UserLoginResult( LoginResultState.AccountDisabled);
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = @"Update Character Set logindate=GetDate() Where ID=@userID";
                DbParameter p = command.CreateParameter();
                p.ParameterName = "userID";
                p.Value = res[0].UserID;
                command.Parameters.Add(p);
                int affectedRows = command.ExecuteNonQuery();
                if (affectedRows == 0)
                    return new UserLoginResult( LoginResultState.Unknown);
            }
            Program.Log("User logged on:" + res[0].UserName, ConsoleColor.Green);
            return new UserLoginResult(res[0]);
        }
        public void PerformLogoff(User user)
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = @"Update Character Set logout=GetDate() Where ID=@userID";
                DbParameter p = command.CreateParameter();
                p.ParameterName = "userID";
                p.Value = user.UserID;
                command.Parameters.Add(p);
                command.ExecuteNonQuery();
            }
            Program.Log("User logged off:" + user.UserName,ConsoleColor.Blue);
        }

        public IList<User> GetRelativeRadioUsers(User user)
        {
            if (User.IsDefaultAdmin(user))
                return GetAllUsers();
            if (user.Type != UserType.PlayManager && user.Type != UserType.System)
                return new List<User>();
            if (user.Radios.Count == 0)
                return new List<User>();
            List<object> values = new List<object>();
            List<string> parameName = new List<string>();
            StringBuilder builder =
                new StringBuilder(@"c.id IN (SELECT UserID FROM UserRadios WHERE RadioID IN (");
            for (int i = 0; i < user.Radios.Count; i++)
            {
                string p = string.Format("radioID{0}",i);
                builder.Append('@'+p);
                parameName.Add(p);
                values.Add(user.Radios[i].ID);
                builder.Append(',');
            }
            builder.Length--;
            builder.Append(")) AND ((Roles & @roleTest)!=0 OR c.id=@userID)");
            parameName.Add("userID");
            values.Add(user.UserID);
            parameName.Add("roleTest");
            if(user.Type==UserType.System)
                values.Add(playManager|archiveManager|publicUser);
            else
                values.Add(archiveManager | publicUser);
            
            return GetUsersByFilter(builder.ToString(), parameName.ToArray(), values.ToArray());
        }
        public User GetUserByID(long userID)
        {
            
            string filter = "c.ID=@userID";
            string[] paramNames = new string[] { "userID" };
            IList<User> res = GetUsersByFilter(filter, paramNames, new object[] { userID });
            if (res.Count == 0)
                return null;
            return res[0];
            
        }

        public UserType[] GetEnabledUserTypes()
        {
            if (Properties.Settings.Default.EnableLimitedUser)
                return new UserType[] { UserType.System, UserType.PlayManager, UserType.ArchiveManager, UserType.Public };
            return new UserType[] { UserType.System, UserType.PlayManager, UserType.ArchiveManager };
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

    }
}
