using System;
using AudioLogger.Common;

namespace AudioLogger.Server
{
    /// <summary>
    /// Makes a client the schedule provider of a radio, served by reference.
    /// </summary>
    public class RemoteScheduleProviderFactory : MarshalByRefObject, IRemoteScheduleProviderFactory
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public IRemoteScheduleProvider CreateInstace(int radioID)
        {
            return new RemoteScheduleProvider(radioID);
        }
    }
}
