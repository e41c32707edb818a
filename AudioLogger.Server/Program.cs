using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Galrovel.Common;

namespace AudioLogger.Server
{
    /// <summary>
    /// The server: serves its services over TCP remoting as singletons at
    /// tcp://server:RemotingPort/&lt;service class name&gt; until Ctrl+C.
    /// </summary>
    public static class Program
    {
        private static readonly object logLock = new object();
        private static readonly List<MarshalByRefObject> services = new List<MarshalByRefObject>();
        private static TcpChannel channel;
        private static WitnessHttpHost httpHost;

        public static string ConnectionString { get; private set; }

        public static IGalrovelLicense License { get; private set; }

        static void Main()
        {
            ManualResetEvent stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stopped.Set();
            };
            Start(Properties.Settings.Default.RemotingPort);
            stopped.WaitOne();
            Stop();
        }

        public static void Start(int port)
        {
            Properties.Settings settings = Properties.Settings.Default;
            ConnectionString connection = new ConnectionString();
            connection.DataSource = settings.DataSource;
            connection.InitialCatalog = settings.InitialCatalog;
            connection.UserName = settings.UserName;
            connection.Password = settings.Password;
            ConnectionString = connection.GetConnectionString();
            License = LicenseProxy.Instance;

            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            // A failing call reaches the client as an InternalServerException, which ProxyWrapper passes on.
            serverProvider.Next = new Galrovel.Common.Remoting.ServerExceptionPolicySinkProvider();
            IDictionary properties = new Hashtable();
            properties["name"] = "AudioLogger.Server";
            properties["port"] = port;
            channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            ChannelServices.RegisterChannel(channel, false);

            Serve(new UserManagementService());
            Serve(new LicenseInfoService());
            Serve(new LogService());
            Serve(new RadiosService());
            Serve(new BackupService());
            Serve(new AutoExportService());
            Serve(new RemoteScheduleProviderFactory());
            Backup.Initialize();
            AutoExport.Initialize();

            httpHost = new WitnessHttpHost(settings.HttpPort);
            httpHost.Start();

            Log(string.Format("AudioLogger server started. Remoting port:{0} HTTP port:{1}", port, settings.HttpPort), ConsoleColor.Green);
        }

        public static void Stop()
        {
            foreach (MarshalByRefObject service in services)
                RemotingServices.Disconnect(service);
            services.Clear();
            ChannelServices.UnregisterChannel(channel);
            httpHost.Stop();
            Quartz.Impl.StdSchedulerFactory.GetDefaultScheduler().Result.Shutdown().Wait();
            Log("AudioLogger server stopped.", ConsoleColor.Green);
        }

        private static void Serve(MarshalByRefObject service)
        {
            RemotingServices.Marshal(service, service.GetType().Name);
            services.Add(service);
        }

        /// <summary>
        /// Writes a message to the console and to Log/AudioLogger_yyyy-MM-dd.txt, each entry
        /// beginning "yyyy/MM/dd HH:mm:ss\t" as LogService reads it.
        /// </summary>
        public static void Log(string message, ConsoleColor color)
        {
            lock (logLock)
            {
                DateTime now = DateTime.Now;
                string entry = now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "\t" + message;
                Console.ForegroundColor = color;
                Console.WriteLine(entry);
                Console.ResetColor();
                string directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                Directory.CreateDirectory(directory);
                File.AppendAllText(Path.Combine(directory, "AudioLogger_" + now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".txt"), entry + Environment.NewLine);
            }
        }
    }
}
