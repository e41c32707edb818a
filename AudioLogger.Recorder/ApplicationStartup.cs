using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Threading;
public class ApplicationStartup : MarshalByRefObject, IFirstInstance
{
   [DllImport("user32.dll")]
   private static extern void SetWindowPlacement(IntPtr handle,
      ref WindowPlacement param);
   private static WindowPlacement wpParam;

   static ApplicationStartup()
   {
      wpParam = new WindowPlacement((uint)Marshal.SizeOf(typeof(WindowPlacement)), 0, WindowPlacementCommand.Restore, Point.Empty, Point.Empty, Rectangle.Empty);
   }
   private struct WindowPlacement
   {
      public uint length;
      public uint flags;
      public WindowPlacementCommand showCmd;
      public Point ptMinPosition;
      public Point ptMaxPosition;
      public Rectangle rcNormalPosition;

      public WindowPlacement(uint length, uint flags, WindowPlacementCommand showCmd, Point ptMinPosition, Point ptMaxPosition, Rectangle rcNormalPosition)
      {
         this.length = length;
         this.flags = flags;
         this.showCmd = showCmd;
         this.ptMinPosition = ptMinPosition;
         this.ptMaxPosition = ptMaxPosition;
         this.rcNormalPosition = rcNormalPosition;
      }
   }
   private enum WindowPlacementCommand : int
   {
      SW_HIDE = 0,
      ShowNormal = 1,
      ShowMinimized = 2,
      ShowMaximized = 3,
      ShowNoActivate = 4,
      Show = 5,
      Minimize = 6,
      ShowMinNoActive = 7,
      ShowNa = 8,
      Restore = 9,
      ShowDefault = 10,
      ForceMinimize = 11,
      Max = 11
   }
   private enum SetWindowInsertAfterValues : int
   {
      Top = 0,
      BoTtom = 1,
      ToPmost = -1,
      NoTopMost = -2
   }

   [Flags]
   private enum SetWindowPosFlags : int
   {
      None = 0x0,
      NoSize = 0x0001,
      NoMove = 0x0002,
      NoZorder = 0x0004,
      NoRedraw = 0x0008,
      NoActivate = 0x0010,
      FrameChanged = 0x0020,
      ShowWindow = 0x0040,
      HideWindow = 0x0080,
      NoCopyBits = 0x0100,
      NoOwnerZOrder = 0x0200,
      NoSendChanging = 0x0400
   }

   private static ApplicationStartup instance = null;
   public static ApplicationStartup Instance
   {
      get
      {
         if (instance == null)
            instance = new ApplicationStartup();
         return instance;
      }
   }

   private bool isSingleInstanceApplication = true;
   private bool bringToTop = true;
   private Form mainForm = null;
   private bool catchApplicationExceptions = true;
   private object myLock = new object();

   private ApplicationStartup()
   {
   }

   public bool IsSingleInstanceApplication
   {
      get { return this.isSingleInstanceApplication; }
      set { this.isSingleInstanceApplication = value; }
   }
   public bool BringToTop
   {
      get { return this.bringToTop; }
      set { this.bringToTop = value; }
   }
   public Form MainForm
   {
      get { return this.mainForm; }
   }
   public bool CatchApplicationExceptions
   {
      get { return this.catchApplicationExceptions; }
      set { this.catchApplicationExceptions = value; }
   }

