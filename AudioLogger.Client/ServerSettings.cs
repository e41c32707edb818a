/*
 * Runs a modal settings dialog with four navigator pages: scheduled export per radio, recorder
 * backup, credentials for network folders, and the radio list itself. The static Show method loads
 * radios and auto-export settings, shows the form, and on OK pushes auto-export, backup and radio
 * changes back through ServiceLocator services. Backup settings and the radio list are fetched
 * lazily when their pages are first selected. The network-access page is rebuilt from the other
 * pages' folder paths each time it is opened. The static radios field is shared by Show, the page
 * handlers, the export button and the grid formatters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using MultiLang;
using Galrovel.Common;
using Galrovel.Common.BindableEntity;
using Galrovel.Common.Validation;

namespace AudioLogger.Client
{
    public partial class ServerSettings : BaseForm
    {
        #region public static Show

        public static DialogResult Show(IWin32Window owner, AudioLogger. Common.User currentUser)
        {
            ServerSettings f = new ServerSettings();
            f.currentUser = currentUser;
            // The radio list is loaded before the dialog opens so validation and the empty-list
            // check have data. It is stored in the static field, so every open of this dialog
            // replaces the list seen by all handlers.
            radios = BaseEntity<AudioLogger.Client.UIEntities.Radio, AudioLogger.Common.Radio>.Translate(ServiceLocator.Locator.RadiosService.GetAllRadios());
            f.RegisterObjectForValidation((IValidatable)radios);
            // With no radios defined, the dialog opens directly on the radio list page.
            if (  radios.Count == 0 )
                f.kryptonNavigator1.SelectedPage = f.tbRadioList;

            f.autoExportBindingSource.DataSource = BaseEntity<AudioLogger.Client.UIEntities.RadioAutoExportConfig, AudioLogger.Common.RadioAutoExportConfig>.Translate(ServiceLocator.Locator.AutoExportService.GetRadioSettings(currentUser.UserID));
            f.RegisterObjectForValidation((IValidatable)f.autoExportBindingSource.DataSource);
            // The backup page is shown only when the license setting "Backup" equals "true",
            // ignoring case.
            f.tbBackup.Visible = ServiceLocator.Locator.LicenseInfoService.GetSettingValue("Backup").ToLower() == "true";
            if (f.ShowDialog(owner) == DialogResult.Cancel)
                return DialogResult.Cancel;

            // Auto-export settings are always sent back on OK, even if the user never changed
            // them.
            ServiceLocator.Locator.AutoExportService.UpdateConfig(BaseEntity<AudioLogger.Client.UIEntities.RadioAutoExportConfig, AudioLogger.Common.RadioAutoExportConfig>.Translate(f.autoExportBindingSource.DataSource as IList<AudioLogger.Client.UIEntities.RadioAutoExportConfig>));

            // The designer sets this DataSource to a Type, so the cast yields null until
            // BindRadioBackupSettingsIfNotYet has bound a real list. In that case the backup
            // update call is skipped.
            IList<AudioLogger.Client.UIEntities.RecorderBackupConfig> backupConfigs = f.radioBackupConfigBindingSource.DataSource as IList<AudioLogger.Client.UIEntities.RecorderBackupConfig>;
            if (backupConfigs != null)
                ServiceLocator.Locator.BackupService.UpdateConfig(BaseEntity<AudioLogger.Client.UIEntities.RecorderBackupConfig, AudioLogger.Common.RecorderBackupConfig>.Translate(backupConfigs).ToList());
  
            // Walks the list's tracked changes: deleted radios are removed by ID, added ones are
            // created, and modified ones are updated.
            foreach (var item in (radios as IDirtySupport).PerformDependencyDirtyCheck(false))
            {
                AudioLogger.Client.UIEntities.Radio radio = (AudioLogger.Client.UIEntities.Radio)item.Object;
                if (item.DependancyChangedState == DependencyChangeState.Deleted)
                    ServiceLocator.Locator.RadiosService.RemoveRadio(radio.ID);
                else if (item.DependancyChangedState == DependencyChangeState.Added)
                    ServiceLocator.Locator.RadiosService.AddRadio((AudioLogger.Common.Radio)radio);
                else if (item.Object.ObjectState == ObjectState.Modified)
                    ServiceLocator.Locator.RadiosService.UpdateRadio((AudioLogger.Common.Radio)radio);
            }

            // A radio whose own state is NonDirty may still have changed dependent data. Any such
            // dependency change is saved with a full radio update.
            foreach (IDirtySupport radio in radios)
            {
                // Radios already handled by the previous loop have a non-NonDirty state, so they
                // are not updated twice here.
                if (radio.ObjectState == ObjectState.NonDirty)
                {
                    if (radio.PerformDependencyDirtyCheck(true).Count > 0)
                        ServiceLocator.Locator.RadiosService.UpdateRadio((AudioLogger.Common.Radio)(AudioLogger.Client.UIEntities.Radio)radio);
                }
            }
            (radios as IDirtySupport).ResetState(true);
            return DialogResult.OK;
        }
        /// <summary>
        /// Static, so it outlives each form instance and is also read by instance handlers.
        /// </summary>
        static IList<AudioLogger.Client.UIEntities.Radio> radios;
        private AudioLogger.Common.User currentUser;

        #endregion

        #region Constructor

        public ServerSettings()
        {
            InitializeComponent();
        }

        #endregion

        #region Private methods

        private void grdAutoExport_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Only the WAV destination column is guarded. Editing it is cancelled for radios that
            // record in Mp3 format.
            if ( e.ColumnIndex != this.destinationWAVFolderDataGridViewTextBoxColumn.Index )
                return;
            AudioLogger.Client.UIEntities.RadioAutoExportConfig config = (AudioLogger.Client.UIEntities.RadioAutoExportConfig)this.grdAutoExport.Rows[e.RowIndex].DataBoundItem;
            if (config.Radio.RecordFormat == AudioLogger.Common.RecordFormat.Mp3)
                e.Cancel = true;
        }

        private void grdAutoExport_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            for (int index = e.RowIndex; index < (e.RowIndex + e.RowCount); index ++)
            {
                AudioLogger.Client.UIEntities.RadioAutoExportConfig config = this.grdAutoExport.Rows[index].DataBoundItem as AudioLogger.Client.UIEntities.RadioAutoExportConfig;
                // Shades the WAV destination cell for every radio whose format is not NativeWav.
                // Other rows, and rows without a bound config, stay white.
                this.grdAutoExport.Rows[index].Cells[this.destinationWAVFolderDataGridViewTextBoxColumn.Index].Style.BackColor =
                    (config != null && config.Radio.RecordFormat != AudioLogger.Common.RecordFormat.NativeWav) ? SystemColors.InactiveCaption : Color.White;
            }
        }

        private void grd_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 0 is the Enabled checkbox in both grids that use this handler. Committing
            // right away writes the tick to the bound object without waiting for the cell to lose
            // focus.
            if (e.ColumnIndex != 0)
                return;
            DataGridView grd = (DataGridView) sender;
            grd.EndEdit();
            grd.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void grdAutoExport_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column 1 of the auto-export grid is bound to the Radio property, so the cell value
            // is a Radio object that is shown by its Title.
            if (e.ColumnIndex == 1)
                e.Value = ((AudioLogger.Client.UIEntities.Radio)e.Value).Title;
        }

        private void btnRadioFormat_Click(object sender, EventArgs e)
        {
            AudioLogger.Client.UIEntities.Radio radio = this.radioBindingSource.Current as AudioLogger.Client.UIEntities.Radio;
            if ( radio != null )
            {
                // After the radio's format is edited, the export button state is rechecked. The
                // row is then repainted so the format column shows the new settings.
                RadioConfigUI.Edit(this, radio);
                CheckExportButtonEnableness();
                dataGridView1.InvalidateRow(dataGridView1.CurrentCell.RowIndex);
            }
        }

        private void btnDeleteRadio_Click(object sender, EventArgs e)
        {
            if (KryptonMessageBox.Show(this, ml.ml_string(254, "آيا از حدف آيتم انتخاب شده اطمينان داريد؟"), ml.ml_string(216, "حذف"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                this.radioBindingSource.Remove(this.radioBindingSource.Current);
        }

        private void radioBindingSource_AddingNew(object sender, AddingNewEventArgs e)
        {
            // An ID of -1 marks a radio that has not yet been saved. dataGridView1_CellFormatting
            // shows it with an empty ID cell.
            e.NewObject = new AudioLogger.Client.UIEntities.Radio() { ID = -1 };
        }

        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.Value != null && (int) e.Value == -1)
                e.Value = String.Empty;

            // Column 2 is the format column. Its text is built from the bound radio rather than
            // from the cell value.
            if (e.ColumnIndex == 2)
            {
                AudioLogger.Client.UIEntities.Radio radio = (AudioLogger.Client.UIEntities.Radio)this.dataGridView1.Rows[e.RowIndex].DataBoundItem;
                if (radio != null)
                {
                    if (radio.RecordFormat == AudioLogger.Common.RecordFormat.NativeWav)
                    {
                        // A stereo WAV radio is shown as "Wav-Stereo", a mono one as "Wav-Mono".
                        e.Value = "Wav-" + (radio.Stereo ? "Stereo" : "Mono");
                    }
                    else
                    {
                        String formatText = "Mp3-{0}-{1}Kbps-{2}".F(radio.Stereo ? "Stereo" : "Mono", (int)radio.Mp3Settings.Bitrate, radio.Mp3Settings.EncodeQuality);
                        // The "-Voice Encode" suffix is added only when voice encoding is on.
                        e.Value = radio.Mp3Settings.VoiceEncodeMode ? formatText + "-Voice Encode" : formatText;
                    }
                }
            }
        }

        private void btnExportRadioList_Click(object sender, EventArgs e)
        {
            try
            {
                // The file is written from a fresh server fetch, not from the edited list. So
                // export does nothing while local changes are pending.
                if ((radios as IDirtySupport).ObjectState == ObjectState.Modified)
                    return;

                if (this.saveFileDialog1.ShowDialog(this) == DialogResult.Cancel)
                    return;

                try
                {
                    using (var fStream = File.OpenWrite(saveFileDialog1.FileName))
                        new BinaryFormatter().Serialize(fStream, ServiceLocator.Locator.RadiosService.GetAllRadios().ToArray());
                }
                catch
                {
                    // Any failure while opening or writing the file is reported with a message
                    // box. A cancelled service call is swallowed silently by the outer catch.
                    KryptonMessageBox.Show(this, ml.ml_string(228, "عدم توانايي در ذخيره فايل ليست راديوها."), ml.ml_string(26, "عدم امكان"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Galrovel.Common.Remoting.ServiceCallCancelledException)
            {
            }
        }

        private void radioBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                // Adding, deleting or changing a radio can change the pending-changes state, so
                // the export button is re-evaluated.
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemChanged:
                    CheckExportButtonEnableness();
                    break;    
            }   
        }

        private void grdBackup_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column 2 of the backup grid holds RadioID. It is shown as the matching radio's
            // title, or as empty text when no radio in the static list has that ID.
            if (e.ColumnIndex == 2)
                e.Value = GetRadioTitle(Convert.ToInt32(e.Value));
        }

        private void kryptonNavigator1_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            try
            {
                // The page indices follow the navigator order: 0 auto-export, 1 backup, 2 network
                // access, 3 radio list.
                switch (e.Index)
                {
                    case 1:
                        // Bind Radio backup settings
                        BindRadioBackupSettingsIfNotYet();
                        break;
                    case 2:
                        // Bind path for network access 
                        BindRadioBackupSettingsIfNotYet();
                        // The list is rebuilt on every visit, so folder edits made on other pages
                        // show up. It holds UNC backup folders first, then MP3 destinations, then
                        // WAV destinations. Equal paths from different configs are not merged.
                        dirPathBSource.DataSource =
                        (
                            (radioBackupConfigBindingSource.DataSource as IList<AudioLogger.Client.UIEntities.RecorderBackupConfig>).Where(config => config.BackupFolderDirectoryPath != null && config.BackupFolderDirectoryPath.IsUNCPath).Select(config => config.BackupFolderDirectoryPath)
                        )
                        .Concat(
                        (autoExportBindingSource.DataSource as IList<AudioLogger.Client.UIEntities.RadioAutoExportConfig>).Where(config => config.DestinationMP3DirectoryPath != null && config.DestinationMP3DirectoryPath.IsUNCPath).Select(config => config.DestinationMP3DirectoryPath))
                        .Concat(
                        (autoExportBindingSource.DataSource as IList<AudioLogger.Client.UIEntities.RadioAutoExportConfig>).Where(config => config.DestinationWAVDirectoryPath != null && config.DestinationWAVDirectoryPath.IsUNCPath).Select(config => config.DestinationWAVDirectoryPath))
                        .ToList();
                        break;
                    case 3:
                        // Loads only until the list is bound. The old list's validation
                        // registration is dropped so only the bound list is validated.
                        if (!(this.radioBindingSource.DataSource is IList<AudioLogger.Client.UIEntities.Radio>))
                        {
                            if (radios != null)
                                UnRegisterObjectForValidation((IValidatable)radios);
                            radios = BaseEntity<AudioLogger.Client.UIEntities.Radio, AudioLogger.Common.Radio>.Translate(ServiceLocator.Locator.RadiosService.GetAllRadios());
                            RegisterObjectForValidation((IValidatable)radios);
                            radioBindingSource.DataSource = radios;
                        }
                        break;
                }
            }
            catch ( Galrovel.Common.Remoting.ServiceCallCancelledException )
            {
                // If the user cancels a service call, the switch to the new page is cancelled as
                // well.
                e.Cancel = true;
            }
        }

        private void kryptonNavigator1_Deselecting(object sender, KryptonPageCancelEventArgs e)
        {
            switch (e.Index)
            {
                case 0:
                    // Pending cell edits are committed when leaving a grid page. Without this,
                    // edited values would not reach the bound objects that Show saves and that the
                    // network-access page reads.
                    this.grdAutoExport.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    break;
                case 1:
                    this.grdBackup.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    break;
            }
        }

        private void dataGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The password column never shows the stored value. Every cell shows a bracketed
            // localized placeholder instead.
            if (e.ColumnIndex == this.passwordDataGridViewTextBoxColumn.Index)
               e.Value = String.Format("[{0}]", ml.ml_string(282, "تغيير رمز"));
        }

        private void validationProvider1_CustomValidation(object sender, Galrovel.Common.Validation.CustomValidationEventArgs e)
        {
            // Check radios ...
            IList<AudioLogger.Client.UIEntities.Radio> radios = radioBindingSource. DataSource as IList<AudioLogger.Client.UIEntities.Radio>;
            // Reads the list bound to the radio page, not the static field. Before that page is
            // opened the list is null and the duplicate-title check is skipped.
            if ( radios != null && radios.GroupBy( i => i.Title ).Where( g => g.Count() > 1).Select( g => 1).Any() )
                e.MiscResults.AddResult(new Galrovel.Common.Validation.ValidationResult(ml.ml_string(229, "عناوين راديوها تكراري است."), null, String.Empty, String.Empty));

            // The license setting "RadioCount" is parsed as an integer and used as the upper
            // limit. The error is added only when the bound row count is strictly greater than it.
            if ( this.radioBindingSource.Count > Int32.Parse(ServiceLocator.Locator.LicenseInfoService.GetSettingValue("RadioCount")))
                e.MiscResults.AddResult(new Galrovel.Common.Validation.ValidationResult(String.Format(ml.ml_string(409, "تعداد راديوهاي درج شده بيش از مقدار مجاز ({0} راديو) مي باشد."), Int32.Parse(ServiceLocator.Locator.LicenseInfoService.GetSettingValue("RadioCount"))), null, String.Empty, String.Empty));
        }

        #endregion

        #region Private helper methods

        private void CheckExportButtonEnableness()
        {
            // Enabled only when the dependency dirty check on the whole radio list returns no
            // entries.
            btnExportRadioList.Enabled = (radios as IDirtySupport).PerformDependencyDirtyCheck(true).Count == 0;
        }

        private string GetRadioTitle(int radioID)
        {
            // A linear search over the static radio list, so it is run once per formatted backup
            // cell.
            foreach (AudioLogger.Client.UIEntities.Radio radio in radios)
                if (radio.ID == radioID)
                    return radio.Title;
            return String.Empty;
        }

        private void BindRadioBackupSettingsIfNotYet()
        {
            // An empty binding source counts as not yet loaded. If the server returns no backup
            // configs, they are fetched again and registered for validation again on every later
            // visit.
            if (this.radioBackupConfigBindingSource.Count == 0)
            {
                radioBackupConfigBindingSource.DataSource = BaseEntity<AudioLogger.Client.UIEntities.RecorderBackupConfig, AudioLogger.Common.RecorderBackupConfig>.Translate(ServiceLocator.Locator.BackupService.GetRadioSettings(currentUser.UserID));
                RegisterObjectForValidation((IValidatable)radioBackupConfigBindingSource.DataSource);
            }
        }

        #endregion
    }
}
