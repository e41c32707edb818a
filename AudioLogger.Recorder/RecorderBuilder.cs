/*
 * Keeps one shared list of recorders, built from the enabled recorder settings, and keeps it in
 * step with settings changes and license availability. Initialize builds the first list and
 * subscribes to settings updates and license changes. Each settings update compares the current
 * settings with the existing recorders: matches get the new settings, recorders with no enabled
 * match are dropped and disposed, and settings with no recorder become new recorders. After
 * building or comparing, recorders past the licensed count are flagged as disabled, and
 * RecordersAdded and RecordersRemoved tell subscribers what changed.
 */
#region Using

using System;
using System.Collections.Generic;
using Galrovel.Common;
using System.Linq;
using System.Windows.Forms;
using DaldaRa;
using AudioLogger.Common;
using System.Management;
using AudioLogger.Recorder.Setting;

#endregion

namespace AudioLogger.Recorder
{
    /// <summary>
    /// Responsible to create and configure all available recorders.
    /// </summary>
    public class RecorderBuilder
    {
        /// <summary>
        /// Created lazily on the first read of Instance and then reused.
        /// </summary>
        private static RecorderBuilder _instance = null;
        public static RecorderBuilder Instance
        {
            get
            {
                // Locked: the free-space timer, started by the builder's own field initializer,
                // asks for the instance from a pool thread before the first one is assigned.
                lock (typeof(RecorderBuilder))
                    if (_instance == null)
                        _instance = new RecorderBuilder();
                return _instance;
            }
        }

        /// <summary>
        /// Kept in settings order, which matters because the license limit counts recorders from
        /// the front of this list.
        /// </summary>
        private List<Recorder> _recorders = new List<Recorder>();
        /// <summary>
        /// Set only after recorders are built, so it stays false when the settings hold no recorder
        /// list.
        /// </summary>
        private bool _isInitialized = false;
        /// <summary>
        /// One free-space manager is shared by every recorder this builder creates.
        /// </summary>
        private FreespaceManager _freeSpaceManager = new FreespaceManager();

        /// <summary>
        /// Creates recorders from the current settings.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
                return;

            // Subscribed before the null check, so settings updates are tracked even when there is
            // no recorder list yet.
            Setting.Setting.SettingsUpdated += new EventHandler(Setting_SettingsUpdated);

            if (Setting.Setting.Current.Recorders == null)
                return;

            _recorders.AddRange(CreateRecorder(Setting.Setting.Current.Recorders.ToArray()));

            _isInitialized = true;
            // Runs before RecordersAdded is raised, so subscribers already see which recorders are
            // over the license limit.
            UpdateLicenceEnablenessForRecorders();

            LicenseProxy.Instance.LicenceAvailabilityChanged += new EventHandler<LicenceAvailabilityChangedEventArgs>(Instance_LicenceAvailabilityChanged);

            OnRecordersAdded(new RecorderBuilderEventArg(_recorders.ToArray()));
        }

        public Recorder[] GetAvailableRecorders()
        {
            // Returns a copy, so callers cannot change the internal list through it.
            return _recorders.ToArray();
        }

        public void DisposeAllRecorders()
        {
            // Disposes and empties the list, but leaves the settings and license subscriptions in
            // place.
            foreach (Recorder rec in _recorders)
                rec.Dispose();
            _recorders.Clear();
        }

        private void UpdateLicenceEnablenessForRecorders()
        {
            // The limit is two unless the license is initialized and either still connected or its
            // DongleRemoveRestriction value is "false" (in any case). In that case RecorderCount
            // is used, and int.Parse throws if that value is not numeric. Example: five recorders
            // with no initialized license flag the recorders at indexes 2, 3 and 4.
            int recorderCount = 2;
            bool res = false;
            if (LicenseProxy.Instance.IsInitialized)
            {
                res = LicenseProxy.Instance.IsStillConnected();
                if (res || string.Compare(LicenseProxy.Instance.GetSettingValue("DongleRemoveRestriction"), "false", true) == 0)
                    recorderCount = int.Parse(LicenseProxy.Instance.GetSettingValue("RecorderCount"));
            }

            // Only sets the flag. No recorder is re-enabled here when the limit grows.
            foreach (var rec in _recorders.Skip(recorderCount))
                rec.DisableByLicense = true;
        }

