/*
 * Holds the bindable display data for one channel: a number, a description, a custom-display flag
 * and two picture paths, one normal and one inverted. Each setter stores the value and passes the
 * property's name to OnPropertyChanged only when the new value differs, so assigning an equal
 * value raises nothing. The four-argument constructor assigns through these same setters, and the
 * parameterless one leaves every field at its default.
 */
using System;



namespace Melvitia.Turtle.Main.Models
{
    public class ChannelDisplayModel : ModelBase
    {
        #region bound properties

        /// <summary>
        /// Starts false, so a model built by either constructor shows the standard display until
        /// this is set.
        /// </summary>
        private Boolean isCustomDisplay = false;
        public Boolean IsCustomDisplay
        {
            get
            {
                return isCustomDisplay;
            }
            set
            {
                if (isCustomDisplay != value)
                {
                    isCustomDisplay = value;
                    OnPropertyChanged("IsCustomDisplay");
                }
            }
        }

        private byte channelNo;
        public byte ChannelNo
        {
            get
            {
                return channelNo;
            }
            set
            {
                if (channelNo != value)
                {
                    channelNo = value;
                    OnPropertyChanged("ChannelNo");
                }
            }
        }
        private string channelDescription;
        public string ChannelDescription
        {
            get
            {
                return channelDescription;
            }
            set
            {
                // String != compares contents, so an equal string in another instance raises no
                // notification, while null and empty count as different values.
                if (channelDescription != value)
                {
                    channelDescription = value;
                    OnPropertyChanged("ChannelDescription");
                }
            }
        }
        
        private string picturePath;
        public string PicturePath
        {
            get
            {
                return picturePath;
            }
            set
            {
                if (picturePath != value)
                {
                    picturePath = value;
                    OnPropertyChanged("PicturePath");
                }
            }

        }
        private string picturePathInverted;
        public string PicturePathInverted
        {
            get
            {
                return picturePathInverted;
            }
            set
            {
                if (picturePathInverted != value)
                {
                    picturePathInverted = value;
                    OnPropertyChanged("PicturePathInverted");
                }
            }
        }
        #endregion

        #region public methods
        public ChannelDisplayModel()
        {
            
        }
        /// <summary>
        /// Runs through the setters, not the fields, so the change checks apply; because the fields
        /// start at 0 and null, a channel number of 0 or a null text raises no notification here.
        /// </summary>
        public ChannelDisplayModel(byte aChannelNo, string aChannelDescription, string aPicPath, string aPicPathInverted)
        {
            ChannelNo = aChannelNo;
            ChannelDescription = aChannelDescription;
            PicturePath = aPicPath;
            PicturePathInverted = aPicPathInverted;
        }
        #endregion

    }
}
