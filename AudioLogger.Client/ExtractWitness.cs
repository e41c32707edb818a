/*
 * Exports the scheduled programs in a chosen date range on a background worker and reports how the
 * run ended. Callers must build the form through the static ShowDialog, because it is the only
 * place that sets programExporter and dataProvider. btnRebuild_Click fetches the schedule and
 * starts the worker. DoWork exports each program in order, stopping at the first non-success
 * result or when cancellation is requested. ProgressChanged updates the status label, and
 * RunWorkerCompleted reports the outcome and unlocks the inputs.
 */
namespace AudioLogger.Client
{
    using AudioLogger.Common;
    using ComponentFactory.Krypton.Toolkit;
    using global::MultiLang;
    using Galrovel.Common;
    using Syncfusion.Schedule;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    public partial class ExtractWitness : KryptonForm
    {
        private KryptonButton btnCancel;
        private KryptonButton btnExit;
        private KryptonButton btnRebuild;
        private PersianCulture c = new PersianCulture("fa-IR", true);
        private IContainer components = null;
        private KryptonBorderEdge kryptonBorderEdge1;
        private KryptonDateTimePicker pdpEnd;
        private KryptonDateTimePicker pdpStart;
        private BackgroundWorker backgroundWorker1;
        private ProgressBar progressBar1;
        private KryptonLabel lblStatus;
        private KryptonLinkLabel linkLabel1;
        private KryptonGroupBox groupBox1;
        private KryptonGroupBox groupBox2;
        private KryptonLabel label1;
        private KryptonLabel label3;
        private KryptonPanel kryptonPanel1;
        private KryptonPanel kryptonPanel2;
        /// <summary>
        /// Set only by ShowDialog; a form made with the bare constructor has no exporter or
        /// provider.
        /// </summary>
        private IProgramExporter programExporter;
        private IScheduleDataProvider dataProvider;
        /// <summary>
        /// Written by DoWork on the worker thread and read by ProgressChanged on the UI thread; it
        /// holds the schedule's item count.
        /// </summary>
        private Int32 totalItems;

        public ExtractWitness()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Compares full DateTime values, so equal start and end pass. On failure it shows the
        /// error and moves focus to the end picker.
        /// </summary>
        private Boolean ValidateFields()
        {
            if (this.pdpStart.Value > this.pdpEnd.Value)
            {
                KryptonMessageBox.Show(this, ml.ml_string(126, "تاريخ آغاز مي بايست قبل از تاريخ پايان باشد"), ml.ml_string(127, "وزودي نامعتبر"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.pdpEnd.Focus();
                return false;
            }
            else
                return true;
        }

        private void backgroundWorker1_DoWork(Object sender, DoWorkEventArgs e)
        {
            // The argument is the schedule that btnRebuild_Click fetched before starting the
            // worker.
            IScheduleAppointmentList schedule = (IScheduleAppointmentList)e.Argument;
            totalItems = schedule.Count;
            DbScheduleAppointment program; 
            List<ProgramExportResult> results = new List<ProgramExportResult>();
            ProgramExportResult lastResult;
            for (int i = 0; i < schedule.Count; i++)
            {
                program = (DbScheduleAppointment)schedule[i];

                lastResult = programExporter.ExportProgram(program);
                // The failing result is added before the loop breaks, so the list's last element
                // carries the state that RunWorkerCompleted switches on.
                results.Add(lastResult);
                if (lastResult.State != ProgramExportResultState.Success)
                {
                    break;//owing to nonsuccess result the loop must be stopped
                }

                // Sends the zero-based index rather than a percentage. For example, the third
                // program reports 2.
                backgroundWorker1.ReportProgress(i);
                // Cancellation is checked only after an export finishes, so a running export
                // always completes. e.Cancel is never set, so e.Result stays readable after a
                // cancel.
                if (backgroundWorker1.CancellationPending)
                    break;
            }

            e.Result = results;
        }

        private void backgroundWorker1_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            // Adds one to the reported index, so index 2 of 5 shows as 3 of 5.
            lblStatus.Text = string.Format(ml.ml_string(136, "استخراج برنامه: {0} از {1}"), e.ProgressPercentage + 1, totalItems);
        }

        private void backgroundWorker1_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar1.Value = 0;
            // DoWork always assigns a list, even when the schedule is empty, so the count checks
            // below see zero rather than null; if DoWork threw, an empty list stands in.
            if (e.Error != null)
                KryptonMessageBox.Show(this, e.Error.Message, ml.ml_string(132, "بروز خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            List<ProgramExportResult> lastResults = e.Error != null ? new List<ProgramExportResult>() : (List<ProgramExportResult>)e.Result;

            // The count includes a failing result. With five programs and the third failing, it
            // shows 3.
            if (lastResults.Count != 0)
                linkLabel1.Text = ml.ml_string(137, "عمليات استخراج پايان يافت.") + ml.ml_string(138, "تعداد برنامه:") + lastResults.Count;
            else
                linkLabel1.Text = ml.ml_string(139, ".هيچ برنامه اي استخراج نشد");

            if (lastResults.Count > 0)
            {
                // last ProgramExportResult in th List
                switch (lastResults[lastResults.Count - 1].State)
                {
                    case ProgramExportResultState.InsufficientDiskSpace:
                        KryptonMessageBox.Show(this, ml.ml_string(231, "فضاي كافي روي ديسك براي ادامه بازسازي وجود ندارد."), ml.ml_string(230, "توقف بازسازي"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case ProgramExportResultState.NoWitnessAvailable:
                        KryptonMessageBox.Show(this, ml.ml_string(128, "ضبط شاهدي براي اين راديو وجود ندارد."), ml.ml_string(26, "عدم امكان"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case ProgramExportResultState.UnknownError:
                        KryptonMessageBox.Show(this, ml.ml_string(129, " خطا در هنگام بازسازي برنامه") + ml. ml_string(134, ". آيا تمايل به ادامه فرايند داريد؟"), ml.ml_string(132, "بروز خطا"), MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        break;
                }
            }

            // Reverses the lockdown that btnRebuild_Click applied.
            linkLabel1.Visible = true;
            progressBar1.Style = ProgressBarStyle.Blocks;
            btnCancel.Enabled = false;
            lblStatus.Visible = false;
            groupBox1.Enabled = true;
        }

        private void btnRebuild_Click(Object sender, EventArgs e)
        {
            if (!this.ValidateFields()) return;

            this.groupBox1.Enabled = false;
            linkLabel1.Visible = false;
            lblStatus.Visible = true;
            btnCancel.Enabled = true;
            progressBar1.Style = ProgressBarStyle.Marquee;

            // The schedule is fetched synchronously on the UI thread. The range runs from midnight
            // of the start day to 23:59:59 of the end day, so an end date of the 5th covers the
            // whole 5th.
            backgroundWorker1.RunWorkerAsync(
                dataProvider.GetSchedule(pdpStart.Value.Date,
                pdpEnd.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59)));
        }

        public static DialogResult ShowDialog(IWin32Window owner, DateTime startDate, DateTime endDate, CultureInfo culture, String serverName, Common.Radio radio, IScheduleDataProvider dataProvider)
        {
            ExtractWitness form = new ExtractWitness();

            // Only the date parts are kept, dropping any time of day passed in.
            form.pdpStart.Value = startDate.Date;
            form.pdpEnd.Value = endDate.Date;

            // The exporter writes to the auto-export wave folder looked up for this radio's ID.
            form.programExporter = new ProgramExporter(
                serverName,
                radio,
                culture,
                ServiceLocator.Locator.AutoExportService.GetAutoExportWaveFolder(radio.ID));

            form.programExporter.FromAutoExport = false;

            form.dataProvider= dataProvider;

            return form.ShowDialog();
        }

        private void linkLabel1_LinkClicked(Object sender, EventArgs e)
        {
            // Opens Explorer on the configured working folder.
            Process.Start("Explorer.exe", Settings.Current.WorkingFolder);
        }

        private void ExtractWitness_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // Answering No keeps the form open. Otherwise the close waits until the worker has
            // stopped.
            if (backgroundWorker1.IsBusy)
            {
                if (KryptonMessageBox.Show(this,
                    ml.ml_string(34, "سيستم در حال استخراج برنامه است. آيا از خروج و لغو عمليات اطمينان داريد؟"),
                    ml.ml_string(140, "خروج از بخش بازسازي"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                    e.Cancel = true;
                else
                    this.CancelExtractOperation();
            }
        }

        /// <summary>
        /// CancelAsync only sets a flag that DoWork checks between programs, so this loop waits for
        /// the current export to finish. IsBusy clears only when the completion is processed on the
        /// UI thread, so Application.DoEvents must keep pumping messages; without it the loop would
        /// never end. ProgressChanged and RunWorkerCompleted therefore run inside this loop.
        /// </summary>
        private void CancelExtractOperation()
        {
            backgroundWorker1.CancelAsync();
            while (backgroundWorker1.IsBusy)
            {
                Thread.Sleep(200);
                Application.DoEvents();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancellation starts only on Yes; the worker keeps running otherwise.
            if (KryptonMessageBox.Show(this,
                ml.ml_string(141, "سيستم در حال استخراج برنامه است. آيا تمايل به لغو عمليات داريد؟"), "",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
                this.CancelExtractOperation();
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
