/*
 * ErrorProvider whose constructors all set its icon to the application's error resource.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace AudioLogger.Client
{
    public class CustomErrorProvider : ErrorProvider
    {
        public CustomErrorProvider()
            : base()
        {
            this.Icon = Properties.Resources.error;
        }

        public CustomErrorProvider(ContainerControl container)
            : base(container)
        {
            this.Icon = Properties.Resources.error;
        }
        public CustomErrorProvider(IContainer container)
            : base(container)
        {
            this.Icon = Properties.Resources.error;
        }

        /// <summary>
        /// Re-declared as Hidden so designer code does not serialize an icon over the one set by
        /// the constructor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Icon Icon
        {
            get { return base.Icon; }
            set { base.Icon = value; }
        }
    }
}
