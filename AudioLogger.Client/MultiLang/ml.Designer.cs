using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace MultiLang
{
	internal class ml
	{
		private static string RootNamespace;
		private static System.Resources.ResourceManager ResMgr;
		public static string[] SupportedCultures ;

        static ml()
		{
			RootNamespace = "AudioLogger.Client";
            ResMgr = new System.Resources.ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
            SupportedCultures = new string[] { "fa", "ar", "en" };
			
        }

		public static void ml_UseCulture(CultureInfo ci)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
		}

		public static string ml_string(int StringID, string Text)
		{
			return ml_resource(StringID);
		}

		public static string ml_resource(int StringID)
		{
			return ResMgr.GetString("_" + StringID.ToString());
		}
	}
}
