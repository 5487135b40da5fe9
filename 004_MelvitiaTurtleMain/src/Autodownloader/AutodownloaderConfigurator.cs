/*
 * Keeps one shared autodownloader configuration that is loaded from an XML file in the application
 * data folder. Next to it, the class holds a snapshot of the last loaded or saved state and a flag
 * that lets only one caller edit at a time. Loading, saving and reading the snapshot share one
 * lock, and the edit flag uses another. GetOrigConf loads the file on first use or after
 * DiscardLoaded, and a failed load falls back to a default configuration.
 */
using System.IO;
using System.Xml.Serialization;
using Melvitia.AutodownloaderConf;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Resources;
using Melvitia.VisionCommon;

namespace Melvitia.Turtle.Main.Autodownloader
{
    /// <summary>
    /// Data holder for Autodownloader configuration and status
    /// </summary>
    public class AutodownloaderConfigurator
    {
        #region Singleton

        /// <summary>
        /// Double-checked locking: the volatile field lets later reads skip the lock once the
        /// instance exists.
        /// </summary>
        public static AutodownloaderConfigurator Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                        {
                            instance = new AutodownloaderConfigurator();
                        }
                    }
                }

                return instance;
            }
        }

        private static volatile AutodownloaderConfigurator instance;
        private static object oLock = new object();
        #endregion

        #region Config Editing - lock
        private object locker = new object();
        private string whoInProgress = "";

        /// <summary>
        /// Claims the edit flag for whoRequests. If another caller already holds it, this returns
        /// false and reports that caller's name through the out parameter, which stays empty on
        /// success.
        /// </summary>
        public bool StartEditMode(string whoRequests, out string whoInProgress)
        {
            whoInProgress = "";
            lock (locker)
            {
                if (inProgress)
                {
                    whoInProgress = this.whoInProgress;
                    return false;
                }
                else
                {
                    inProgress = true;
                    this.whoInProgress = whoRequests;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the flag without checking who set it.
        /// </summary>
        public void EndEditMode()
        {
            lock (locker)
            {
                inProgress = false;
            }
        }
        #endregion

        #region Load and Save

        private string filename;
        private bool inProgress;
        private AutodownloaderConfiguration origConf;

        public AutodownloaderConfiguration Conf { get; private set; }

        private bool isLoaded;

        public bool IsLoaded
        {
            get { return isLoaded; }
        }

        public object loadingLocker = new object();

        /// <summary>
        /// Makes the next GetOrigConf reload from the file. Conf and the snapshot stay as they are
        /// until then.
        /// </summary>
        public void DiscardLoaded()
        {
            lock (loadingLocker)
            {
                isLoaded = false;
            }
        }

        /// <summary>
        /// Returns false only when loading threw; Conf is then a new default configuration rather
        /// than null.
        /// </summary>
        public bool LoadWithRecover()
        {
            lock (loadingLocker)
            {
                origConf = null;
                Conf = null;
                try
                {
                    var conf = AutodownloaderConfiguration.LoadConf(filename);
                    if (conf == null)
                    {
                        conf = new AutodownloaderConfiguration();
                    }

                    conf.SetAllNotAssignedToDefault();

                    Conf = conf;
                    origConf = conf.Clone();
                    return true;
                }
                catch
                {
                    Conf = new AutodownloaderConfiguration();
                    origConf = Conf.Clone();

                    return false;
                }
                finally
                {
                    // Runs on success and failure alike, so a failed load still counts as loaded
                    // and GetOrigConf will not retry it.
                    isLoaded = true;
                }
            }

        }

        /// <summary>
        /// Saves Conf to the file and takes it as the loaded state; throws when it can't write.
        /// </summary>
        public void Save()
        {
            lock (loadingLocker)
            {
                Conf.SaveConf(filename);
                origConf = Conf.Clone();
            }
        }
        #endregion

        /// <summary>
        /// Returns the snapshot, loading the file first when nothing is loaded.
        /// </summary>
        public AutodownloaderConfiguration GetOrigConf()
        {
            lock (loadingLocker)
            {
                if (IsLoaded)
                {
                    return origConf;
                }
                else
                {
                    // The thread already holds loadingLocker here, and LoadWithRecover takes it
                    // again; a thread may re-enter a lock it holds.
                    LoadWithRecover();
                    return origConf;
                }
            }
        }

        /// <summary>
        /// Protected, so code outside the class and its subclasses gets the object through
        /// Instance.
        /// </summary>
        protected AutodownloaderConfigurator()
        {
            filename = Path.Combine(TurtleConsts.Instance.AppDataFolder, 
                                                 "AutodownloaderConfiguration.xml");
        }
    }
}
