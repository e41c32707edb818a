using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using AudioLogger.Common;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common.Remoting;
using MultiLang;

namespace AudioLogger.Client
{
    /// <summary>
    /// The server's services, reached through remoting at the server named in the settings and the
    /// port of the application settings. Each proxy is made on first use, and made again when the
    /// server name has changed.
    /// </summary>
    public class ServiceLocator
    {
        /// <summary>
        /// The one instance, made on the first read of Locator.
        /// </summary>
        private static ServiceLocator locator;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private string serverName;

        public static ServiceLocator Locator
        {
            get
            {
                // The private constructor runs only here, so the tcp channel is registered and the
                // ServerUnavailable handler is hooked at most once.
                if (locator == null)
                    locator = new ServiceLocator();
                return locator;
            }
        }

        private ServiceLocator()
        {
            // An in-process server may have registered the tcp channel already.
            if (ChannelServices.GetChannel("tcp") == null)
                ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            ActivatorHelper.ServerUnavailable += new Action<MethodCallFailureEventArgs>(ActivatorHelper_ServerUnavailable);
        }

        /// <summary>
        /// Retry calls the server again; Cancel ends the call with a ServiceCallCancelledException,
        /// which every command catches.
        /// </summary>
        private static void ActivatorHelper_ServerUnavailable(MethodCallFailureEventArgs e)
        {
            DialogResult result = KryptonMessageBox.Show(ml.ml_string(450, "ارتباط با سرور برقرار نمي باشد."), ml.ml_string(111, "خطا"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
            e.ActionToTake = result == DialogResult.Retry ? ServerUnavailableAction.Retry : ServerUnavailableAction.Cancel;
        }

        private T GetService<T>(string name)
        {
            lock (services)
            {
                // Checked on every call, so a changed server name drops all cached proxies and
                // each service is fetched again from the new server.
                if (serverName != Settings.Current.ServerName)
                {
                    services.Clear();
                    serverName = Settings.Current.ServerName;
                }
                object service;
                if (!services.TryGetValue(typeof(T), out service))
                {
                    service = ActivatorHelper.GetService<T>("tcp://{0}:{1}/{2}", serverName, Properties.Settings.Default.RemotingPort.ToString(), name);
                    services[typeof(T)] = service;
                }
                return (T)service;
            }
        }

        public IUserManagementService UserManagementService
        {
            get { return GetService<IUserManagementService>("UserManagementService"); }
        }

        public IRadiosService RadiosService
        {
            get { return GetService<IRadiosService>("RadiosService"); }
        }

        public IAutoExportService AutoExportService
        {
            get { return GetService<IAutoExportService>("AutoExportService"); }
        }

        public IBackupService BackupService
        {
            get { return GetService<IBackupService>("BackupService"); }
        }

        public ILicenseInfoService LicenseInfoService
        {
            get { return GetService<ILicenseInfoService>("LicenseInfoService"); }
        }

        public ILogService LogService
        {
            get { return GetService<ILogService>("LogService"); }
        }

        public IRemoteScheduleProviderFactory RemoteScheduleProviderFactory
        {
            get { return GetService<IRemoteScheduleProviderFactory>("RemoteScheduleProviderFactory"); }
        }
    }
}
