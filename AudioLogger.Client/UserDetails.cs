/*
 * Edits a user account in a modal dialog and sends the result to the user management service.
 * Insert and the public Modify go through the private Modify, which reuses one dialog instance: it
 * calls SetUser to load the user, shows the dialog, and on OK calls GetUser to copy the unbound
 * choices into that same object. Text boxes are data-bound to the user, gender and role come from
 * combo boxes, and the checked radio list edits Radios through an ItemChecked handler that SetUser
 * detaches while it sets checks itself. A failed save reopens the dialog on the same, already
 * edited object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;
using AudioLogger.Common;
using MultiLang;

namespace AudioLogger.Client
{
    public partial class UserDetails : BaseForm
    {
        /// <summary>
        /// The user being edited; GetUser returns this same reference, so callers get back the
        /// object they passed in.
        /// </summary>
        private UIEntities.User entity;
        /// <summary>
        /// One dialog instance is created on first use and reused by every later Modify or Insert
        /// call, so each call has to reset it fully through SetUser.
        /// </summary>
        private static UserDetails ui = null;
        public UserDetails()
        {
            InitializeComponent();
            // Makes the single headerless column as wide as the list less four pixels, so each
            // radio title uses the whole row.
            this.columnHeader1.Width = this.lstRadios.Width - 4;
            FillComboBoxes();
        }

        /// <summary>
        /// Lists the radios of the logged-on user, not those of the edited user, so only those
        /// radios can be assigned. Each item's Tag keeps the Radio object that the check handler
        /// and GetUser read back.
        /// </summary>
        private void FillRadiosList()
        {
            this.lstRadios.Items.Clear();
            foreach (UIEntities.Radio radio in UIEntities.Radio.Translate(AudioLoggerPresenter.LoggedOnUser.Radios))
            {
                ListViewItem lvi = new ListViewItem(radio.Title);
                lvi.Tag = radio;
                this.lstRadios.Items.Add(lvi);
            }
        }

        private void FillComboBoxes()
        {
            // The combo box reads these items through the member names set below; renaming Display
            // or Value in Item breaks the binding.
            List<Item<Gender>> genders = new List<Item<Gender>>(2);
            genders.Add(new Item<Gender>(Gender.Male, ml.ml_string(22, "مرد")));
            genders.Add(new Item<Gender>(Gender.Female, ml.ml_string(23, "زن")));
            cmbGender.DataSource = genders;
            cmbGender.DisplayMember = "Display";
            cmbGender.ValueMember = "Value";
        }

        /// <summary>
        /// Rebuilt on each SetUser from the types the service enables. SystemUser is offered only
        /// when the logged-on user is the default admin, PlayManager only when the logged-on user
        /// is a SystemUser, and the other two whenever they are enabled. Example: a SystemUser who
        /// is not the default admin, with all four types enabled, sees PlayManager, ArchiveManager
        /// and PublicUser.
        /// </summary>
        private void FillUserAccessComboBox()
        {
            UserType[] enabled = ServiceLocator.Locator.UserManagementService.GetEnabledUserTypes();
            List<Item<UserType>> roles = new List<Item<UserType>>(3);
            if (User.IsDefaultAdmin(AudioLoggerPresenter.LoggedOnUser.UserName) && Array.IndexOf(enabled, UserType.SystemUser) > -1)
                roles.Add(new Item<UserType>(UserType.SystemUser, ml.ml_string(163, "مدير سيستم")));
            if (AudioLoggerPresenter.LoggedOnUser.Type == UserType.SystemUser && Array.IndexOf(enabled, UserType.PlayManager) > -1)
                roles.Add(new Item<UserType>(UserType.PlayManager, ml.ml_string(32, "مدير")));
            if (Array.IndexOf(enabled, UserType.ArchiveManager) > -1)
                roles.Add(new Item<UserType>(UserType.ArchiveManager, ml.ml_string(33, "اپراتور")));
            if (Array.IndexOf(enabled, UserType.PublicUser) > -1)
                roles.Add(new Item<UserType>(UserType.PublicUser, ml.ml_string(71, "عادي")));
            cmbRole.DisplayMember = "Display";
            cmbRole.ValueMember = "Value";
            cmbRole.DataSource = roles;
        }

        public void SetUser(UIEntities.User user)
        {
            // The role box, the radio list and the username lock when the dialog edits the default
            // admin or the logged-on user.
            this.groupBox3.Enabled = this.txtUsername.Enabled = (!(User.IsDefaultAdmin(user.UserName) || AudioLoggerPresenter.LoggedOnUser.Equals(user)));

            // The shared dialog validates only the user it shows now, not one shown before it.
            if (this.entity != null) this.UnRegisterObjectForValidation(this.entity);
            this.entity = user;
            FillUserAccessComboBox();
            this.bindingSource1.DataSource = user;
            this.RegisterObjectForValidation(user);
            // Gender and role are not data-bound, so they are set here and read back in GetUser.
            // Setting the role also raises cmbRole_SelectedIndexChanged, which refreshes the role
            // description.
            this.cmbRole.SelectedValue = user.Type;
            this.cmbGender.SelectedValue = user.Gender;
            // Detached while the list is rebuilt and checked below, so those programmatic checks
            // do not add to or remove from entity.Radios.
            this.lstRadios.ItemChecked -= this.lstRadios_ItemChecked;

            FillRadiosList();
            // For the default admin or the logged-on user every radio shows checked. This changes
            // only the display; GetUser fills Radios itself for the default admin.
            if (User.IsDefaultAdmin(user.UserName) || AudioLoggerPresenter.LoggedOnUser.Equals(user))
                foreach (ListViewItem lvi in this.lstRadios.Items) lvi.Checked = true;
            else
                foreach (ListViewItem lvi in this.lstRadios.Items)
                {
                    // Contains decides by the Radio type's equality, because the Tag objects come
                    // from the logged-on user's list and not from entity.Radios.
                    bool check = this.entity.Radios.Contains((UIEntities.Radio)lvi.Tag);
                    if (check) lvi.Checked = true;
                    else       lvi.Checked = false;
                }

            this.lstRadios.ItemChecked += this.lstRadios_ItemChecked;
        }

        public UIEntities.User GetUser()
        {
            // to force validation on last focused control
            this.GetNextControl(this.ActiveControl, true).Focus();
            // Copies the unbound combo box choices into the entity; each cast needs an item
            // selected in its box.
            entity.Gender = (Gender)cmbGender.SelectedValue;
            entity.Type = (UserType)cmbRole.SelectedValue;
            // The default admin gets every listed radio. For other users, Radios already matches
            // the checkboxes through lstRadios_ItemChecked.
            if(User.IsDefaultAdmin(entity.UserName))
                entity.Radios = this.lstRadios.Items.Cast<ListViewItem>().Select(p => (UIEntities.Radio)p.Tag).ToList();

            return entity;
        }

        /// <summary>
        /// Keeps entity.Radios in step with each check the user makes. SetUser starts the checks
        /// from that list while this handler is detached, so each toggle adds a radio that was
        /// absent or removes one that was present.
        /// </summary>
        private void lstRadios_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
                entity.Radios.Add((UIEntities.Radio)e.Item.Tag);
            else
                entity.Radios.Remove((UIEntities.Radio)e.Item.Tag);
        }

        /// <summary>
        /// Runs when the dialog shows and when it hides, so the first-name box has focus each time
        /// the shared dialog opens.
        /// </summary>
        private void UserDetails_VisibleChanged(object sender, EventArgs e)
        {
            this.txtName.Focus();
        }

        private void cmbRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is null while the role list is being replaced or when the list has no
            // items.
            if (this.cmbRole.SelectedValue == null)
                return;
            switch ((UserType)this.cmbRole.SelectedValue)
            {
                case UserType.PublicUser:
                    this.lblRoleInfo.Text = ml.ml_string(225, "دسترسي به پيش‌شنوايي برنامه‌هاي ايجاد شده. محدود به راديو‌هاي اختصاص داده شده.امكان بازسازي بازه تاريخي.");
                    break;
                case UserType.ArchiveManager:
                    this.lblRoleInfo.Text = ml.ml_string(224, "دسترسي به ايجاد، ويرايش، پيش‌شنوايي و بازسازي فايل صوتي برنامه‌هاي ايجاد شده. بازسازي بازه تاريخي. محدود به راديو‌هاي اختصاص داده شده.");
                    break;
                case UserType.PlayManager:
                    this.lblRoleInfo.Text = ml.ml_string(223, "دسترسي به ايجاد، ويرايش، پيش‌شنوايي و بازسازي برنامه‌ها. بازسازي بازه تاريخي. دسترسي به ايجاد كاربران سطح پايين‌تر. محدود به راديو‌هاي اختصاص داده شده.");
                    break;
                case UserType.SystemUser:
                    this.lblRoleInfo.Text = ml.ml_string(222, "كليه دسترسي‌هاي سطح مدير. دسترسي  به تنظيمات بازسازي خودكار مربوط به راديو‌هاي اختصاص داده شده.");
                    break;
                default:
                    this.lblRoleInfo.Text = string.Empty;
                    break;
            }
            // Every description starts with three spaces, the empty one included.
            this.lblRoleInfo.Text = "   " + this.lblRoleInfo.Text;
        }

        /// <summary>
        /// Returns the edited entity on OK, and null on any other close or when a service call made
        /// while loading the user is cancelled. The username is editable only when the caller
        /// allows it, as Insert does.
        /// </summary>
        private static UIEntities.User Modify(IWin32Window owner, UIEntities.User user, string title, bool allowChangeUsername)
        {
            if (ui == null)
                ui = new UserDetails();
            try
            {
                ui.Text = title;
                ui.SetUser(user);
                ui.txtUsername.ReadOnly = !allowChangeUsername;
                if (ui.ShowDialog(owner) == DialogResult.OK)
                    return ui.GetUser();
            }
            catch (Galrovel.Common.Remoting.ServiceCallCancelledException) { }

            return null;
        }

        public static UIEntities.User Modify(IWin32Window owner, UIEntities.User user)
        {
            // Loops until the update succeeds or the dialog closes without OK. Each pass shows the
            // same object, which still holds the rejected edits, so they need no retyping.
            // Example: UpdateUser answers DuplicateUserName, a message shows, and the dialog
            // reopens with the entered values.
            while (true)
            {
                UIEntities.User newUser = Modify(owner, user, ml.ml_string(18, "ويرايش كاربر"), false);
                if (newUser == null) return null;

                UpdateUserResult result;
                try { result = ServiceLocator.Locator.UserManagementService.UpdateUser(newUser); }
                catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
                {
                    return null;
                }

                if (result == UpdateUserResult.Success)
                    return newUser;

                DisplayMessageByResult(result);
            }
        }

        public static UIEntities.User Insert(IWin32Window owner)
        {
            try
            {
                // Starts from the service's default user, which Modify then edits in place.
                UIEntities.User user = (UIEntities.User)ServiceLocator.Locator.UserManagementService.CreateDefaultUser();
                while (true)
                {
                    user = Modify(owner, user, ml.ml_string(60, "كاربر جديد"), true);
                    if (user == null) return null;

                    long userID;
                    InsertUserResult result = ServiceLocator.Locator.UserManagementService.InsertUser(user, out userID);
                    if (result == InsertUserResult.Success)
                    {
                        // The new ID is known only after the service stores the user, and it comes
                        // back through the out parameter.
                        user.UserID = userID;
                        break;
                    }
                    DisplayMessageByResult(result);
                }
                return user;
            }
            catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Only UserNameExists shows a message; any other failing result reopens the dialog with no
        /// message.
        /// </summary>
        private static void DisplayMessageByResult(InsertUserResult result)
        {
            switch (result)
            {
                case InsertUserResult.UserNameExists:
                    KryptonMessageBox.Show(ml.ml_string(97, "نام كاربري وارد شده قبلاً به كاربر ديگري اختصاص داده شده است"), ml.ml_string(98, "نام كاربري تكراري"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Shows messages only for DuplicateUserName and UserNotFound; other failing results reopen
        /// the dialog with no message.
        /// </summary>
        private static void DisplayMessageByResult(UpdateUserResult result)
        {
            switch (result)
            {
                case UpdateUserResult.DuplicateUserName:
                    KryptonMessageBox.Show(ml.ml_string(97, "نام كاربري وارد شده قبلاً به كاربر ديگري اختصاص داده شده است"), ml.ml_string(98, "نام كاربري تكراري"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case UpdateUserResult.UserNotFound:
                    KryptonMessageBox.Show(ml.ml_string(100, "كاربر انتخاب شده وجود ندارد."), ml.ml_string(101, "كاربر يافت نشد"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Pairs a value with its display text for the combo boxes, which read them through the
        /// Display and Value properties.
        /// </summary>
        [Serializable]
        private class Item<T>
        {
            private T value;
            private string display;

            public Item(T value, string display)
            {
                this.display = display;
                this.value = value;
            }

            public T Value
            {
                get { return value; }
                set { this.value = value; }
            }

            public string Display
            {
                get { return display; }
                set { display = value; }
            }
        }
    }
}
