/*
 * Keeps a list of Recorder objects in step with the recorder entries in Setting.Current, as a
 * single shared builder. Initialize builds recorders from the enabled entries, registers their
 * destination directories with a FreespaceManager, subscribes to SettingsUpdated and raises
 * RecordersAdded. Each settings update compares the current entries with the existing recorders by
 * Equals: it refreshes the ones that match, drops the ones that no longer match, creates the new
 * ones and raises RecordersAdded or RecordersRemoved. The builder also lets at most one recorder
 * keep PflEnabled on at a time.
 */
using System;
using System.Collections.Generic;
using Recorderbase = Witness.Recorder.Setting.Recorder;
namespace Witness.Recorder
{
    public class RecorderBuilder
    {

        #region singleton
        /// <summary>
        /// Created on the first read of Instance; every caller then shares this one builder and its
        /// recorder list.
        /// </summary>
        private static RecorderBuilder instance;
        public static RecorderBuilder Instance
        {
            get
            {
                if (instance == null)
                    instance = new RecorderBuilder();

                return instance;
            }
        }
        /// <summary>
        /// Initialize must be called once
        /// before use RecorderBuilder
        /// </summary>
        public void Initialize()
        {
            // Once initialization has finished, later calls return here and add no recorders or
            // directories twice.
            if (isInitialized)
                return;

            Setting.Setting.SettingsUpdated += new EventHandler(Setting_SettingsUpdated);
            // When the settings hold no recorder list, this returns before isInitialized is set,
            // so a later call runs the whole method again.
            if (Setting.Setting.Current.Recorders == null)
                return;


            recorders.AddRange(this.CreateRecorder(Setting.Setting.Current.Recorders.ToArray()));
            isInitialized = true;

            // Registers the destination directory of every configured entry with fMan, whether the
            // entry is enabled or not.
            foreach (Witness.Recorder.Setting.Recorder setting in Witness.Recorder.Setting.Setting.Current.Recorders)
            {
               //detect if has freespace
               fMan.RegisterDirectory(setting.DestinationDirectory);
             
            }


            // Subscribers receive every recorder created so far.
            OnRecordersAdded(new RecorderBuilderEventArg(recorders.ToArray()));
           
        }
        #endregion
        private List<Recorder> recorders = new List<Recorder>();
        private bool isInitialized;

        /// <summary>
        /// Builds a Recorder for each enabled setting and hooks its PflEnabledChanged to the
        /// exclusivity handler. Disabled settings are skipped, so the result can be shorter than
        /// the input or empty.
        /// </summary>
        private Recorder[] CreateRecorder(Setting.Recorder[] settings)
        {
            List<Recorder> recs = new List<Recorder>();
            Recorder recorder;
            foreach (Setting.Recorder setting in settings)
            {
                if (setting.Enabled == false)
                    continue;

                recorder = new Recorder(setting);
                recorder.PflEnabledChanged += new EventHandler(recUI_PflEnabledChanged);
                recs.Add(recorder);
            }
            return recs.ToArray();
        }


