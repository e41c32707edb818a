using System;

namespace AudioLogger.Common
{
    /// <summary>
    /// The four roles of the Character table's role bits (0x40.., 0x20.., 0x10.., 0x08..).
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// Members number 0 upward in this order, so inserting one shifts every later value.
        /// </summary>
        SystemUser,
        PlayManager,
        ArchiveManager,
        PublicUser
    }

    public enum Gender
    {
        Male,
        Female
    }

    public enum InsertUserResult
    {
        Success,
        UserNameExists
    }

    public enum UpdateUserResult
    {
        Success,
        DuplicateUserName,
        UserNotFound
    }

    public enum UserDeleteResult
    {
        Success,
        UserNotFound,
        UserIsLoggedIn
    }

    public enum LoginResultState
    {
        /// <summary>
        /// Success is 0, so a default LoginResultState reads as Success.
        /// </summary>
        Success,
        UserNotFound,
        UserDisabled,
        UpdateFailed
    }

    public enum RecordFormat
    {
        NativeWav,
        Mp3
    }

    public enum ProgramExportResultState
    {
        Success,
        Cancelled,
        DeclinedByUser,
        InsufficientDiskSpace,
        NoWitnessAvailable,
        UnknownError,
        AutoExportFileNotFound
    }

    public enum MarkerType
    {
        Done,
        Marked
    }

    public enum LabelType
    {
        NotRequired
    }
}
