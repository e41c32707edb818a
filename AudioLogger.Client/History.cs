/*
 * Keeps a login history, the last username and a map from long keys to a last selected radio, as
 * one lazily loaded object stored in isolated storage. Default reads the file
 * AudioLoggerLoginHistory if it exists, or starts a new History when it is missing or cannot be
 * read. It then subscribes to the object's PropertyChanged and the dictionary's Changed events, so
 * each reported change rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;
using System.Security;
using System.Security.Policy;
using Galrovel.Common.BindableEntity;
using System.Runtime.Remoting.Messaging;
using System.Collections;
using Galrovel.Common;
using ComponentFactory.Krypton.Toolkit;

namespace AudioLogger.Client
{
    [Serializable]
    public class History : BaseEntity<History>
    {
        private string lastUsername;


        public static History Default
        {
            get
            {
                if (history == null)
                {
                    IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
                    string[] names = store.GetFileNames("AudioLoggerLoginHistory");
                    // The search pattern is the exact file name, so names[0] is the stored history
                    // file.
                    if (names == null || names.Length == 0)
                        history = History.Create();
                    else
                    {
                        try
                        {
                            using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(names[0], FileMode.Open, store))
                            {
                                history = Deserialize(isoStream);
                            }
                        }
                        catch
                        {
                            // A file that fails to deserialize is deleted so later loads do not
                            // hit the same error.
                            store.DeleteFile(names[0]);
                            history = History.Create();
                        }
                    }

                    // PropertyChanged is hooked on the returned object, while the dictionary event
                    // is hooked on the unwrapped History that owns the userLastRadioSelected
                    // field.
                    history.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(history_PropertyChanged);
                    ((History)BaseEntity.UnWrapBindable(history)).userLastRadioSelected.Changed += new EventHandler<DictionaryChangedEventArgs<long,Int32>>(userLastRadioSelected_Changed);
                }

                return history;
            }
        }

        static void userLastRadioSelected_Changed(object sender, DictionaryChangedEventArgs<long,Int32> e)
        {
            // Saves the static instance, not the sender.
            SaveHistory(history);
        }

        static void history_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SaveHistory(history);
        }

        private static void SaveHistory(History h)
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly();
            // FileMode.Create truncates an existing file, so each save replaces its previous
            // contents.
            using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream("AudioLoggerLoginHistory", FileMode.Create, store))
            {
                Serialize(isoStream, h);
            }
        }

        /// <summary>
        /// Adding or changing entries here raises Changed, which triggers a save.
        /// </summary>
        public IDictionary<long, int> UserLastRadioSelected
        {
            get { return userLastRadioSelected; }
        }

        public string LastUsername
        {
            get { return lastUsername; }
            // The setter raises no event itself, so a save follows only if a PropertyChanged event
            // is raised.
            set { lastUsername = value; }
        }

        private ObservableDictionary<long, int> userLastRadioSelected = new ObservableDictionary<long, int>();
        private static History history = null;
    }
}
