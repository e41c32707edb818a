using System;
using System.Drawing;
using System.Windows.Forms;
using AudioLogger.Common;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common.Remoting;
using MultiLang;

namespace AudioLogger.Client
{
    /// <summary>
    /// Asks for a user name and password and logs in through the server. The last user name is
    /// offered again from the history.
    /// </summary>
    public class Login : KryptonForm
    {
        private KryptonTextBox txtUserName;
        private KryptonTextBox txtPassword;
        private KryptonLabel lblError;
        private KryptonButton btnOk;
        private KryptonButton btnCancel;

        public Login()
        {
            Text = ml.ml_string(451, "ورود به سيستم");
            // The layout below places labels on the right of their boxes to match the
            // right-to-left text.
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 160);

            KryptonLabel lblUserName = new KryptonLabel() { Text = ml.ml_string(452, "نام كاربري:"), Location = new Point(230, 15), Size = new Size(100, 22) };
            txtUserName = new KryptonTextBox() { Name = "txtUserName", Location = new Point(10, 15), Size = new Size(215, 22) };
            KryptonLabel lblPassword = new KryptonLabel() { Text = ml.ml_string(453, "كلمه عبور:"), Location = new Point(230, 48), Size = new Size(100, 22) };
            txtPassword = new KryptonTextBox() { Name = "txtPassword", Location = new Point(10, 48), Size = new Size(215, 22), UseSystemPasswordChar = true };
            lblError = new KryptonLabel() { Name = "lblError", Location = new Point(10, 80), Size = new Size(320, 22), ForeColor = Color.Red };
            btnOk = new KryptonButton() { Name = "btnOk", Text = ml.ml_string(454, "ورود"), Location = new Point(135, 115), Size = new Size(90, 28) };
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancel = new KryptonButton() { Name = "btnCancel", Text = ml.ml_string(449, "انصراف"), Location = new Point(35, 115), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblUserName, txtUserName, lblPassword, txtPassword, lblError, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // A remembered name is filled in here, and OnShown then moves focus to the password.
            txtUserName.Text = History.Default.LastUsername;
        }

        /// <summary>
        /// The user logged in, once the dialog closes with OK.
        /// </summary>
        public User User { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Focus is set in OnShown because the control cannot take focus before the form is
            // visible.
            if (txtUserName.Text.Length > 0)
                txtPassword.Focus();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            UserLoginResult result;
            try
            {
                // The name is trimmed, but the password is sent exactly as typed, so its spaces
                // count.
                result = ServiceLocator.Locator.UserManagementService.PerformLogin(txtUserName.Text.Trim(), txtPassword.Text);
            }
            catch (ServiceCallCancelledException)
            {
                // A cancelled call leaves the dialog open with both fields unchanged.
                return;
            }
            switch (result.State)
            {
                case LoginResultState.Success:
                    User = result.User;
                    // The history keeps the name returned by the server, and only after a
                    // successful login.
                    History.Default.LastUsername = User.UserName;
                    // Setting DialogResult closes the modal dialog. User is set before this so the
                    // caller can read it.
                    DialogResult = DialogResult.OK;
                    return;
                case LoginResultState.UserNotFound:
                    lblError.Text = ml.ml_string(455, "نام كاربري يا كلمه عبور اشتباه است.");
                    break;
                case LoginResultState.UserDisabled:
                    lblError.Text = ml.ml_string(456, "اين كاربر غير فعال شده است.");
                    break;
                default:
                    lblError.Text = ml.ml_string(457, "ورود به سيستم انجام نشد.");
                    break;
            }
            // Every failure clears the password and keeps the name for another try.
            txtPassword.Clear();
            txtPassword.Focus();
        }
    }
}
