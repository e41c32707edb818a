namespace AudioLogger.Client.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The client's images, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("AudioLogger.Client.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap About
        {
            get { return (Bitmap)ResourceManager.GetObject("About", Culture); }
        }

        internal static Bitmap Save
        {
            get { return (Bitmap)ResourceManager.GetObject("Save", Culture); }
        }

        internal static Bitmap Extract
        {
            get { return (Bitmap)ResourceManager.GetObject("Extract", Culture); }
        }

        internal static Bitmap Delete_1_
        {
            get { return (Bitmap)ResourceManager.GetObject("Delete_1_", Culture); }
        }

        internal static Bitmap Delete_1__fade
        {
            get { return (Bitmap)ResourceManager.GetObject("Delete_1__fade", Culture); }
        }

        internal static Bitmap Delete_1_12
        {
            get { return (Bitmap)ResourceManager.GetObject("Delete_1_12", Culture); }
        }

        internal static Bitmap Delete_1__fade12
        {
            get { return (Bitmap)ResourceManager.GetObject("Delete_1__fade12", Culture); }
        }

        internal static Icon error
        {
            get { return (Icon)ResourceManager.GetObject("error", Culture); }
        }
    }
}
