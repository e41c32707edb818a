/*
 * Shows a dialog listing the users that the user-management service returns for the logged-on
 * user, and lets the operator add, edit, delete or enable and disable them. OnLoad fetches the
 * list, moves the logged-on user to the top and fills the ListView; each row's Tag holds its user
 * object. The edit, delete and toggle handlers read the user from the selected row's Tag and call
 * the service or the UserDetails dialog. They then patch or remove that row in place rather than
 * reloading the list. SelectedIndexChangedActions sets which buttons are available and runs again
 * after every change to the selection or a user's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using AudioLogger.Client.UIEntities;
using AudioLogger.Common;
using MultiLang;
using Galrovel.Common.Remoting;
using ComponentFactory.Krypton.Toolkit;
using User = AudioLogger.Client.UIEntities.User;

namespace AudioLogger.Client
{
	public class UserManager : KryptonForm
	{
		/// <summary>
		/// Filled once in OnLoad and read only by FillListView; later adds and deletes change the
		/// ListView rows, not this list.
		/// </summary>
		private IList<AudioLogger.Common.User> users;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel label1;
		private ListView lstUsers;
		private ComponentFactory.Krypton.Toolkit.KryptonButton btnNewUser;
		private ComponentFactory.Krypton.Toolkit.KryptonButton btnEditUser;
		private ComponentFactory.Krypton.Toolkit.KryptonButton btnDeleteUser;
		private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
		private ColumnHeader colUserName;
		private ColumnHeader colName;
		private ColumnHeader colFamily;
		private ColumnHeader colRole;
		private ComponentFactory.Krypton.Toolkit.KryptonButton btnEnabled;
		private ColumnHeader colEnabled;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
		private ComponentFactory.Krypton.Toolkit.KryptonBorderEdge kryptonBorderEdge1;
		private System.ComponentModel.IContainer components = null;
		
		public UserManager()
		{
			InitializeComponent();
		}
		
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				// If the service call is cancelled, the form closes and returns before
				// base.OnLoad, so the Load event is not raised.
				users = ServiceLocator.Locator.UserManagementService.GetRelativeRadioUsers(AudioLoggerPresenter.LoggedOnUser);
				// Remove returns false when the logged-on user is not in the list, so the user is
				// inserted at index 0 only if already present.
				if (users.Remove(AudioLoggerPresenter.LoggedOnUser))
					users.Insert(0, AudioLoggerPresenter.LoggedOnUser);
				FillListView();
			}
			catch (ServiceCallCancelledException)
			{
				this.Close();
				return;
			}
			base.OnLoad(e);
		}
		
		/// <summary>
		/// With an empty list the method returns before selecting anything, so the buttons keep
		/// their designer state.
		/// </summary>
		private void FillListView()
		{
			lstUsers.Items.Clear();
			
			if (users.Count == 0)
				return;
			
			foreach (AudioLogger.Common.User user in users)
			{
				lstUsers.Items.Add(CreateItemByUser(user));
			}
			// Selecting the first row raises SelectedIndexChanged, which sets the button states
			// for that user.
			lstUsers.SelectedIndices.Add(0);
		}
		
		private ListViewItem CreateItemByUser(AudioLogger.Common.User u)
		{
			// The column order is user name, first name, last name, role, enabled; the edit and
			// toggle handlers update SubItems by these same indexes.
			ListViewItem lvi = new ListViewItem(new string[] {
			                                    	u.UserName,
			                                    	u.FirstName, 
			                                    	u.LastName,
			                                    	GetRoleString(u.Type),
			                                    	GetEnabledString(u.Enabled)});
			lvi.Tag = u;
			return lvi;
		}
		
		private string GetEnabledString(bool enabled)
		{
			// ml_string looks up the localized text by id, with the given text as fallback; ids
			// 102 and 103 are also used for the toggle button's label.
			return enabled ? ml.ml_string(102, "فعال") : ml.ml_string(103, "غير‌فعال");
		}

		private string GetRoleString(Common.UserType userType)
		{
			string roleName;
			switch (userType) {
				case UserType.ArchiveManager:
					roleName = ml.ml_string(33, "اپراتور");
					break;
				case UserType.PlayManager:
					roleName = ml.ml_string(32, "مدير");
					break;
				case UserType.SystemUser:
					roleName = ml.ml_string(163, "مدير سيستم");
					break;
				// Any user type not listed here, including values added later, gets the label with
				// id 71.
				default:
					roleName = ml.ml_string(71, "عادي");
					break;
			}
			return roleName;
		}

		private void lstUsers_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectedIndexChangedActions();
		}
		
		private void SelectedIndexChangedActions()
		{
			if (lstUsers.SelectedIndices.Count == 0) {
				this.btnDeleteUser.Enabled = this.btnEditUser.Enabled = this.btnEnabled.Enabled = false;
				this.btnEnabled.Text = ml.ml_string(103, "غير‌فعال");
				this.btnEnabled.StateCommon.Content.Image.Effect = PaletteImageEffect.Disabled;
			} else {
				User currentUser = (User)AudioLoggerPresenter.LoggedOnUser;
				User selectedUser = (User)(AudioLogger.Common.User)lstUsers.SelectedItems[0].Tag;
				
				// The default admin and the operator's own account can be edited but can never be
				// deleted or disabled from here.
				if (AudioLogger.Common.User.IsDefaultAdmin(selectedUser.UserName) || currentUser.Equals(selectedUser))
				{
					this.btnDeleteUser.Enabled = this.btnEnabled.Enabled = false;
					this.btnEditUser.Enabled = true;
				}
				else
				{
					this.btnDeleteUser.Enabled = this.btnEditUser.Enabled = this.btnEnabled.Enabled = true;
				}
				// The toggle button shows the state a click would switch to: for an enabled user
				// it shows the id-103 label with a dimmed image.
				if (selectedUser.Enabled)
				{
					this.btnEnabled.Text = ml.ml_string(103, "غير‌فعال");
					this.btnEnabled.StateCommon.Content.Image.Effect = PaletteImageEffect.Disabled;
				}
				else
				{
					this.btnEnabled.Text = ml.ml_string(102, "فعال");
					this.btnEnabled.StateCommon.Content.Image.Effect = PaletteImageEffect.Normal;
				}
			}
		}
		
		private void btnEditUser_Click(object sender, EventArgs e)
		{
			ListViewItem selectedItem = lstUsers.SelectedItems[0];
			User selectedUser = (User)(AudioLogger.Common.User)selectedItem.Tag;
			// Modify returns null when nothing was changed, and the row is then left untouched.
			selectedUser = UserDetails.Modify(this, selectedUser);
			if (selectedUser == null)
				return;
			
			selectedItem.Text = selectedUser.UserName;
			selectedItem.SubItems[1].Text = selectedUser.FirstName;
			selectedItem.SubItems[2].Text = selectedUser.LastName;
			selectedItem.SubItems[3].Text = GetRoleString(selectedUser.Type);
			selectedItem.SubItems[4].Text = GetEnabledString(selectedUser.Enabled);
			// Tag holds a Common.User, as CreateItemByUser sets it.
			selectedItem.Tag = (AudioLogger.Common.User)selectedUser;
			// Refreshes the buttons, since the edit may have changed the user's enabled state.
			SelectedIndexChangedActions();
		}
		
		private void btnNewUser_Click(object sender, EventArgs e)
		{
			// A null result means no user was created.
			User u = UserDetails.Insert(this);
			
			if (u == null)
				return;
			
			ListViewItem lvi = CreateItemByUser(u);
			lstUsers.Items.Add(lvi);
			// Clearing the selection before selecting the new last row raises
			// SelectedIndexChanged, which updates the buttons for the new user.
			lstUsers.SelectedItems.Clear();
			lstUsers.SelectedIndices.Add(lstUsers.Items.Count - 1);
		}
		
		private void btnDeleteUser_Click(object sender, EventArgs e)
		{
			if (lstUsers.SelectedIndices.Count == 0)
				return;

			if (KryptonMessageBox.Show(this, ml.ml_string(105, "آيا از حذف كاربر انتخاب شده اطمينان داريد؟"), ml.ml_string(62, "حذف كاربر"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			
			ListViewItem selectedItem = lstUsers.SelectedItems[0];
			Common.User selectedUser = (Common.User)selectedItem.Tag;
			UserDeleteResult result;
			
			try
			{
				result = ServiceLocator.Locator.UserManagementService.DeleteUser(selectedUser);
			}
			catch (ServiceCallCancelledException)
			{
				return;
			}

			switch (result)			
			{
				case UserDeleteResult.Success:
					// Selects the row above the deleted one. For example, deleting row 3 selects
					// row 2, and deleting row 0 gives -1, which is clamped to 0 and so selects the
					// new first row.
					int previousIndex = lstUsers.SelectedIndices[0] - 1;
					lstUsers.Items.Remove(selectedItem);					
					lstUsers.SelectedIndices.Clear();
					lstUsers.SelectedIndices.Add(Math.Max(previousIndex, 0));
					break;
				// Any result not handled in this switch leaves the list unchanged and shows no
				// message.
				case UserDeleteResult.UserNotFound:
					KryptonMessageBox.Show(this, ml.ml_string(100, "كاربر انتخاب شده وجود ندارد."), ml.ml_string(101, "كاربر يافت نشد"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
				case UserDeleteResult.UserIsLoggedIn:
					KryptonMessageBox.Show(this, ml.ml_string(106, "كاربر قبلاً به سيستم ديگري (يا سيستم جاري( وارد شده است. \r\n امكان حذف كاربر انتخاب شده وجود ندارد."), ml.ml_string(107, "كاربر فعال"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					break;
			}
		}
		
		private void btnEnabled_Click(object sender, EventArgs e)
		{
			if (KryptonMessageBox.Show(this, ml.ml_string(108, "آيا از تغيير وضعيت كاربر انتخاب شده اطمينان داريد؟"), ml.ml_string(109, "وضعيت كاربر"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			ListViewItem selectedItem = lstUsers.SelectedItems[0];
			User selectedUser = (User)(AudioLogger.Common.User)selectedItem.Tag;
			// The flipped value is what the service stores; the row text below is updated only
			// once the update succeeds.
			selectedUser.Enabled = !selectedUser.Enabled;
			try
			{
				AudioLogger.Common.UpdateUserResult result = ServiceLocator.Locator.UserManagementService.UpdateUser(selectedUser);
				// Any result other than Success leaves the row text unchanged.
				if (result != UpdateUserResult.Success)
				{
					KryptonMessageBox.Show(this, ml.ml_string(110, "به دليل اشكال نامشخص، تغيير وضعيت كاربر امكانپذير نمي باشد."), ml.ml_string(111, "خطا"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}
			}
			catch (ServiceCallCancelledException)
			{
				return;
			}
			
			selectedItem.SubItems[4].Text = GetEnabledString(selectedUser.Enabled);
			// Refreshes the button label so it now offers the opposite action.
			SelectedIndexChangedActions();
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Layout, texts and images come from the form's resources. btnOK carries DialogResult.OK
		/// and is also the CancelButton, so both a click and Escape close the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserManager));
			this.label1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.lstUsers = new System.Windows.Forms.ListView();
			this.colUserName = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colFamily = new System.Windows.Forms.ColumnHeader();
			this.colRole = new System.Windows.Forms.ColumnHeader();
			this.colEnabled = new System.Windows.Forms.ColumnHeader();
			this.btnNewUser = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnEditUser = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnDeleteUser = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnEnabled = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonBorderEdge1 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
			this.kryptonPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.Values.ExtraText = resources.GetString("label1.Values.ExtraText");
			this.label1.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("label1.Values.ImageTransparentColor")));
			this.label1.Values.Text = resources.GetString("label1.Values.Text");
			// 
			// lstUsers
			// 
			resources.ApplyResources(this.lstUsers, "lstUsers");
			this.lstUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			                               	this.colUserName,
			                               	this.colName,
			                               	this.colFamily,
			                               	this.colRole,
			                               	this.colEnabled});
			this.lstUsers.FullRowSelect = true;
			this.lstUsers.GridLines = true;
			this.lstUsers.HideSelection = false;
			this.lstUsers.Name = "lstUsers";
			this.lstUsers.ShowItemToolTips = true;
			this.lstUsers.UseCompatibleStateImageBehavior = false;
			this.lstUsers.View = System.Windows.Forms.View.Details;
			this.lstUsers.SelectedIndexChanged += new System.EventHandler(this.lstUsers_SelectedIndexChanged);
			// 
			// colUserName
			// 
			resources.ApplyResources(this.colUserName, "colUserName");
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			// 
			// colFamily
			// 
			resources.ApplyResources(this.colFamily, "colFamily");
			// 
			// colRole
			// 
			resources.ApplyResources(this.colRole, "colRole");
			// 
			// colEnabled
			// 
			resources.ApplyResources(this.colEnabled, "colEnabled");
			// 
			// btnNewUser
			// 
			resources.ApplyResources(this.btnNewUser, "btnNewUser");
			this.btnNewUser.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
			this.btnNewUser.Name = "btnNewUser";
			this.btnNewUser.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
			this.btnNewUser.Values.ExtraText = resources.GetString("btnNewUser.Values.ExtraText");
			this.btnNewUser.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnNewUser.Values.Image")));
			this.btnNewUser.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnNewUser.Values.ImageTransparentColor")));
			this.btnNewUser.Values.Text = resources.GetString("btnNewUser.Values.Text");
			this.btnNewUser.Click += new System.EventHandler(this.btnNewUser_Click);
			// 
			// btnEditUser
			// 
			resources.ApplyResources(this.btnEditUser, "btnEditUser");
			this.btnEditUser.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
			this.btnEditUser.Name = "btnEditUser";
			this.btnEditUser.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
			this.btnEditUser.Values.ExtraText = resources.GetString("btnEditUser.Values.ExtraText");
			this.btnEditUser.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnEditUser.Values.Image")));
			this.btnEditUser.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnEditUser.Values.ImageTransparentColor")));
			this.btnEditUser.Values.Text = resources.GetString("btnEditUser.Values.Text");
			this.btnEditUser.Click += new System.EventHandler(this.btnEditUser_Click);
			// 
			// btnDeleteUser
			// 
			resources.ApplyResources(this.btnDeleteUser, "btnDeleteUser");
			this.btnDeleteUser.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
			this.btnDeleteUser.Name = "btnDeleteUser";
			this.btnDeleteUser.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
			this.btnDeleteUser.Values.ExtraText = resources.GetString("btnDeleteUser.Values.ExtraText");
			this.btnDeleteUser.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteUser.Values.Image")));
			this.btnDeleteUser.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnDeleteUser.Values.ImageTransparentColor")));
			this.btnDeleteUser.Values.Text = resources.GetString("btnDeleteUser.Values.Text");
			this.btnDeleteUser.Click += new System.EventHandler(this.btnDeleteUser_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.Values.ExtraText = resources.GetString("btnOK.Values.ExtraText");
			this.btnOK.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnOK.Values.ImageTransparentColor")));
			this.btnOK.Values.Text = resources.GetString("btnOK.Values.Text");
			// 
			// btnEnabled
			// 
			resources.ApplyResources(this.btnEnabled, "btnEnabled");
			this.btnEnabled.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
			this.btnEnabled.Name = "btnEnabled";
			this.btnEnabled.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
			this.btnEnabled.Values.ExtraText = resources.GetString("btnEnabled.Values.ExtraText");
			this.btnEnabled.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnEnabled.Values.Image")));
			this.btnEnabled.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnEnabled.Values.ImageTransparentColor")));
			this.btnEnabled.Values.Text = resources.GetString("btnEnabled.Values.Text");
			this.btnEnabled.Click += new System.EventHandler(this.btnEnabled_Click);
			// 
			// kryptonPanel1
			// 
			resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
			this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
			this.kryptonPanel1.Controls.Add(this.btnEditUser);
			this.kryptonPanel1.Controls.Add(this.btnEnabled);
			this.kryptonPanel1.Controls.Add(this.btnDeleteUser);
			this.kryptonPanel1.Controls.Add(this.btnNewUser);
			this.kryptonPanel1.Controls.Add(this.lstUsers);
			this.kryptonPanel1.Controls.Add(this.label1);
			this.kryptonPanel1.Name = "kryptonPanel1";
			// 
			// kryptonPanel2
			// 
			resources.ApplyResources(this.kryptonPanel2, "kryptonPanel2");
			this.kryptonPanel2.Controls.Add(this.kryptonBorderEdge1);
			this.kryptonPanel2.Controls.Add(this.btnOK);
			this.kryptonPanel2.Name = "kryptonPanel2";
			this.kryptonPanel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
			// 
			// kryptonBorderEdge1
			// 
			resources.ApplyResources(this.kryptonBorderEdge1, "kryptonBorderEdge1");
			this.kryptonBorderEdge1.BorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
			this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
			// 
			// UserManager
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.btnOK;
			this.Controls.Add(this.kryptonPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserManager";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
			this.kryptonPanel2.ResumeLayout(false);
			this.kryptonPanel2.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
