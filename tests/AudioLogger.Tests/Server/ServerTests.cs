using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using AudioLogger.Common;
using AudioLogger.Server;
using Galrovel.Common.Remoting;
using Xunit;

namespace AudioLogger.Tests.Server
{
    /// <summary>
    /// Starts the server in this process on loopback (MariaDB with Schema.sql applied must be running)
    /// and adds two radios for the tests' users.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const int Port = 18085;
        public readonly int[] RadioIDs = new int[2];

        public ServerFixture()
        {
            Program.Start(Port);
            for (int i = 0; i < RadioIDs.Length; i++)
                RadioIDs[i] = Convert.ToInt32(Execute("INSERT INTO Radios (RadioName) VALUES ('Test radio')\r\nSELECT LAST_INSERT_ID()"));
        }

        public T Get<T>()
        {
            return ActivatorHelper.GetService<T>("tcp://127.0.0.1:{0}/{1}", Port.ToString(), typeof(T).Name.Substring(1));
        }

        public void Dispose()
        {
            Execute("DELETE FROM Radios WHERE ID IN (" + string.Join(",", RadioIDs) + ")");
            Program.Stop();
            // The client windows' logoff at ApplicationExit (AudioLoggerPresenter) ends with the
            // client's process: a later program's exit here would find no server and wait on a message box.
            typeof(System.Windows.Forms.Application).GetField("ApplicationExit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        private static object Execute(string sql)
        {
            using (DbConnection connection = SqlClient.SqlClientFactory.Instance.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }
    }

    /// <summary>The tests that use the in-process server share one, one test at a time.</summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    [Collection("Server")]
    public class ServerTests
    {
        private readonly ServerFixture server;
        private readonly IUserManagementService users;

        public ServerTests(ServerFixture server)
        {
            this.server = server;
            users = server.Get<IUserManagementService>();
        }

        private User NewUser(params int[] radioIDs)
        {
            User user = users.CreateDefaultUser();
            user.UserName = "test" + Guid.NewGuid().ToString("N").Substring(0, 12);
            user.Password = "secret";
            user.FirstName = "First";
            user.LastName = "Last";
            foreach (int id in radioIDs)
                user.Radios.Add(new Radio { ID = id });
            long userID;
            Assert.Equal(InsertUserResult.Success, users.InsertUser(user, out userID));
            user.UserID = userID;
            return user;
        }

        [Fact]
        public void DefaultAdminLogsInAndOff_WrongPasswordIsRefused()
        {
            UserLoginResult result = users.PerformLogin(User.AdminUserName, "admin");
            Assert.Equal(LoginResultState.Success, result.State);
            Assert.Equal(UserType.SystemUser, result.User.Type);
            Assert.True(users.IsLoggedIn(result.User.UserID));
            users.PerformLogoff(result.User);
            Assert.False(users.IsLoggedIn(result.User.UserID));

            Assert.Equal(LoginResultState.UserNotFound, users.PerformLogin(User.AdminUserName, "wrong").State);
        }

        [Fact]
        public void UserWithTwoRadiosIsInsertedListedUpdatedDisabledAndDeleted()
        {
            User user = NewUser(server.RadioIDs);
            User admin = users.PerformLogin(User.AdminUserName, "admin").User;
            User listed = users.GetRelativeRadioUsers(admin).Single(u => u.UserID == user.UserID);
            Assert.Equal(user.UserName, listed.UserName);
            Assert.Null(listed.Password);
            Assert.Equal(server.RadioIDs.OrderBy(i => i), listed.Radios.Select(r => r.ID).OrderBy(i => i));

            User same = users.CreateDefaultUser();
            same.UserName = user.UserName;
            long sameID;
            Assert.Equal(InsertUserResult.UserNameExists, users.InsertUser(same, out sameID));

            listed.UserName = User.AdminUserName;
            Assert.Equal(UpdateUserResult.DuplicateUserName, users.UpdateUser(listed));
            listed.UserName = user.UserName;
            listed.LastName = "Changed";
            listed.Radios.RemoveAt(1);
            Assert.Equal(UpdateUserResult.Success, users.UpdateUser(listed));
            User updated = users.GetUserByID(user.UserID);
            Assert.Equal("Changed", updated.LastName);
            Assert.Single(updated.Radios);

            updated.Enabled = false;
            Assert.Equal(UpdateUserResult.Success, users.UpdateUser(updated));
            Assert.Equal(LoginResultState.UserDisabled, users.PerformLogin(user.UserName, "secret").State);

            Assert.Equal(UserDeleteResult.Success, users.DeleteUser(updated));
            Assert.Null(users.GetUserByID(user.UserID));
        }

        [Fact]
        public void AManagerUpdatingAUserKeepsItsOtherRadios()
        {
            User user = NewUser(server.RadioIDs);
            User manager = users.CreateDefaultUser();
            manager.Type = UserType.PlayManager;
            manager.Radios.Add(new Radio { ID = server.RadioIDs[0] });
            User listed = users.GetRelativeRadioUsers(manager).Single(u => u.UserID == user.UserID);
            Assert.Equal(UpdateUserResult.Success, users.UpdateUser(listed));
            Assert.Equal(2, users.GetUserByID(user.UserID).Radios.Count);
            users.DeleteUser(user);
        }

        [Fact]
        public void LoggedInUserCannotBeDeleted()
        {
            User user = NewUser();
            User loggedIn = users.PerformLogin(user.UserName, "secret").User;
            Assert.Equal(UserDeleteResult.UserIsLoggedIn, users.DeleteUser(loggedIn));
            users.PerformLogoff(loggedIn);
            Assert.Equal(UserDeleteResult.Success, users.DeleteUser(loggedIn));
        }

        [Fact]
        public void EnabledUserTypesListTheRoles()
        {
            Assert.Equal(new[] { UserType.SystemUser, UserType.PlayManager, UserType.ArchiveManager, UserType.PublicUser },
                users.GetEnabledUserTypes());
            Assert.Equal(UserType.PublicUser, users.CreateDefaultUser().Type);
        }

        [Fact]
        public void LicenseInfoAnswersFromTheRefusingLicence()
        {
            ILicenseInfoService license = server.Get<ILicenseInfoService>();
            Assert.Equal("false", license.GetSettingValue("Backup"));
            Assert.Equal("0", license.GetSettingValue("RadioCount"));
            Assert.True(license.GetExpirationDate() < DateTime.Now);
        }

        [Fact]
        public void LogServiceListsTheDaysFileAndReturnsItsLinesBetweenTwoTimes()
        {
            string message = "log test " + Guid.NewGuid();
            DateTime start = DateTime.Now.AddSeconds(-1);
            Program.Log(message + "\r\nsecond line", ConsoleColor.Gray);
            ILogService log = server.Get<ILogService>();

            Assert.Contains("AudioLogger_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt", log.GetFileList());
            string[] lines = log.GetLogLines(start, DateTime.Now.AddSeconds(1));
            Assert.Contains(lines, l => l.EndsWith("\t" + message + Environment.NewLine + "second line"));
            Assert.DoesNotContain(log.GetLogLines(start.AddHours(-1), start.AddSeconds(-1)), l => l.Contains(message));
            Assert.Empty(log.GetLogLines(Path.Combine("..", "AudioLogger.Server.exe")));
        }
    }
}
