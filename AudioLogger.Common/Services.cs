using System;
using System.Collections.Generic;
using System.IO;

namespace AudioLogger.Common
{
    /// <summary>
    /// ServiceLocator fetches this service and the others it lists over tcp remoting under the
    /// interface name without its leading I, so the names must match on both sides.
    /// </summary>
    public interface IUserManagementService
    {
        User CreateDefaultUser();
        UpdateUserResult UpdateUser(User user);
        /// <summary>
        /// The ID comes back through userID beside the result.
        /// </summary>
        InsertUserResult InsertUser(User user, out long userID);
        UserDeleteResult DeleteUser(User user);
        bool IsLoggedIn(long userID);
        UserLoginResult PerformLogin(string username, string password);
        void PerformLogoff(User user);
        IList<User> GetRelativeRadioUsers(User user);
        User GetUserByID(long userID);
        UserType[] GetEnabledUserTypes();
    }

    public interface IRadiosService
    {
        IList<Radio> GetAllRadios();
        void AddRadio(Radio radio);
        void UpdateRadio(Radio radio);
        void RemoveRadio(int radioID);
        IList<Radio> GetRadiosIfAssociatedWithRecorder(int[] radioIDs);
        SilenceDescriptor[] GetSilencesForTimeRange(int radioID, DateTime startDate, DateTime endDate);
        /// <summary>
        /// The channel count and a base date come back as out values beside the stream.
        /// </summary>
        Stream GetLiveStream(int radioID, int sampleRate, int bitsPerSample, out int channels, out DateTime baseDate);
        Stream GetContinuousStream(DateTime startDate, int radioID, int sampleRate, int bitsPerSample, out int channels);
    }

    public interface IAutoExportService
    {
        IList<RadioAutoExportConfig> GetRadioSettings(long userID);
        void UpdateConfig(IList<RadioAutoExportConfig> newSetting);
        DirectoryPath GetAutoExportWaveFolder(int radioID);
    }

    public interface IBackupService
    {
        IList<RecorderBackupConfig> GetRadioSettings(long userID);
        void UpdateConfig(IList<RecorderBackupConfig> newSetting);
        DirectoryPath GetBackupFolder(int radioID, string computerName);
    }

    public interface ILicenseInfoService
    {
        string GetProductName();
        string GetSettingValue(string key);
        string GetCustomerInfoText();
        DateTime GetExpirationDate();
        string GetVersion();
    }

    public interface ILogService
    {
        string[] GetFileList();
        string[] GetLogLines(string fileName);
        string[] GetLogLines(DateTime startDate, DateTime endDate);
    }

    public interface IRemoteScheduleProvider
    {
        int RadioID { get; }
        DbScheduleAppointmentList GetList(DateTime startDate, DateTime endDate);
        int[] Synchronize(DbScheduleAppointmentList dirties, DbScheduleAppointmentList deleteList);
        /// <summary>
        /// Takes a radioID of its own as well as the provider's RadioID.
        /// </summary>
        DbScheduleAppointmentList GetListAndProcessSilence(int radioID, DateTime startDate, DateTime endDate, TimeSpan? startFrom, TimeSpan? startTo, TimeSpan? endFrom, TimeSpan? endTo, string title, bool? completeData);
    }

    public interface IRemoteScheduleProviderFactory
    {
        /// <summary>
        /// The radio ID given here is the one the provider's RadioID exposes.
        /// </summary>
        IRemoteScheduleProvider CreateInstace(int radioID);
    }

    public interface IProgramExporter
    {
        bool CreateXml { get; set; }
        bool FromAutoExport { get; set; }
        event EventHandler<ReportProgressEventArgs> ReportProgress;
        ProgramExportResult ExportProgram(DbScheduleAppointment appointment);
        string GetAutoExportedPathIfReachable(DbScheduleAppointment program);
        string GetAutoExportedMp3PathIfReachable(DbScheduleAppointment program);
        void Cancel();
    }
}