        /// <summary>
        /// Example: with recorders for A and B and settings A (enabled), B (now disabled) and C
        /// (enabled), A gets ApplyNewSettings, B is removed, and C is created.
        /// </summary>
        private void Setting_SettingsUpdated(object sender, EventArgs e)
        {
            List<Recorder> toBeRemovedRecorder = new List<Recorder>();
            List<Recorderbase> toBeAddedSetting = new List<Recorderbase>();

            bool found;


            // Gathers settings that equal no existing recorder's setting. Disabled ones are
            // included here, but CreateRecorder drops them later.
            foreach (Recorderbase setting in Witness.Recorder.Setting.Setting.Current.Recorders)
            {

                found = false;
                foreach (Recorder recorder in recorders)
                {
                    if (recorder.RecorderSetting.Equals(setting))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    toBeAddedSetting.Add(setting);
                }
            }



            // Only an enabled setting can keep a recorder alive. A matching recorder takes on that
            // setting through ApplyNewSettings.
            foreach (Recorder recorder in recorders)
            {
                found = false;
                foreach (Setting.Recorder setting in Witness.Recorder.Setting.Setting.Current.Recorders)
                {
                    if (!setting.Enabled)
                        continue;

                    if (recorder.RecorderSetting.Equals(setting))
                    {
                        found = true;
                        recorder.ApplyNewSettings(setting);
                        break;
                    }
                }
                if (!found)
                {
                    toBeRemovedRecorder.Add(recorder);
                }
            }

            foreach (Recorder recorder in toBeRemovedRecorder)
            {
                // The recorder is unhooked before PflEnabled is cleared, so this builder does not
                // handle that change.
                recorder.PflEnabledChanged -= new EventHandler(recUI_PflEnabledChanged);
                recorder.PflEnabled = false;
                fMan.UnregisterDirectory(recorder.RecorderSetting.DestinationDirectory);
                recorders.Remove(recorder);

            }
            
            Recorder[] addedRecorders;
            // The event carries only the newly created recorders, not the full list.
            if (toBeAddedSetting.Count > 0)
            {
                addedRecorders = this.CreateRecorder(toBeAddedSetting.ToArray());
                recorders.AddRange(addedRecorders);

                foreach (Witness.Recorder.Setting.Recorder setting in toBeAddedSetting)
                {
                   //detect if has freespace
                   fMan.RegisterDirectory(setting.DestinationDirectory);
                 
                }


                OnRecordersAdded(new RecorderBuilderEventArg(addedRecorders));
            }
            if (toBeRemovedRecorder.Count > 0)
                OnRecordersRemoved(new RecorderBuilderEventArg(toBeRemovedRecorder.ToArray()));

        }

        /// <summary>
        /// When a recorder turns PflEnabled on, every other recorder is switched off. Turning it
        /// off needs no action.
        /// </summary>
        private void recUI_PflEnabledChanged(object sender, EventArgs e)
        {
            Recorder recUI = ((Recorder)sender);
            if (recUI.PflEnabled == false)
                return;
            foreach (Recorder rec in recorders)
            {
                if (rec.Equals(recUI))
                    continue;
                rec.PflEnabled = false;
            }
        }

        #region event handler
        /// <summary>
        /// These are the backing delegates for the explicit event accessors. They stay null until a
        /// handler subscribes, which is why the On methods check for null.
        /// </summary>
        private EventHandler<RecorderBuilderEventArg> RecordersAddedEvent;
        public event EventHandler<RecorderBuilderEventArg> RecordersAdded
        {
            add { RecordersAddedEvent += value; }
            remove { RecordersAddedEvent -= value; }
        }

        private EventHandler<RecorderBuilderEventArg> RecordersRemovedEvent;
        public event EventHandler<RecorderBuilderEventArg> RecordersRemoved
        {
            add { RecordersRemovedEvent += value; }
            remove { RecordersRemovedEvent -= value; }
        }


        protected virtual void OnRecordersAdded(RecorderBuilderEventArg e)
        {
            if (RecordersAddedEvent != null)
            {
                RecordersAddedEvent(this, e);
            }
        }
        protected virtual void OnRecordersRemoved(RecorderBuilderEventArg e)
        {
            if (RecordersRemovedEvent != null)
            {
                RecordersRemovedEvent(this, e);
            }
        }
        #endregion
        

        /// <summary>
        /// A snapshot of recorders that was created from this builder
        /// Recorders may be changed at runtime , the consumer may wish
        /// to retrieve latest recorders using event RecordersAdded
        /// which actually trigger when recorders added
        /// </summary>
        public Recorder[] GetAvailableRecorders()
        {
            // Returns a copy, so later adds or removals do not change an array already handed out.
            return recorders.ToArray();
        }



        /// <summary>
        /// Tracks the destination directory of each recorder. Entries are registered when recorders
        /// are added and unregistered when they are removed.
        /// </summary>
        FreespaceManager fMan = new FreespaceManager();
    }
}
