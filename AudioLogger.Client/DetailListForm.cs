/*
 * Shows a modal list of scheduled programs for one radio over a date range, with one expandable
 * node per day, and rebuilds the checked programs one at a time into audio files. A search queries
 * the remote schedule provider, wraps each appointment in a bindable DbProgram and sets DayNode
 * roots on the tree list. The column getters then derive subject, times, gap markers, the
 * auto-export source choice and the rebuild status from those models and from files on disk. Check
 * handlers keep each day's box consistent with its programs, using the ignoreCheckEvent flag so
 * their own check calls don't cascade again. A rebuild fills a RebuildTask and runs each program's
 * export on the background worker; each completion either starts the next program or ends the task
 * and restores the toolbar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common;
using AudioLogger.Common;
using Syncfusion.Schedule;
using Galrovel.Common.BindableEntity;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using MultiLang;

namespace AudioLogger.Client
{
    public partial class DetailListForm : KryptonForm
    {
        /// <summary>
        /// Rebuild state of one program row: None when idle (finished or never queued), Inqueue
        /// while waiting its turn in a rebuild task, InProgress while the background worker exports
        /// it.
        /// </summary>
        enum ExtractState { None, Inqueue, InProgress }

        /// <summary>
        /// Row model for one appointment. Its schedule properties read and write through to the
        /// wrapped appointment, while Progress, State, DownloadFromAutoRebuild and
        /// IsAutoExportReachable live only on this wrapper for as long as the current search result
        /// is kept.
        /// </summary>
        class DbProgram : BaseEntity<DbProgram>
        {
            public DbProgram(string saveFolder, DbScheduleAppointment wrappedObject)
            {
                WrappedObject = wrappedObject;
                // The save folder is the per-day folder chosen by btnSearch_Click; joined with the
                // appointment's export file name it gives the .wav path that the status column
                // looks for.
                this.saveFolder = saveFolder;
            }
            string saveFolder;

            public DbScheduleAppointment WrappedObject { get; private set; }

            public DateTime StartTime { get { return WrappedObject.StartTime; } set { WrappedObject.StartTime = value; } }

            public DateTime EndTime { get { return WrappedObject.EndTime; } set { WrappedObject.EndTime = value; } }

            public string Subject { get { return WrappedObject.Subject; } set { WrappedObject.Subject = value; } }

            /// <summary>
            /// A non-empty SilenceRanges marks a program with gaps in the recordings. The
            /// insufficient-data column, the row colouring, the tooltip and the complete/incomplete
            /// selection commands all test for null or zero length in the same way.
            /// </summary>
            public SilenceDescriptor[] SilenceRanges { get { return WrappedObject.SilenceRanges; } set { WrappedObject.SilenceRanges = value; } }

            public int Progress { get; set; }

            /// <summary>
            /// Source chosen for the export: when true, backgroundWorker1_DoWork tells the exporter
            /// to read the auto-exported file. It is set to true the first time the auto-rebuilt
            /// column finds that file reachable, and the combo-box cell editor can change it
            /// afterwards.
            /// </summary>
            public bool DownloadFromAutoRebuild { get; set; }

            public ExtractState State { get; set; }

            /// <summary>
            /// For example, a save folder of WorkingFolder\2021-03-05 and an export name X give
            /// WorkingFolder\2021-03-05\X.wav. The status column replaces ".wav" with ".xml" to
            /// find the side file.
            /// </summary>
            public string RebuildFilePath { get { return Path.Combine(saveFolder, WrappedObject.GetExportFileName() + ".wav"); } }

            /// <summary>
            /// Cached reachability of the auto-exported file: null until the auto-rebuilt column
            /// first asks, then kept for this row so the lookup isn't repeated on every repaint.
            /// </summary>
            public bool? IsAutoExportReachable { get; set; }
}
        /// <summary>
        /// Root row of the tree, one per calendar day in the search result. Equality, hash code and
        /// ordering use only the date, so two nodes for the same day count as the same row whatever
        /// programs they hold.
        /// </summary>
        class DayNode : IComparable
        {
            public IList<DbProgram> Programs { get; private set; }

            public DateTime Day { get; private set; }

            public CultureInfo Culture { get; private set; }

            public DayNode(CultureInfo culture, DateTime day, IList<DbProgram> programs)
            {
                Culture = culture;
                // Only the date part is kept, so any time of day passed in maps to the same node
                // as programs grouped by StartTime.Date.
                Day = day.Date;
                Programs = programs;
            }

            public override string ToString()
            {
                // Day heading in the form's culture. For example, a node for 2021-03-05 in the
                // invariant culture shows "2021/03/05 Friday 05 March".
                return Day.ToString("yyyy/MM/dd dddd dd MMMM", Culture);
            }

            public override bool Equals(object obj)
            {
                DayNode nd = obj as DayNode;
                if (nd == null) return false;
                return nd.Day == this.Day;
            }

            public override int GetHashCode()
            {
                return Day.GetHashCode();
            }

            #region IComparable Members

            public int CompareTo(object obj)
            {
                // The cast requires the other object to be a DayNode; any other object, or null,
                // throws.
                return Day.CompareTo(((DayNode)obj).Day);
            }

            #endregion
        }
        /// <summary>
        /// One shared dialog instance is reused across calls, so the previous search result and
        /// column state are still there when the dialog is reopened for the same radio.
        /// </summary>
        private static DetailListForm ui = null;
        /// <summary>
        /// Reuses the cached form when the radio ID matches; otherwise it creates a new form with
        /// its own schedule provider. The radio field is assigned only after the check, so the
        /// check compares against the radio of the previous call. The exporter is recreated on
        /// every call, and the pickers receive whole dates with no time part.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, DateTime startDate, DateTime endDate, CultureInfo culture, string serverName, Radio radio, IScheduleDataProvider dataProvider)
        {
            if (ui == null || ui.radio.ID != radio.ID)
            {
                ui = new DetailListForm();
                ui.service = ServiceLocator.Locator.RemoteScheduleProviderFactory.CreateInstace(radio.ID);
            }
            // The old exporter's progress handler is detached first, so a replaced exporter no
            // longer reports into this form.
            if (ui.progExporter != null) ui.progExporter.ReportProgress -= new EventHandler<ReportProgressEventArgs>(ui.progExporter_ReportProgress);
            ui.progExporter = new ProgramExporter(serverName, radio, culture, ServiceLocator.Locator.AutoExportService.GetAutoExportWaveFolder(radio.ID));
            ui.progExporter.ReportProgress += new EventHandler<ReportProgressEventArgs>(ui.progExporter_ReportProgress);
            ui.dpkStartDate.Value = startDate.Date;
            ui.dpkEndDate.Value = endDate.Date;
            ui.culture = culture;
            ui.radio = radio;
            return ui.ShowDialog();
        }

        Galrovel.Common.PersianCulture c = new Galrovel.Common.PersianCulture("fa-IR", true);
        /// <summary>
        /// Set while code checks or unchecks rows itself. olv_ItemChecked then ignores those events
        /// instead of cascading them back to days or programs.
        /// </summary>
        private bool ignoreCheckEvent;
        CultureInfo culture;
        Radio radio;
        IRemoteScheduleProvider service = null;
        /// <summary>
        /// Programs of the most recent search, in the order the service returned them. The
        /// selection commands work over this list rather than over the tree rows.
        /// </summary>
        IList<DbProgram> latestResult = null;
        /// <summary>
        /// Combo box created once by SourceEditorCreator and reused for every auto-rebuilt cell
        /// edit.
        /// </summary>
        KryptonComboBox autoExportEditor;
        IProgramExporter progExporter;
        /// <summary>
        /// Non-null only while a rebuild runs. olv_ItemCheck uses it to freeze the check boxes, and
        /// the worker handlers use it to track the current program.
        /// </summary>
        RebuildTask rebuildTask = null;

        /// <summary>
        /// Progress of one rebuild: the programs to export in start-time order, the index of the
        /// one the worker is handling, and the count skipped, failed or cancelled, used for the
        /// closing summary.
        /// </summary>
        class RebuildTask
        {
            public IList<DbProgram> ProgramsToExport;
            public int CurrentIndex;
            public int BypassedItems;

            /// <summary>
            /// Valid only while CurrentIndex is below the list count. The completion handler tests
            /// for the end of the list before it reads Current again.
            /// </summary>
            public DbProgram Current { get { return ProgramsToExport[CurrentIndex]; } }
        }

        public DetailListForm()
        {
            InitializeComponent();
            if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                btnAdvanceSearch.Edge = PaletteRelativeEdgeAlign.Near;

            // For bool cells the registered factory supplies the auto-export combo box, but only
            // for the auto-rebuilt column of program rows.
            ObjectListView.EditorRegistry.Register(typeof(bool), SourceEditorCreator);

            // Only day rows are asked for children, because CanExpandGetter returns false for
            // programs; the cast would throw on a program row.
            olv.ChildrenGetter = delegate(object o)
            {
                return ((DayNode)o).Programs;
            };
            olv.CanExpandGetter = delegate(object o)
            {
                if (o is DayNode)
                    return ((DayNode)o).Programs.Count > 0;
                else
                    return false;
            };
            olv.FormatRow += new EventHandler<FormatRowEventArgs>(olv_FormatRow);
            olv.FormatCell += new EventHandler<FormatCellEventArgs>(olv_FormatCell);
            // Day rows show their formatted date in the title column and leave both time columns
            // empty.
            olvColTitle.AspectGetter = delegate(object o)
            {
                return o is DayNode ? o.ToString() : ((DbProgram)o).Subject;
            };
            olvColFrom.AspectGetter = delegate(object o)
            {
                return o is DayNode ? null : ((DbProgram)o).StartTime.ToString("HH:mm:ss");
            };
            olvColTo.AspectGetter = delegate(object o)
            {
                return o is DayNode ? null : ((DbProgram)o).EndTime.ToString("HH:mm:ss");
            };

            // Reachability is looked up once per program, and a reachable file makes the
            // auto-exported file the default source. Day rows and unreachable programs return
            // null, which the converter below shows as an empty cell; other programs return their
            // current choice as a bool.
            olvColAutoRebuilt.AspectGetter = delegate(object o)
            {
                var prg = o as DbProgram;
                if (prg == null ) return null;
                if (!prg.IsAutoExportReachable.HasValue)
                {
                    prg.IsAutoExportReachable = progExporter.GetAutoExportedPathIfReachable(prg.WrappedObject) != null;
                    if (prg.IsAutoExportReachable.Value)
                        prg.DownloadFromAutoRebuild = true;
                }

                if (!prg.IsAutoExportReachable.Value)
                    return null;
                return prg.DownloadFromAutoRebuild;
            };

            olvColAutoRebuilt.AspectToStringConverter = delegate(object o)
            {
                // null becomes empty text; true and false become the two localized source labels.
                bool? val = (bool?)o;
                if (!val.HasValue) return string.Empty;
                return val.Value ? ml.ml_string(385,"منبع است") : ml.ml_string(386, "منبع نيست");
            };

            // Image 1 (tick) when the auto-exported file will be used, 2 (delete) when it is
            // reachable but not chosen, and none otherwise. Unlike the aspect getter, this asks
            // the exporter again on every call.
            olvColAutoRebuilt.ImageGetter = delegate(object o)
            {
                var prg = o as DbProgram;
                if (prg == null || progExporter.GetAutoExportedPathIfReachable(prg.WrappedObject) == null)
                    return null;

                return prg.DownloadFromAutoRebuild ? 1 : 2;
            };

            olvColInsufficientData.ImageGetter = delegate(object o)
            {
                var prg = o as DbProgram;
                // Index 0 of the image list marks programs with gaps; -1 shows no image.
                return prg != null && prg.SilenceRanges != null && prg.SilenceRanges.Length != 0 ? 0 : -1;
            };

            // An idle program shows the "rebuilt" label only when its .wav exists, a queued
            // program shows the waiting label, and the program being exported shows its
            // percentage, so 42 gives "42%".
            olvColStatus.AspectGetter = delegate(object o)
            {
                DbProgram prg = o as DbProgram;
                if (prg != null)
                    switch (prg.State)
                    {
                        case ExtractState.None:
                            if (File.Exists(prg.RebuildFilePath))
                                return ml.ml_string(387, "بازسازي شده");
                            else
                                return string.Empty;                            
                        case ExtractState.Inqueue: return ml.ml_string(388, "در صف");
                        case ExtractState.InProgress: return prg.Progress + "%";
                    }
                return string.Empty;
            };

            // Image 3 marks an idle program whose .wav and .xml both exist and whose xml lists at
            // least one silence. Image 5 marks a queued program and image 4 the one in progress.
            // These file checks and the xml parse run each time the cell is drawn.
            olvColStatus.ImageGetter = delegate(object o)
            {
                DbProgram prg = o as DbProgram;
                if (prg != null)
                    switch (prg.State)
                    {
                        case ExtractState.None:
                            string xml = prg.RebuildFilePath.Replace(".wav", ".xml");
                            if (File.Exists(prg.RebuildFilePath) && File.Exists(xml) &&
                                GetSilenceRangesFromXml(xml) != null)                            
                                return 3;
                            else
                                return null; 
                        case ExtractState.Inqueue: return 5;
                        case ExtractState.InProgress: return  4;
                    }
                return null;
            };

            // Start with the advanced panel hidden, and the header sized and labelled for that
            // state.
            pnlAdvanceSearch.Visible = false;
            AdjustCollapsableHeaderGroup();
        }

        /// <summary>
        /// Reads the side xml written by the export and returns one localized "from … to …" line
        /// for each Silence element under SilenceIntervals that has both From and To attributes,
        /// joined with CRLF. Returns null when SilenceIntervals is missing or no such element
        /// exists. No DTD is processed and no external resources are resolved. Errors from opening
        /// or parsing the file propagate to the caller.
        /// </summary>
        private string GetSilenceRangesFromXml(string xmlPath)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XElement root;
            using (var reader = XmlReader.Create(xmlPath, settings))
                root = XElement.Load(reader);
            if (root.Element("SilenceIntervals") == null) return null;
            var items = root.Element("SilenceIntervals").Elements("Silence").Where(x => x.Attribute("From") != null && x.Attribute("To") != null)
                        .Select(x=>string.Format(ml.ml_string(389,"از  {0} تا  {1}"), x.Attribute("From").Value, x.Attribute("To").Value));
            if (items.Any())
                return string.Join("\r\n", items.ToArray());
            else return null;
        }
        /// <summary>
        /// Collapsed, the header is 80 px tall with an expand-style button; expanded, it is 177 px
        /// with a minimize-style button. The button caption switches between the two localized
        /// texts.
        /// </summary>
        private void AdjustCollapsableHeaderGroup()
        {
            if (!pnlAdvanceSearch.Visible)
            {
                btnAdvanceSearch.Text = ml.ml_string(373,"شرايط پيشرفته");
                kryptonHeaderGroup1.Height = 80;
                btnAdvanceSearch.Type = PaletteButtonSpecStyle.RibbonExpand;
            }
            else
            {
                btnAdvanceSearch.Text = ml.ml_string(390,"شرايط ساده");
                kryptonHeaderGroup1.Height = 177;
                btnAdvanceSearch.Type = PaletteButtonSpecStyle.RibbonMinimize;
            }
        }

        /// <summary>
        /// Serves only the auto-rebuilt column of program rows; every other request gets null.
        /// </summary>
        Control SourceEditorCreator(object model, OLVColumn column, object value)
        {
            if (!(model is DbProgram))
                return null;
            if (column.Equals(olvColAutoRebuilt))
            {
                if (autoExportEditor == null)
                {
                    // The combo is built on first use with two rows that bind true and false to
                    // the two localized choices. DropDownList style allows only those two values.
                    // It is added to the form's controls at Left -100, outside the visible area.
                    autoExportEditor = new KryptonComboBox();
                    autoExportEditor.RightToLeft = this.RightToLeft;
                    autoExportEditor.DropDownWidth = 200;
                    autoExportEditor.Left = -100;
                    Controls.Add(autoExportEditor);
                    System.Data.DataTable dt = new System.Data.DataTable();
                    dt.Columns.Add("Value", typeof(bool));
                    dt.Columns.Add("Display", typeof(string));
                    dt.Rows.Add(true, ml.ml_string(391, "بازسازي از فايل بازسازي خوكار"));
                    dt.Rows.Add(false, ml.ml_string(392,"عدم استفاده از فايل بازسازي خودكار"));
                    autoExportEditor.DataSource = dt;
                    autoExportEditor.ValueMember = "Value";
                    autoExportEditor.DisplayMember = "Display";
                    autoExportEditor.StateCommon.ComboBox.Content.Font = new System.Drawing.Font("Tahoma", 6);
                    autoExportEditor.DropDownStyle = ComboBoxStyle.DropDownList;
                }
                return autoExportEditor;
            }
            return null;
        }

        /// <summary>
        /// Derives a day's box from its programs: all checked gives checked, some gives
        /// indeterminate, none gives unchecked. An empty program list counts as all checked.
        /// </summary>
        private void UpdateCheckForParent(DayNode dn)
        {
            if (dn.Programs.All(p => olv.CheckedObjects.Contains(p)))
                olv.CheckObject(dn);
            else if (dn.Programs.Any(p => olv.CheckedObjects.Contains(p)))
                olv.CheckIndeterminateObject(dn);
            else
                olv.UncheckObject(dn);
        }

        /// <summary>
        /// Only day roots are checked here. Their programs follow through olv_ItemChecked, which
        /// copies a day's check to its children while ignoreCheckEvent is false.
        /// </summary>
        private void CheckAllItems()
        {
            foreach (var o in olv.Roots)
                olv.CheckObject(o);
        }

        private void ClearCheckedItems()
        {
            foreach (var o in olv.Roots)
                olv.UncheckObject(o);
        }

        /// <summary>
        /// A picker set exactly to midnight counts as no bound, so 08:30 gives 08:30 but 00:00
        /// gives null. The clear buttons set DateTime.MinValue, whose time of day is also zero, so
        /// midnight itself can't be used as a filter bound.
        /// </summary>
        private TimeSpan? GetTimeValue(KryptonDateTimePicker dateTimePicker)
        {
            if (dateTimePicker.Value.TimeOfDay > TimeSpan.Zero)
                return dateTimePicker.Value.TimeOfDay;
            else
                return null;
        }

        /// <summary>
        /// Checks in order: start date after end date, then a reversed start-time window, then a
        /// reversed end-time window. Only the first failure is reported, and its picker gets focus.
        /// Times are compared by time of day only, and a window with a bound set to
        /// DateTime.MinValue is skipped.
        /// </summary>
        private bool ValidateFields()
        {
            if (dpkStartDate.Value.Date > dpkEndDate.Value.Date)
            {
                KryptonMessageBox.Show(this, ml.ml_string(393,"تاريخ شروع ميبايست قبل از تاريخ پايان باشد."), ml.ml_string(187,"اشكال ورودي"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                dpkStartDate.Focus();
                return false;
            }
            else if  (tpkStartFrom.Value != DateTime.MinValue && tpkStartTo.Value != DateTime.MinValue && tpkStartFrom.Value.TimeOfDay > tpkStartTo.Value.TimeOfDay)
            {
                KryptonMessageBox.Show(this, ml.ml_string(394,"ساعت شروع مي بايست كمتر از ساعت پايان باشد."), ml.ml_string(187, "اشكال ورودي"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                tpkStartFrom.Focus();
                return false;
            }
            else if (tpkEndFrom.Value != DateTime.MinValue && tpkEndTo.Value != DateTime.MinValue && tpkEndFrom.Value.TimeOfDay > tpkEndTo.Value.TimeOfDay)
            {
                KryptonMessageBox.Show(this, ml.ml_string(394,"ساعت شروع مي بايست كمتر از ساعت پايان باشد."), ml.ml_string(187,"اشكال ورودي"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                tpkEndFrom.Focus();
                return false;
            }
            else
                return true;
        }

        #region Event Handlers
        /// <summary>
        /// The advanced fields are sent only while their panel is shown. A blank name becomes null,
        /// and the three-state box maps indeterminate to null (no filter) and otherwise to its
        /// Checked value. The collapsed search sends no time, name or completeness filters. Each
        /// result is then wrapped, grouped by start date into days, and every check is cleared.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (!ValidateFields()) return;
            if (string.IsNullOrEmpty(olv.EmptyListMsg))
                olv.EmptyListMsg = ml.ml_string(395, "موردي براي نمايش وجود ندارد");
            DbScheduleAppointmentList res;
            if (pnlAdvanceSearch.Visible)
            {
                res = service.GetListAndProcessSilence(radio.ID,
                        dpkStartDate.Value,
                        dpkEndDate.Value,
                        GetTimeValue(tpkStartFrom),
                        GetTimeValue(tpkStartTo),
                        GetTimeValue(tpkEndFrom),
                        GetTimeValue(tpkEndTo),
                        txtName.Text.Trim() == string.Empty ? null : txtName.Text.Trim(),
                        chkCompleteData.CheckState == CheckState.Indeterminate ? (bool?)null : chkCompleteData.Checked);
            }
            else
            {
                res = service.GetListAndProcessSilence(radio.ID, dpkStartDate.Value, dpkEndDate.Value, null, null, null, null, null, null);
            }
            // The list is cleared of cached info, objects and state before the new roots are set,
            // so nothing from the previous search's rows carries over.
            olv.ClearCachedInfo();
            olv.ClearObjects();
            olv.DiscardAllState();
            // Each program gets a save folder named for its own start date, formatted with the
            // form culture. For example, a program on 2021-03-05 in the invariant culture is saved
            // under WorkingFolder\2021-03-05. Each row is the program's bindable form, so that the
            // State and Progress set during a rebuild are announced and the list shows them.
            latestResult = res.List.Cast<DbScheduleAppointment>().Select(p => new DbProgram(Path.Combine(Settings.Current.WorkingFolder, p.StartTime.ToString("yyyy-MM-dd", culture)), p).BindableEntity)
                .ToList();
            // Every property change on a program only invalidates the list, so the changed values
            // are repainted.
            foreach (var prg in latestResult)
                prg.PropertyChanged += new PropertyChangedEventHandler(model_PropertyChanged);
            // Days appear in the order in which each date first occurs in the result, because
            // GroupBy keeps first-occurrence order.
            olv.Roots = latestResult.GroupBy(r => r.StartTime.Date).
                Select(g => new DayNode(culture, g.Key, g.ToList())).ToList();
            olv.RefreshObjects((System.Collections.IList)latestResult);
            toolStrip1.Enabled = true;
            ClearCheckedItems();
        }

        private void buttonSpecAny_Click(object sender, EventArgs e)
        {
            ButtonSpecAny button = (ButtonSpecAny)sender;
            // The four time pickers share these clear buttons; the owner is the picker that holds
            // the clicked button. MinValue has a zero time of day, which GetTimeValue and
            // ValidateFields treat as unset.
            KryptonDateTimePicker dtp = (KryptonDateTimePicker)button.Owner;
            dtp.Value = DateTime.MinValue;
        }

        private void buttonSpecAny1_Click(object sender, EventArgs e)
        {
            txtName.Clear();
        }

        private void toolStrExpandAll_Click(object sender, EventArgs e)
        {
            olv.ExpandAll();
        }

        private void toolStrCollapseAll_Click(object sender, EventArgs e)
        {
            olv.CollapseAll();
        }

        private void toolStrSelectAll_Click(object sender, EventArgs e)
        {
            CheckAllItems();
        }

        /// <summary>
        /// Starts from no checks, then checks only programs with gaps and recomputes each day's box
        /// once at the end. The flag stops each program check from updating its day one at a time.
        /// If no program qualifies, a message is shown and everything stays unchecked.
        /// </summary>
        private void toolStrSelectIncomplete_Click(object sender, EventArgs e)
        {
            ClearCheckedItems();
            ignoreCheckEvent = true;
            try
            {
                var progs = latestResult.Where(i => i.SilenceRanges != null && i.SilenceRanges.Length != 0);
                if (progs.Count() == 0)
                {
                    KryptonMessageBox.Show(this, ml.ml_string(396,"موردي انتخاب نشد."), ml.ml_string(367,"انتخاب"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                foreach (var prg in progs)
                    olv.CheckObject(prg);
                foreach (DayNode dn in olv.Roots)
                    UpdateCheckForParent(dn);
            }
            finally
            {
                ignoreCheckEvent = false;
            }
        }

        /// <summary>
        /// Same sequence as the incomplete selection, but for programs with null or empty
        /// SilenceRanges.
        /// </summary>
        private void toolStrSelectComplete_Click(object sender, EventArgs e)
        {
            ClearCheckedItems();
            ignoreCheckEvent = true;
            try
            {
                var progs = latestResult.Where(i => i.SilenceRanges == null || i.SilenceRanges.Length == 0);
                if (progs.Count() == 0)
                {
                    KryptonMessageBox.Show(this, ml.ml_string(396,"موردي انتخاب نشد."), ml.ml_string(367, "انتخاب"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                foreach (var prg in progs)
                    olv.CheckObject(prg);
                foreach (DayNode dn in olv.Roots)
                    UpdateCheckForParent(dn);
            }
            finally
            {
                ignoreCheckEvent = false;
            }
        }

        /// <summary>
        /// Unchecks only the checked programs that have gaps and leaves the rest. For example, with
        /// 5 checked and 2 of them with gaps, 2 are removed and 3 stay. It then reports the count,
        /// or that nothing changed.
        /// </summary>
        private void toolStrUnselectIncompletes_Click(object sender, EventArgs e)
        {
            ignoreCheckEvent = true;
            int removedItems = 0;
            string msg;
            try
            {
                foreach (var item in olv.CheckedObjects)
                {
                    var prg = item as DbProgram;
                    if (prg == null)
                        continue;
                    if (prg.SilenceRanges != null && prg.SilenceRanges.Length != 0)
                    {
                        removedItems++;
                        olv.UncheckObject(prg);
                    }
                }
                foreach (DayNode dn in olv.Roots)
                    UpdateCheckForParent(dn);
            }
            finally
            {
                ignoreCheckEvent = false;
            }
            
            // The note that nothing is checked any more is appended to whichever message follows.
            msg = olv.CheckedObjects.Count == 0 ? ml.ml_string(397,"هم اكنون هيچ موردي انتخاب نشده است.") : string.Empty;
            if (removedItems == 0)
                msg = ml.ml_string(398,"تغييري در انتخاب ايجاد نشد. ") + msg;
            else
                msg = string.Format(ml.ml_string(399,"{0} مورد از انتخاب خارج شد. {1}"), removedItems, msg);
            KryptonMessageBox.Show(this, msg, ml.ml_string(367,"انتخاب"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// With nothing checked, inverting means checking everything. Otherwise it takes the latest
        /// result's programs that are not checked (day rows drop out through OfType), clears all
        /// checks and checks those. If every program was checked the set is empty, a message is
        /// shown and all stay unchecked.
        /// </summary>
        private void toolStrSelectInverse_Click(object sender, EventArgs e)
        {
            if (olv.CheckedObjects.Count == 0)
            {
                CheckAllItems();
            }
            else
            {
                var progs = latestResult.Except(olv.CheckedObjects.OfType<DbProgram>()).ToArray();

                ClearCheckedItems();
                ignoreCheckEvent = true;
                try
                {
                    if (progs.Length == 0)
                       KryptonMessageBox.Show(this, ml.ml_string(396,"موردي انتخاب نشد."), ml.ml_string(367,"انتخاب"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    else
                    {
                        foreach (var prg in progs)
                            olv.CheckObject(prg);
                    }
                    foreach (DayNode dn in olv.Roots)
                        UpdateCheckForParent(dn);
                }
                finally
                {
                    ignoreCheckEvent = false;
                }
            }
        }

        private void toolStrClearSelection_Click(object sender, EventArgs e)
        {
            ClearCheckedItems();
        }

        /// <summary>
        /// After confirmation the exporter is cancelled. The completion handler treats a Cancelled
        /// result as a stop and returns the remaining queued programs to idle.
        /// </summary>
        private void toolStrStopRebuild_Click(object sender, EventArgs e)
        {
            if (KryptonMessageBox.Show(this, ml.ml_string(400,"آيا از متوقف نمودن بازسازي اطمينان داريد؟"), ml.ml_string(172,"توقف"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            progExporter.Cancel();
        }

        /// <summary>
        /// Collects the checked programs in start-time order. With none, it shows a message and
        /// leaves no task. Otherwise every program is queued and its day expanded, search and
        /// selection are disabled, the list is filtered, and the first program goes to the worker.
        /// </summary>
        private void toolStrRebuild_Click(object sender, EventArgs e)
        {
            rebuildTask = new RebuildTask();
            rebuildTask.ProgramsToExport = olv.GetCheckedObjects().OfType<DbProgram>().OrderBy(p => p.StartTime).ToList();
            rebuildTask.CurrentIndex = 0;
            rebuildTask.BypassedItems = 0;

            if (rebuildTask.ProgramsToExport.Count == 0)
            {
                rebuildTask = null;
                KryptonMessageBox.Show(this, ml.ml_string(401,"موردي براي بازسازي انتخاب نشده است."), ml.ml_string(39,"بازسازي"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                foreach (var prg in rebuildTask.ProgramsToExport)
                {
                    prg.State = ExtractState.Inqueue;
                    DayNode node = olv.Roots.Cast<DayNode>().Where(i => i.Day == prg.StartTime.Date).FirstOrDefault();
                    if (node != null)
                        olv.Expand(node);
                }
                toolStrRebuild.Visible = false;
                toolStrStopRebuild.Visible = true;
                btnSearch.Enabled = false;
                toolStripSplitButton1.Enabled = false;
                // The filter rejects day rows and idle programs; it is removed when the task ends.
                olv.ModelFilter = new InProcessModelFilter();
                rebuildTask.Current.State = ExtractState.InProgress;
                backgroundWorker1.RunWorkerAsync(rebuildTask.Current);
            }
        }

        /// <summary>
        /// The bool's text "True" or "False" is parsed into ButtonEnabled, so the clear button is
        /// enabled only while the name has non-blank text.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            buttonSpecAny1.Enabled = (ButtonEnabled)Enum.Parse(typeof(ButtonEnabled), (txtName.Text.Trim() != string.Empty).ToString(), true);
        }

        /// <summary>
        /// Shared by the four time pickers: the clear button is enabled only when the time is not
        /// midnight, which matches GetTimeValue.
        /// </summary>
        private void tpkStartFrom_ValueChanged(object sender, EventArgs e)
        {
            KryptonDateTimePicker picker = sender as KryptonDateTimePicker;
            picker.ButtonSpecs[0].Enabled = (ButtonEnabled)Enum.Parse(typeof(ButtonEnabled), (picker.Value.TimeOfDay != TimeSpan.Zero).ToString(), true);
        }

        /// <summary>
        /// Editing is refused for day rows and for programs whose auto-exported file is not
        /// reachable right now. The combo is parented to the form if needed, then set to the first
        /// choice when the cell has no value, or else to the cell's bool.
        /// </summary>
        private void olv_CellEditStarting(object sender, CellEditEventArgs e)
        {
            var prg = e.RowObject as DbProgram;
            if (prg == null || progExporter.GetAutoExportedPathIfReachable(prg.WrappedObject) == null)
            {
                e.Cancel = true;
                return;
            }

            if (e.Column.Equals(olvColAutoRebuilt))
            {
                KryptonComboBox box = (KryptonComboBox)e.Control;
                if (box.Parent == null)
                    box.Parent = this;
                if (e.Value == null)
                    box.SelectedIndex = 0;
                else
                    box.SelectedValue = e.Value;
            }
        }

        /// <summary>
        /// The combo's choice is applied only when the edit wasn't cancelled and a value is
        /// selected.
        /// </summary>
        private void olv_CellEditFinishing(object sender, CellEditEventArgs e)
        {
            if (e.Column.Equals(olvColAutoRebuilt))
            {
                var model = (DbProgram)e.RowObject;
                object val = ((KryptonComboBox)e.Control).SelectedValue;
                if (e.Cancel) return;
                if (val != null)
                    model.DownloadFromAutoRebuild = (bool)val;
                
            }
        }

        /// <summary>
        /// The auto-rebuilt cell turns light green when the program will use the auto-exported
        /// file.
        /// </summary>
        private void olv_FormatCell(object sender, FormatCellEventArgs e)
        {
            DbProgram p = (e.Model as DbProgram);
            if (p == null) return;
            
            if (e.Column.Equals(olvColAutoRebuilt))
            {
                if (p.DownloadFromAutoRebuild)
                    e.SubItem.BackColor = System.Drawing.Color.LightGreen;
            }


        }

        /// <summary>
        /// Odd display rows get a light blue band. Programs with gaps override it with red, darker
        /// on odd rows and lighter on even rows, so the banding stays visible; display index 3 with
        /// gaps gives 255,182,183.
        /// </summary>
        private void olv_FormatRow(object sender, FormatRowEventArgs e)
        {
            if (e.DisplayIndex % 2 == 1)
                e.Item.BackColor = System.Drawing.Color.FromArgb(212, 231, 255);
            DbProgram program = (e.Model as DbProgram);
            if (program == null) return;
            
            if (program.SilenceRanges != null && program.SilenceRanges.Length != 0)
                if (e.DisplayIndex % 2 == 1)
                    e.Item.BackColor = System.Drawing.Color.FromArgb(255, 182, 183);
                else
                    e.Item.BackColor = System.Drawing.Color.FromArgb(255, 221, 222);

        }

        /// <summary>
        /// Cascades the user's checks: a day's check or uncheck is copied to all its programs, and
        /// a change to a program recomputes its day. The flag is raised during the cascade so the
        /// events it causes return at once. The day is found by the program's start date, the same
        /// key used for grouping.
        /// </summary>
        private void olv_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
        {
            if (ignoreCheckEvent) return;

            ignoreCheckEvent = true;
            try
            {
                OLVListItem item = (OLVListItem)e.Item;
                var dn = item.RowObject as DayNode;
                var prg = item.RowObject as DbProgram;
                if (dn != null)
                {
                    if (item.Checked)
                    {
                        foreach (var child in dn.Programs)
                            olv.CheckObject(child);
                    }
                    else
                    {
                        foreach (var child in dn.Programs)
                            olv.UncheckObject(child);
                    }
                }
                else if (prg != null)
                {
                    dn = olv.Roots.Cast<DayNode>().Where(i => i.Day == prg.StartTime.Date).FirstOrDefault();
                    if (dn != null) UpdateCheckForParent(dn);
                }
            }
            finally
            {
                ignoreCheckEvent = false;
            }
        }

        /// <summary>
        /// The status cell is a link only for an idle program whose .wav exists, and the link
        /// target is that path.
        /// </summary>
        private void olv_IsHyperlink(object sender, IsHyperlinkEventArgs e)
        {
            var dbp = e.Model as DbProgram;
            if (dbp == null) return;

            if (e.Column.Equals(olvColStatus))
            {
                if (dbp.State == ExtractState.None && File.Exists(dbp.RebuildFilePath))
                    e.Url = dbp.RebuildFilePath;
                else
                    e.Url = null;
            }
        }

        /// <summary>
        /// Acts only under the same condition as the link. e.Handled marks the click as dealt with
        /// by this handler.
        /// </summary>
        private void olv_HyperlinkClicked(object sender, HyperlinkClickedEventArgs e)
        {
            var dbp = e.Model as DbProgram;
            if (dbp == null) return;

            if (e.Column.Equals(olvColStatus))
            {
                if (dbp.State == ExtractState.None && File.Exists(dbp.RebuildFilePath))
                {
                    // The path is quoted so Explorer opens the folder with the file selected, even
                    // when the path contains spaces or commas. Off Windows the folder is opened.
                    if (Path.DirectorySeparatorChar == '\\')
                        Process.Start("Explorer", " /select,\"" + e.Url + "\"");
                    else
                        Process.Start("xdg-open", "\"" + Path.GetDirectoryName(e.Url) + "\"");
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The status tooltip lists the silences from the side xml when both files exist, and is
        /// blanked when the xml lists none; it is marked handled in every case for that column. The
        /// insufficient-data tooltip lists each gap as clock times, adding its offsets to today's
        /// date only for formatting, so an offset of 01:15:00 shows as 01:15:00.
        /// </summary>
        private void olv_CellToolTipShowing(object sender, ToolTipShowingEventArgs e)
        {
            var model = e.Model as DbProgram;
            if (model == null) return;

            if (e.Column.Equals(olvColStatus))
            {
                string xml = model.RebuildFilePath.Replace(".wav", ".xml");
                if (File.Exists(model.RebuildFilePath) && File.Exists(xml))
                {
                    string silences = GetSilenceRangesFromXml(xml);
                    if (silences == null)
                        e.Text = "";
                    else
                    {
                        e.IsBalloon = true;
                        e.Text = ml.ml_string(402,"قسمتهاي سكوت در فايل:") + "\r\n" + silences;
                    }
                }
                e.Handled = true;
            }
            if (e.Column.Equals(olvColInsufficientData))
            {
                if (model.SilenceRanges != null && model.SilenceRanges.Length != 0)
                {
                    e.Text = ml.ml_string(403,"قسمتهايي كه در فايلهاي ضبط شده وجود ندارند:") + "\r\n" +
                        string.Join("\r\n", model.SilenceRanges.Select(i => string.Format(ml.ml_string(404,"از  {0:HH:mm:ss} تا  {1:HH:mm:ss}"),
                        DateTime.Today.Add(i.From),
                        DateTime.Today.Add(i.To))).ToArray());
                    e.IsBalloon = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// While a rebuild task exists, every check change is reverted to its current value, which
        /// freezes the selection.
        /// </summary>
        private void olv_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (rebuildTask != null)
                e.NewValue = e.CurrentValue;
        }
        #endregion

        #region Background Worker
        /// <summary>
        /// Runs on the worker thread. It sets the shared exporter to also write the side xml and to
        /// read from the auto-exported file according to the program's choice; these settings are
        /// rewritten for each program. The export result is passed on to the completion handler.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            DbProgram arg = (DbProgram)e.Argument;
            progExporter.CreateXml = true;
            progExporter.FromAutoExport = arg.DownloadFromAutoRebuild;
            e.Result = progExporter.ExportProgram(arg.WrappedObject);
        }

        /// <summary>
        /// Runs on the UI thread after each program. A cancelled or declined export, a full disk or
        /// a missing witness recording stops the task; an unknown error or a missing auto-export
        /// file asks whether to go on. Each of these states counts the program as bypassed, and any
        /// other state counts it as rebuilt. The program then returns to idle and the index
        /// advances.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var result = (ProgramExportResult)e.Result;
            bool stop = false;
            switch (result.State)
            {
                case ProgramExportResultState.DeclinedByUser:
                case ProgramExportResultState.Cancelled:
                    stop = true;
                    rebuildTask.BypassedItems++;
                    break;
                case ProgramExportResultState.InsufficientDiskSpace:
                    KryptonMessageBox.Show(this, ml.ml_string(231,"فضاي كافي روي ديسك براي ادامه بازسازي وجود ندارد."), ml.ml_string(230,"توقف بازسازي"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    stop = true;
                    rebuildTask.BypassedItems++;
                    break;
                case ProgramExportResultState.NoWitnessAvailable:
                    KryptonMessageBox.Show(this, ml.ml_string(128,"ضبط شاهدي براي اين راديو وجود ندارد."), ml.ml_string(26,"عدم امكان"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    stop = true;
                    rebuildTask.BypassedItems++;
                    break;
                case ProgramExportResultState.UnknownError:
                    if (KryptonMessageBox.Show(this, ml.ml_string(129," خطا در هنگام بازسازي برنامه") + ml.ml_string(134,". آيا تمايل به ادامه فرايند داريد؟"), ml.ml_string(132,"بروز خطا"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No)
                        stop = true;
                    rebuildTask.BypassedItems++;
                    break;
                case ProgramExportResultState.AutoExportFileNotFound:
                    if (KryptonMessageBox.Show(this, ml.ml_string(415,"فايل بازسازي خودكار اين برنامه از دسترس خارج شده است. در صورت امكان مي توانيد از ضبط كننده به عنوان منبع استفاده كنيد.\r\n آيا تمايل به ادامه بازسازي موارد بعدي داريد؟"), ml.ml_string(384,"اشكال در بازسازي"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No)
                        stop = true;
                    rebuildTask.BypassedItems++;
                    break;
            }
                
            rebuildTask.Current.State = ExtractState.None;
            rebuildTask.CurrentIndex++;

            // On stop, every later program returns to idle and is counted as bypassed, so rebuilt
            // equals total minus bypassed. For example, with 5 programs where the second fails
            // with a stop, the bypass count is 1 + 3 = 4 and the summary shows 1 rebuilt.
            if (stop)
            {
                for (int i = rebuildTask.CurrentIndex; i < rebuildTask.ProgramsToExport.Count; i++)
                {
                    rebuildTask.ProgramsToExport[i].State = ExtractState.None;
                    rebuildTask.BypassedItems++;
                }
            }

            // At the end of the task the toolbar, search and selection are restored, the filter is
            // removed and the task is cleared, which also unfreezes the check boxes. Otherwise the
            // next program is marked in progress and started.
            if (rebuildTask.CurrentIndex == rebuildTask.ProgramsToExport.Count || stop)
            {
                string buildMsg = ml.ml_string(406,"عمليات بازسازي پايان يافت.") + "\r\n" + (rebuildTask.ProgramsToExport.Count - rebuildTask.BypassedItems).ToString()+ml.ml_string(405," برنامه بازسازي شد.");
                if (rebuildTask.BypassedItems != 0)
                    buildMsg = buildMsg + "\r\n" + rebuildTask.BypassedItems.ToString() + ml.ml_string(407,"مورد صرف نظر شد.");

                KryptonMessageBox.Show(this, buildMsg, ml.ml_string(408,"پايان"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                toolStrRebuild.Visible = true;
                toolStrStopRebuild.Visible = false;
                toolStripSplitButton1.Enabled = true;
                btnSearch.Enabled = true;
                olv.ModelFilter = null;
                rebuildTask = null;
            }
            else
            {
                rebuildTask.Current.State = ExtractState.InProgress;
                backgroundWorker1.RunWorkerAsync(rebuildTask.Current);
            }
        }

        /// <summary>
        /// Passes only program rows that take part in the rebuild, queued or in progress.
        /// </summary>
        class InProcessModelFilter : IModelFilter
        {
            #region IModelFilter Members

            public bool Filter(object modelObject)
            {
                var program = modelObject as DbProgram;
                if (program == null) return false;
                return program.State != ExtractState.None;
            }

            #endregion
        }

        /// <summary>
        /// Runs on the UI thread. Setting Progress on the bindable program raises a change that
        /// repaints the list.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            rebuildTask.Current.Progress = e.ProgressPercentage;
        }

        #endregion

        #region Export Status Monitoring
        /// <summary>
        /// The export runs on the worker thread, so its progress is passed through ReportProgress,
        /// which raises ProgressChanged on the UI thread. The cast truncates fractions, so 42.9
        /// becomes 42.
        /// </summary>
        void progExporter_ReportProgress(object sender, ReportProgressEventArgs e)
        {
            backgroundWorker1.ReportProgress((int)e.Progress, e.Program);
        }
        #endregion

        /// <summary>
        /// Any change redraws the whole list rather than one row.
        /// </summary>
        private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            olv.Invalidate();
        }

        /// <summary>
        /// Toggles the advanced panel. AdjustCollapsableHeaderGroup runs here and again from
        /// VisibleChanged, with the same result both times.
        /// </summary>
        private void btnAdvanceSearch_Click(object sender, EventArgs e)
        {
            pnlAdvanceSearch.Visible = !pnlAdvanceSearch.Visible;
            AdjustCollapsableHeaderGroup();
        }

        private void pnlAdvanceSearch_VisibleChanged(object sender, EventArgs e)
        {
            AdjustCollapsableHeaderGroup();
        }

        

        
    }
}
