using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using AudioLogger.Common;
using DaldaRa;
using Xunit;

namespace AudioLogger.Tests.Shared
{
    public class CommonTypesTests
    {
        private static T RoundTrip<T>(T value)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, value);
                // Rewinding is required; otherwise Deserialize starts reading at the end of what
                // was just written.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void UserAndRadioSurviveRemotingCopyAndCompareEqualById()
        {
            var radio = new Radio { ID = 3, Title = "FM", RecordFormat = RecordFormat.Mp3, Stereo = true };
            var user = new User { UserID = 7, UserName = "ali", Type = UserType.PlayManager };
            user.Radios.Add(radio);

            User copy = RoundTrip(user);

            Assert.NotSame(user, copy);
            Assert.Equal("ali", copy.UserName);
            // Radios compare by ID, so the deserialized radio equals the original.
            Assert.Equal(radio, Assert.Single(copy.Radios));
            Assert.Equal("FM", copy.Radios[0].Title);
            // The client drops the logged-on user from the server's list by value.
            var users = new List<User> { new User { UserID = 1 }, copy };
            // Remove succeeds only because User equality goes by UserID, since copy is a separate
            // instance.
            Assert.True(users.Remove(user));
            // A different ID is enough to make radios unequal.
            Assert.NotEqual(new Radio { ID = 4 }, radio);
        }

        [Fact]
        public void DirectoryPathTellsShareFromLocalAndNamesItsComputer()
        {
            var share = new DirectoryPath { Directory = @"\\rec-pc\audio\wav" };
            var local = new DirectoryPath { Directory = "/var/audio" };

            Assert.True(share.IsUNCPath);
            Assert.Equal("rec-pc", share.GetComputerName());
            Assert.False(local.IsUNCPath);
            // A path that is not a UNC share reports its computer as "localhost".
            Assert.Equal("localhost", local.GetComputerName());
            // Host and share differ here only in letter case, and the paths still compare equal.
            Assert.Equal(new DirectoryPath { Directory = @"\\REC-PC\Audio\wav" }, share);
        }

        [Fact]
        public void DirectoryExistsIsFalseForNoPathAndTrueForAnExistingFolder()
        {
            Assert.False(DirectoryPath.DirectoryExists(null));
            // A DirectoryPath with no Directory set counts as not existing, the same as null.
            Assert.False(DirectoryPath.DirectoryExists(new DirectoryPath()));
            Assert.True(DirectoryPath.DirectoryExists(new DirectoryPath { Directory = Path.GetTempPath() }));
        }

        [Fact]
        public void ExportFileNameFollowsTheServersAutoExportName()
        {
            var program = new DbScheduleAppointment
            {
                Subject = "News",
                StartTime = new DateTime(2024, 3, 5, 8, 30, 0),
                EndTime = new DateTime(2024, 3, 5, 9, 15, 30),
                UniqueID = 42
            };
            // AutoExport.cs: {2:yyyy_MM}\{2:dd}\{1}-{2:yyMMdd_HHmmss}-{3:HHmmss}-{0} with ID, title, start, end.
            Assert.Equal("News-240305_083000-091530-42", program.GetExportFileName());
        }

        [Fact]
        public void OriginalProgramIdIsReadFromContent()
        {
            Assert.Equal(1234L, new DbScheduleAppointment { Content = "1234" }.OriginalProgramID);
            // Empty Content yields -1 as the original program ID.
            Assert.Equal(-1L, new DbScheduleAppointment { Content = "" }.OriginalProgramID);
        }

        [Fact]
        public void FolderStringsAreViewsOfTheirDirectoryPaths()
        {
            var export = new RadioAutoExportConfig(new Radio { ID = 1 }) { DestinationWAVFolder = @"\\nas\wav" };
            Assert.Equal(@"\\nas\wav", export.DestinationWAVDirectoryPath.Directory);
            export.DestinationMP3DirectoryPath = new DirectoryPath { Directory = "/mp3" };
            Assert.Equal("/mp3", export.DestinationMP3Folder);

            var backup = new RecorderBackupConfig(1, "localhost");
            Assert.Null(backup.BackupFolder);
            backup.BackupFolder = "/backup";
            // The folder string survives serialization and is still readable through its
            // DirectoryPath.
            Assert.Equal("/backup", RoundTrip(backup).BackupFolderDirectoryPath.Directory);
        }

        [Fact]
        public void Mp3SettingsCompareByValue()
        {
            var a = new Mp3Settings { Bitrate = (Mp3ConversionSettings.Mp3Bitrate)128, VoiceEncodeMode = true };
            var b = new Mp3Settings { Bitrate = (Mp3ConversionSettings.Mp3Bitrate)128, VoiceEncodeMode = true };
            Assert.Equal(a, b);
            // VoiceEncodeMode takes part in equality, not only Bitrate.
            b.VoiceEncodeMode = false;
            Assert.NotEqual(a, b);
        }
    }
}
