/*
 * Represents one entry of the notification centre: a severity level, a title, optional description
 * and device texts, a creation time and an id. The constructor takes its id from
 * NotifyCentrumContainer.NotifyCentrum.GetNewId and stamps local time, and neither can change
 * afterwards. Image maps the level to one of three packed icon resources. ToString joins title,
 * device text and description into the single line that NotifyCentrumModel.AddAction writes to its
 * logs.
 */
using System;
using System.Windows.Media.Imaging;
using Melvitia.Turtle.Main.Containers;
using System.Windows.Media;

namespace Melvitia.Turtle.Main.Models
{
    public class NotifyCentrumItemModel : ModelBase
    {
        #region Variables
        private string deviceDesc;
        private string description;
        private string title;
        #endregion

        #region Constructors
        public NotifyCentrumItemModel(ActionLevelEnum level, string title, string description = null)
        {
            // The title goes straight into the field, so construction raises no Title
            // notification.
            this.title = title;
            ActionLevel = level;
            Id = NotifyCentrumContainer.NotifyCentrum.GetNewId();
            Time = DateTime.Now;
            // A null description leaves the field null without a notification; only a non-null one
            // goes through the setter.
            if (description != null)
            {
                Description = description;
            }
        }
        #endregion

        #region Properties
        public ActionLevelEnum ActionLevel
        {
            get; private set;
        }
        public ImageSource Image
        {
            get
            {
                // Each read builds and decodes a new BitmapImage; a level outside the three cases
                // reaches default and the getter returns null, so a bound image shows nothing.
                switch (ActionLevel)
                {
                    case ActionLevelEnum.information:
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.UriSource = new Uri("pack://application:,,,/PictureLibrary;component/Icons/EventLog/Information.png");
                            bitmap.EndInit();

                            return bitmap;
                        }

                    case ActionLevelEnum.warning:
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.UriSource = new Uri("pack://application:,,,/PictureLibrary;component/Icons/EventLog/Warning.png");
                            bitmap.EndInit();

                            return bitmap;
                        }


                    case ActionLevelEnum.error:
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.UriSource = new Uri("pack://application:,,,/PictureLibrary;component/Icons/EventLog/Error.png");
                            bitmap.EndInit();

                            return bitmap;
                        }

                    default:
                        break;
                }
                return null;
            }
        }
        public string Title
        {
            get { return title; }
            // These setters notify on every assignment, even when the value is unchanged.
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }
        public string DeviceDesc
        {
            get { return deviceDesc; }
            set
            {
                deviceDesc = value;
                OnPropertyChanged("DeviceDesc");
            }
        }
        public DateTime Time
        {
            get; private set;
        }
        public UInt32 Id
        {
            get; private set;
        }
        #endregion

        #region Commands

        public RelayCommand ShortcutCommand
        {
            get
            {
                // Each read of ShortcutCommand builds a new command; executing it ignores its
                // parameter and opens the notify centrum through
                // ManageDeviceViewModelContainer.Instance.
                return new RelayCommand((o) =>
                {
                    ManageDeviceViewModelContainer.Instance.ShowNotifyCentrum();
                });
            }
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            string result = Title;
            if (DeviceDesc != null && DeviceDesc != string.Empty)
            {
                // PadRight takes a total width of 32 minus the length, so the text is only padded
                // when it is shorter than 16 characters: "Pump" (4) becomes 28 characters, while a
                // 20-character text comes back unchanged.
                result += ", " + DeviceDesc.PadRight(32-DeviceDesc.Length>0? 32 - DeviceDesc.Length:0);
            }
            // Appended in every case; a null description concatenates as empty, leaving the line
            // ending in ", ".
            result += ", " + Description;
            return result;
        }
        #endregion
    }
}
