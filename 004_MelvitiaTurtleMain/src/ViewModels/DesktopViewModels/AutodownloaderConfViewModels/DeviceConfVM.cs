/*
 * Wraps one device's autodownload settings (a DeviceConf) for editing. The identity texts are read
 * from DevIdent. The device can override the default schedule: turning the override on stores the
 * Clone() of the parent's default schedule in DeviceConf.ScheduleConf and wraps it in a
 * ScheduleConfViewModel, and turning it off sets both to null. Any property change in the wrapped
 * schedule is raised again as OverridenScheduleInfo. RemoveMe removes this device from both of the
 * parent's lists, and the edit command opens a dialog through the parent's own parent.
 */
using Melvitia.AutodownloaderConf;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels.Dialog;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    public class DeviceConfVM : ViewModelBase
    {
        private string password;

        private AutodownloaderDeviceConfsVM parentVM;

        private ScheduleConfViewModel scheduleConfVM;

        public DeviceConfVM(Melvitia.AutodownloaderConf.DeviceConf deviceConf, AutodownloaderDeviceConfsVM parentVM)
        {
            DeviceConf = deviceConf;
            this.parentVM = parentVM;
            // A loaded configuration that already has its own schedule gets the wrapper and the
            // re-raise handler here, so the override toggle reads true from the start.
            if (deviceConf.ScheduleConf != null)
            {
                ScheduleConfVM = new ScheduleConfViewModel(deviceConf.ScheduleConf);
                ScheduleConfVM.PropertyChanged += HandleOverridenScheduleChanged;
            }
            InitCmds();
        }

        public Melvitia.AutodownloaderConf.DeviceConf DeviceConf { get; private set; }

        public AutodownloaderDeviceConfsVM ParentVM
        {
            get
            {
                return parentVM;
            }
        }

        public string DeviceInfo
        {
            get
            {
                return DeviceConf.DevIdent.ToString();
            }
        }

        public string Type
        {
            get
            {
                return DeviceConf.DevIdent.DeviceTypeInfo;
            }
        }

        public string SerialNumber
        {
            get
            {
                return DeviceConf.DevIdent.SerialNumberInfo;
            }
        }

        public string Connection
        {
            get
            {
                return DeviceConf.DevIdent.ConnectionInfo;
            }
        }

        public bool IsDefaultScheduleOverriden
        {
            get
            {
                return DeviceConf.ScheduleConf != null;
            }
            set
            {
                // Compares against the derived getter, so assigning the current state does
                // nothing.
                if (IsDefaultScheduleOverriden != value)
                {
                    if (value)
                    {
                        // The override starts from the current default schedule's Clone(), and
                        // that clone becomes this device's own ScheduleConf.
                        DeviceConf.ScheduleConf = parentVM.Conf.DefaultScheduleConf.Clone();
                        ScheduleConfVM = new ScheduleConfViewModel(DeviceConf.ScheduleConf);
                        ScheduleConfVM.PropertyChanged += HandleOverridenScheduleChanged;
                    }
                    else
                    {
                        DeviceConf.ScheduleConf = null;
                        ScheduleConfVM = null;
                    }
                    OnPropertyChanged("IsDefaultScheduleOverriden");
                }
            }
        }

        private void HandleOverridenScheduleChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("OverridenScheduleInfo");
        }

        public ScheduleConfViewModel ScheduleConfVM
        {
            get
            {
                return scheduleConfVM;
            }
            set
            {
                if (scheduleConfVM != value)
                {
                    scheduleConfVM = value;
                    OnPropertyChanged("ScheduleConfVM");
                    // The summary text depends on the wrapped schedule, so replacing the wrapper
                    // refreshes it too.
                    OnPropertyChanged("OverridenScheduleInfo");
                }
            }
        }

        public string OverridenScheduleInfo
        {
            get
            {
                // An empty string means no override, as opposed to a schedule whose info text is
                // empty.
                if (DeviceConf.ScheduleConf == null)
                {
                    return "";
                }
                return DeviceConf.ScheduleConf.ToInfoString();
            }
        }

        public bool IsRecDescByUser
        {
            get
            {
                return DeviceConf.IsRecDescByUser;
            }
            set
            {
                if (IsRecDescByUser != value)
                {
                    // Turning it on stores an empty description and turning it off stores null.
                    // The getter reads the flag from DeviceConf.
                    if (value)
                    {
                        DeviceConf.RecordDesc = string.Empty;
                    }
                    else
                    {
                        DeviceConf.RecordDesc = null;
                    }
                    OnPropertyChanged("IsRecDescByUser");
                }
            }
        }

        public string RecordDesc
        {
            get
            {
                return DeviceConf.RecordDesc;
            }
            set
            {
                if (DeviceConf.RecordDesc != value)
                {
                    DeviceConf.RecordDesc = value;
                    OnPropertyChanged("RecordDesc");
                }
            }
        }

        public bool DeleteRecordAfterAutodownload
        {
            get
            {
                return DeviceConf.DeleteRecordAfterAutodownload;
            }
            set
            {
                if (DeviceConf.DeleteRecordAfterAutodownload != value)
                {
                    DeviceConf.DeleteRecordAfterAutodownload = value;
                    OnPropertyChanged("DeleteRecordAfterAutodownload");
                }
            }
        }

        /// <summary>
        /// False only for DT_BABY_PLUS_SERIES. Every other device type may delete records after
        /// download.
        /// </summary>
        public bool AllowDeleteRecordAfterAutodownload
        {
            get
            {
                return DeviceConf.DevIdent.DevType != Types.DevType.DT_BABY_PLUS_SERIES;
            }
        }

        /// <summary>
        /// True only for DT_BABY_PLUS_SERIES_PLUS.
        /// </summary>
        public bool HasSecure
        {
            get
            {
                return DeviceConf.DevIdent.DevType == Types.DevType.DT_BABY_PLUS_SERIES_PLUS;
            }
        }

        public bool IsSecure
        {
            get
            {
                return DeviceConf.IsSecure;
            }
            set
            {
                // Writes and notifies on every assignment, without checking for a change.
                DeviceConf.IsSecure = value;
                OnPropertyChanged("IsSecure");
            }
        }

        public string UserName
        {
            get
            {
                return DeviceConf.UserName;
            }
            set
            {
                DeviceConf.UserName = value;
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// The plain text lives only in this view-model field, and the configuration receives its
        /// SHA-1 hash. The text is turned into bytes with Encoding.Default, the system code page,
        /// so the same non-ASCII password can hash differently on machines with different code
        /// pages. The value must not be null, because GetBytes rejects null. For a loaded
        /// configuration the getter returns null until a password is typed, since the hash is never
        /// turned back into text.
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                DeviceConf.Password = new SHA1CryptoServiceProvider().ComputeHash(Encoding.Default.GetBytes(value));
                OnPropertyChanged("Password");
            }
        }

        public RelayCommand RemoveCmd { get; private set; }

        public RelayCommand EditCmd { get; private set; }

        private void InitCmds()
        {
            RemoveCmd = new RelayCommand(delegate
            {
                RemoveMe();
            });
            EditCmd = new RelayCommand(delegate
            {
                // The edit dialog is shown by assigning it to the carrier tab's Dialog property,
                // which is reached through the parent list's own parent.
                parentVM.ParentVM.CarrierTabItemVM.Dialog = new AutodownloaderDeviceConfsEditDialogVM(this);
            });
        }

        /// <summary>
        /// Removes the configuration from Conf.DeviceConfs and this wrapper from the parent's
        /// observable list. The second removal fires the parent's CollectionChanged, which
        /// refreshes NoDeviceInfoAvailable.
        /// </summary>
        public void RemoveMe()
        {
            parentVM.Conf.DeviceConfs.Remove(DeviceConf);
            parentVM.DeviceConfVMs.Remove(this);
        }
    }
}