        /// <summary>
        /// Builds one recorder per enabled setting and hooks its pre-listen change into the
        /// builder.
        /// </summary>
        private Recorder[] CreateRecorder(RecorderSetting[] settings)
        {
            List<Recorder> builtRecorders = new List<Recorder>();
            Recorder recorder;

            foreach (RecorderSetting rs in settings)
            {
                if (!rs.Enabled)
                {
                    // Enabled may be changed on Advanced Settings form, consequently need skip here.
                    continue;
                }

                recorder = new Recorder(rs, _freeSpaceManager);
                recorder.PflEnabledChanged += new EventHandler(rec_PflEnabledChanged);
                builtRecorders.Add(recorder);
            }

            return builtRecorders.ToArray();
        }

        /// <summary>
        /// Settings and recorders are matched with Equals on the setting, not by reference to the
        /// same object.
        /// </summary>
        void Setting_SettingsUpdated(object sender, EventArgs e)
        {
            List<Recorder> removedRecorders = new List<Recorder>();
            List<RecorderSetting> addedRecorderSettings = new List<RecorderSetting>();
            bool found;

            // Find added settings (i.e. a new SoundCard connected).
            foreach (RecorderSetting rs in Setting.Setting.Current.Recorders)
            {
                found = false;
                foreach (Recorder rec in _recorders)
                    if (rec.Setting.Equals(rs))
                    {
                        found = true;
                        break;
                    }

                // A disabled setting with no recorder is collected here too, but CreateRecorder
                // drops it.
                if (!found)
                    addedRecorderSettings.Add(rs);
            }

            // Find removed settings (i.e. Soundcard is removed).
            foreach (Recorder rec in _recorders)
            {
                found = false;
                foreach (RecorderSetting rs in Setting.Setting.Current.Recorders)
                    if (rs.Enabled && rec.Setting.Equals(rs))
                    {
                        found = true;
                        rec.ApplyNewSettings(rs);
                        break;
                    }

                // A recorder whose setting is now disabled counts as removed even though its
                // setting still exists.
                if (!found)
                    removedRecorders.Add(rec);
            }

            foreach (var removed in removedRecorders)
            {
                // Unhooked first, so switching pre-listen off does not go through the builder's
                // handler.
                removed.PflEnabledChanged -= rec_PflEnabledChanged;
                removed.PflEnabled = false;
                _recorders.Remove(removed);
            }

            if (addedRecorderSettings.Count > 0)
            {
                Recorder[] newRecorders = CreateRecorder(addedRecorderSettings.ToArray());
                _recorders.AddRange(newRecorders);
                OnRecordersAdded(new RecorderBuilderEventArg(newRecorders));
            }
            UpdateLicenceEnablenessForRecorders();
            // Raised before disposal, so subscribers still receive live recorder objects.
            if (removedRecorders.Count > 0)
                OnRecordersRemoved(new RecorderBuilderEventArg(removedRecorders.ToArray()));
            foreach (Recorder rec in removedRecorders)
                rec.Dispose();
        }

        private void Instance_LicenceAvailabilityChanged(object sender, LicenceAvailabilityChangedEventArgs e)
        {
            UpdateLicenceEnablenessForRecorders();
        }

        /// <summary>
        /// Makes sure that only one recorder can be in Pre-listen mode at any point of time.  
        /// </summary>
        void rec_PflEnabledChanged(object sender, EventArgs e)
        {
            // The sender is cast directly, so the handler assumes it is only attached to
            // recorders.
            Recorder rec = (Recorder)sender;
            if (!rec.PflEnabled)
                return;

            // Turning one recorder on turns off every other recorder in the list; turning one off
            // changes nothing else.
            foreach (Recorder r in _recorders)
            {
                if (r.Equals(rec))
                    continue;

                r.PflEnabled = false;
            }
        }

        public event EventHandler<RecorderBuilderEventArg> RecordersAdded;
        public event EventHandler<RecorderBuilderEventArg> RecordersRemoved;

        protected virtual void OnRecordersAdded(RecorderBuilderEventArg e)
        {
            // Events with no subscribers are null, so they are checked before being raised.
            if (RecordersAdded != null)
                RecordersAdded(this, e);
        }
        protected virtual void OnRecordersRemoved(RecorderBuilderEventArg e)
        {
            if (RecordersRemoved != null)
                RecordersRemoved(this, e);
        }
    }

    /// <summary>
    /// Carries the recorders that were added or removed by one build or settings update.
    /// </summary>
    public class RecorderBuilderEventArg : EventArgs
    {
        public RecorderBuilderEventArg(Recorder[] recorders)
        {
            this.Recorders = recorders;
        }

        public Recorder[] Recorders { get; private set; }
    }
}