   public virtual void Run(Form mainForm)
   {
      if (this.mainForm != null)
         throw new InvalidOperationException("Application already run.");

      var preArgs = new PreApplicationRunEventArgs();
      this.mainForm = mainForm;
      mainForm.TopLevel = true;

      if (!isSingleInstanceApplication)
      {
         this.OnPreApplicationRun(preArgs);
         if (!preArgs.Cancel)
            Application.Run(mainForm);
         return;
      }

      try
      {

         if (!this.TryToRegisterServerChannel())
         {
            IFirstInstance firstInstance = (IFirstInstance)Activator.GetObject(
               typeof(IFirstInstance),
               String.Format("ipc://{0}/ServerObject.rem",
               Assembly.GetEntryAssembly().Location.Replace('/', '_')));

            FirstInstanceDetectedEventArgs args = new FirstInstanceDetectedEventArgs();
            this.OnFirstInstanceDetected(args);
            if (!args.CancelSingleInstanceMechanism)
            {
               firstInstance.AnotherInstanceCreated(new NextInstanceInfo(
                   args.Message, 
                   Environment.CommandLine, 
                   ParseCommandLine(Environment.CommandLine)));
               return;
            }
         }
      }
      catch (Exception ex)
      {
         InternalLogException("Unable to initiate single instance mechanism", ex);
      }

      this.OnPreApplicationRun(preArgs);
      if (!preArgs.Cancel)
         Application.Run(mainForm);
   }
   public override object InitializeLifetimeService()
   {
      return null;
   }
   private ReadOnlyCollection<string> ParseCommandLine(string rawCommandLine)
   {
      rawCommandLine = rawCommandLine.Trim() + " ";
      List<string> commandLineItems = new List<string>();
      bool inQuotes = false;
      StringBuilder sb = new StringBuilder();
      foreach (char c in rawCommandLine)
      {
         if (c == '"')
         {
            inQuotes = !inQuotes;
            continue;
         }
         if (c == ' ' && !inQuotes)
         {
            if (sb.Length > 0)
            {
               commandLineItems.Add(sb.ToString());
               sb.Remove(0, sb.Length);
            }
            continue;
         }
         sb.Append(c);
      }

      if (commandLineItems.Count > 0)
         commandLineItems.RemoveAt(0);
      return new ReadOnlyCollection<string>(commandLineItems);
   }
   private bool TryToRegisterServerChannel()
   {
      try
      {
         // Mono refuses a second registration of the URI that Marshal below registers.
         if (Type.GetType("Mono.Runtime") == null) RemotingConfiguration.RegisterWellKnownServiceType(typeof(IFirstInstance), "ServerObject.rem",
             WellKnownObjectMode.Singleton);
         RemotingServices.Marshal(this, "ServerObject.rem", typeof(IFirstInstance));
         IDictionary channelProperties = new Hashtable();
         // Mono makes the port a socket file in the temp folder, so the name holds no '/'.
         channelProperties["portName"] = Assembly.GetEntryAssembly().Location.Replace('/', '_');
         channelProperties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
         channelProperties["exclusiveAddressUse"] = true;
         BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
         serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
         IpcChannel ipcChannel = new IpcChannel(channelProperties, null, serverProvider);
         ChannelServices.RegisterChannel(ipcChannel, false);
      }
      catch
      {
         return false;
      }
      return true;
   }

   public event EventHandler<StartupNextInstanceEventArgs> StartupNextInstance;
   protected virtual void OnStartupNextInstance(StartupNextInstanceEventArgs e)
   {
      if (this.bringToTop)
      {
         var formToBringToTop = Application.OpenForms.Cast<Form>().Where(p => p.Visible).LastOrDefault();
            if (formToBringToTop != null)
               formToBringToTop.Invoke(new MethodInvoker(
                  delegate
                  {
                     // Restore it to its previous size/position
                     formToBringToTop.WindowState = FormWindowState.Normal;
                     if (Type.GetType("Mono.Runtime") == null) SetWindowPlacement(formToBringToTop.Handle, ref wpParam);

                     formToBringToTop.TopMost = true;
                     formToBringToTop.TopMost = false;
                     formToBringToTop.Activate();
                  }));

      }
      if (this.StartupNextInstance != null)
         if (this.mainForm == null)
            this.StartupNextInstance(this, e);
         else
            this.mainForm.BeginInvoke(this.StartupNextInstance, this, e);
   }

   public event EventHandler<GlobalExceptionEventArgs> GlobalException;
   protected virtual void OnGlobalException(GlobalExceptionEventArgs e)
   {
      if (this.GlobalException != null)
         this.GlobalException(this, e);
   }

