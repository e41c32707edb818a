/*
 * Runs a modal dialog that edits a radio's recording format, stereo flag and MP3 settings through
 * two binding sources. Edit builds the form, and the constructor attaches Format and Parse
 * handlers that turn enum values into combo-box strings and track-bar steps and back again.
 * SetDataSource then points both binding sources at the radio and its own MP3 settings before the
 * dialog is shown. OK commits the pending edits and Cancel discards them, and each button's
 * DialogResult closes the form.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AudioLogger.Common;
using DaldaRa;
using AudioLogger.Client.UIEntities;
using Radio = AudioLogger.Client.UIEntities.Radio;

namespace AudioLogger.Client
{
    public partial class RadioConfigUI : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// The radio being edited; it is also the data source of _bsRadio.
        /// </summary>
        private Radio currentEntity;
        /// <summary>
        /// Shows the dialog box.
        /// </summary>
        /// <param name="owner">The owner UI.</param>
        /// <param name="radio">The model.</param>
        /// <exception cref="ArgumentNullException">Model is null.</exception>
        public static void Edit(IWin32Window owner, Radio radio)
        {
            if (radio == null)
                throw new ArgumentNullException("Radio is null. It cannot be edited.");

            RadioConfigUI dlg = new RadioConfigUI();
            dlg.SetDataSource(radio);
            dlg.ShowDialog(owner);
        }

        private void SetDataSource(Radio radio)
        {
            this.currentEntity = radio;
            // Mono's BindingSource fails to follow a parent set to a single object, so the MP3
            // settings are bound to the radio's own settings object.
            this._bsMp3Config.DataMember = string.Empty;
            // DataMember is cleared first so that the source does not look for an Mp3Settings
            // property on the settings object itself.
            this._bsMp3Config.DataSource = radio.Mp3Settings;
            this._bsRadio.DataSource = this.currentEntity;
        }

        public RadioConfigUI()
        {
            InitializeComponent();

            // The index 0 relies on the designer adding exactly one binding to the bitrate combo,
            // the track bar and the group box.
            _cmbBitrate.DataBindings[0].Format += new ConvertEventHandler(cmbBitrate_Format);
            _cmbBitrate.DataBindings[0].Parse += new ConvertEventHandler(cmbBitrate_Parse);

            _trkQuality.DataBindings[0].Format += new ConvertEventHandler(trkQuality_Format);
            _trkQuality.DataBindings[0].Parse += new ConvertEventHandler(trkQuality_Parse);

            // The group box binding never writes back, so this handler only has to turn the format
            // into a bool.
            kryptonGroupBox1.DataBindings[0].Format += new ConvertEventHandler(mp3Group_EnabledFormat);
            // SelectedItem shows the format and SelectedValue only carries the choice back: a list
            // without a ValueMember can't take a SelectedValue (Mono throws instead of ignoring it).
            _cmbRecordFormats.DataBindings[1].ControlUpdateMode = ControlUpdateMode.Never;

            FillComboBoxes();
        }

        private void mp3Group_EnabledFormat(object sender, ConvertEventArgs e)
        {
            // With Mp3 selected the result is true and the MP3 group is enabled; any other format
            // disables it.
            e.Value = ((RecordFormat)e.Value == RecordFormat.Mp3);
        }

        private void FillComboBoxes()
        {
            // Each item is an enum value's number plus " Kbps", so a value of 128 gives "128
            // Kbps". This matches what cmbBitrate_Format produces, so SelectedItem can find the
            // item.
            _cmbBitrate.DataSource = Enum.GetValues(typeof(Mp3ConversionSettings.Mp3Bitrate)).Cast<int>().Select(i => i + " Kbps").ToArray();
            _cmbRecordFormats.DataSource = Enum.GetValues(typeof(RecordFormat));
        }

        private void trkQuality_Parse(object sender, ConvertEventArgs e)
        {
            // The track bar runs from 1 to 3, so these three cases cover every value it can send.
            switch ((int)e.Value)
            {
                case 1:
                    e.Value = Mp3ConversionSettings.Mp3EncodeQuality.Standard;
                    break;
                case 2:
                    e.Value = Mp3ConversionSettings.Mp3EncodeQuality.High;
                    break;
                case 3:
                    e.Value = Mp3ConversionSettings.Mp3EncodeQuality.VeryHigh;
                    break;
            }
        }

        private void trkQuality_Format(object sender, ConvertEventArgs e)
        {
            switch ((Mp3ConversionSettings.Mp3EncodeQuality)e.Value)
            {
                // Normal, the server's default, lies below the track bar's range: it shows as the lowest step.
                case Mp3ConversionSettings.Mp3EncodeQuality.Normal:
                case Mp3ConversionSettings.Mp3EncodeQuality.Standard:
                    e.Value = 1;
                    break;
                case Mp3ConversionSettings.Mp3EncodeQuality.High:
                    e.Value = 2;
                    break;
                case Mp3ConversionSettings.Mp3EncodeQuality.VeryHigh:
                    e.Value = 3;
                    break;
            }
        }

        void cmbBitrate_Parse(object sender, ConvertEventArgs e)
        {
            // The first three characters are trimmed and parsed: "128 Kbps" gives "128", and "64
            // Kbps" gives "64 ", which trims to "64".
            e.Value = (Mp3ConversionSettings.Mp3Bitrate)int.Parse(e.Value.ToString().Substring(0, 3).Trim());
        }

        void cmbBitrate_Format(object sender, ConvertEventArgs e)
        {
            e.Value = (int)e.Value + " Kbps";
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Discards the pending edits on the radio's binding source.
            this._bsRadio.CancelEdit();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Commits the pending edits to the radio before the dialog closes.
            this._bsRadio.EndEdit();
        }

        private void _trkQuality_ValueChanged(object sender, EventArgs e)
        {
            // The label shows Low, Normal or High for steps 1, 2 and 3. These are not the enum
            // names the steps are parsed to.
            switch (_trkQuality.Value)
            {
                case 1:
                    _lblQuality.Text = "Low";
                    break;
                case 2:
                    _lblQuality.Text = "Normal";
                    break;
                case 3:
                    _lblQuality.Text = "High";
                    break;
            }
        }
    }
}