   public event EventHandler<FirstInstanceDetectedEventArgs> FirstInstanceDetected;
   protected virtual void OnFirstInstanceDetected(FirstInstanceDetectedEventArgs e)
   {
      if (this.FirstInstanceDetected != null)
         this.FirstInstanceDetected(this, e);
   }
   public event EventHandler<PreApplicationRunEventArgs> PreApplicationRun;
   protected virtual void OnPreApplicationRun(PreApplicationRunEventArgs e)
   {
      if (this.PreApplicationRun != null)
         this.PreApplicationRun(this, e);
   }

   private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
   {
      InternalLogException("Exception in non main thread", e.ExceptionObject);
      if(instance!=null)
         instance.OnGlobalException(new GlobalExceptionEventArgs((Exception)e.ExceptionObject, e.IsTerminating));
   }

   private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
   {
      InternalLogException("Exception in main thread", e.Exception);
      if (instance != null)
         instance.OnGlobalException(new GlobalExceptionEventArgs(e.Exception, false));
   }


   void IFirstInstance.AnotherInstanceCreated(NextInstanceInfo info)
   {
      lock (this.myLock)
         OnStartupNextInstance(new StartupNextInstanceEventArgs(info));
   }

   private static void InternalLogException(string prefix, object ex)
   {
      var logged = LogException(prefix, ex);

      string notLoggedMessage, message, caption;
      MessageBoxOptions messageBoxOptions;


      switch (CultureInfo.CurrentCulture.Name.Substring(0, 2))
      {
         case "fa":
            message = "خطاي نامشخص در نرم\u200Cافزار. سيستم موفق به ذخيره خطا در فايل لاگ شد. امكان خارج شدن از برنامه وجود دارد.";
            notLoggedMessage = "خطاي نامشخص در برنامه. سيستم قادر به ذخيره سازي لاگ خطا نمي باشد. لطفاً جزئيات خطا را يادداشت نموده و به اطلاع پشتيباني برسانيد.\r\nامكان بسته شدن برنامه وجود دارد.\r\n" + prefix + "\r\n" + ShortenText(ex.ToString());
            caption = "خطا";
            messageBoxOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            break;
         default:
            message = "Unknown error in program. Program could log the error.Application may now exit.";
            notLoggedMessage = "Unknown error in program. Program WAS UNABLE TO LOG THE ERROR.\r\nPlease WRITE DOWN the error and inform the support.\r\nApplication may now exit.\r\n" + prefix + "\r\n" + ShortenText(ex.ToString());
            caption = "Error";
            messageBoxOptions = 0;
            break;
      }
      if (!logged)
         message = notLoggedMessage;

      MessageBox.Show(
         instance.mainForm,
         message,
         caption,
         MessageBoxButtons.OK,
         MessageBoxIcon.Error,
         MessageBoxDefaultButton.Button1, messageBoxOptions);

   }

   internal static bool LogException(string prefix, object ex)
   {
      bool logResult = false;
      string baseFileName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
      try
      {
         if (!EventLog.SourceExists(baseFileName))
            EventLog.CreateEventSource(baseFileName, "Application");

         EventLog.WriteEntry(baseFileName, ex.ToString(), EventLogEntryType.Error);
         logResult = true;
      }
      catch
      {
      }

      string appendText = DateTime.Now.ToString() + "\r\n" + prefix + "\r\n" + ex.ToString() + "\r\n" + new string('-', 30) + "\r\n";
      string fileName;
      try
      {
         fileName = Path.Combine(
             Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), baseFileName + ".txt");
         File.AppendAllText(fileName, appendText);
         logResult = true;
      }
      catch
      {
      }

      try
      {
         fileName = Path.Combine("c:\\", baseFileName + ".txt");
         File.AppendAllText(fileName, appendText);
         logResult = true;
      }
      catch
      {
         try
         {
            fileName = Path.Combine("D:\\", baseFileName + ".txt");
            File.AppendAllText(fileName, appendText);
            logResult = true;
         }
         catch
         {
         }
      }
      return logResult;

   }

   private static string ShortenText(string p)
   {
      if (p.Length > 500)
         return p.Substring(0, 500 - 3) + "...";
      else
         return p;
   }

}
