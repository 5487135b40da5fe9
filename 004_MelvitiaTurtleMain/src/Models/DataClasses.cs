/*
 * Serializable setting containers for displays and opened files. The containers nest as lists of
 * base types, so a saved layout forms one object graph. Each constructor fills its lists, so a
 * newly constructed object never exposes a null list.
 */
using System.Collections.Generic;
using System.Windows;
using System.IO.Ports;
using System;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Display;
using Melvitia.Turtle.Main.ViewModels;
using System.Xml.Serialization;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;

namespace Melvitia.Turtle.Main.Models
{
    #region Display
    [Serializable]
    public class DeviceDisplayPoint
    {
        /// <summary>
        /// These defaults hold until the properties are set. When the object is read back with
        /// XmlSerializer, which runs this constructor before reading elements, they also remain for
        /// any element missing from the data.
        /// </summary>
        public DeviceDisplayPoint()
        {
            ChannelNumberList = new List<byte>();
            ChannelsIsVisibleGraph = new List<byte>();
            InputsAsDashBoard = new List<byte>();
            RefreshInterval = 5;
            GraphRange = 3600;
        }

        public int DeviceSerialNumber { get; set; }
        public List<byte> ChannelNumberList { get; set; }
        public List<byte> ChannelsIsVisibleGraph { get; set; }
        public List<byte> InputsAsDashBoard { get; set; }
        public ushort RefreshInterval { get; set; }
        public uint GraphRange { get; set; }
    }

    [Serializable]
    public class DisplaySettingsPoint : DisplayPoint
    {
        public DisplaySettingsPoint()
        {
            DeviceDisplayPoint = new List<DeviceDisplayPoint>();
        }

        /// <summary>
        /// Holds one entry per device in this display, each with its own channel lists, refresh
        /// interval and graph range.
        /// </summary>
        public List<DeviceDisplayPoint> DeviceDisplayPoint { get; set; }
        public string Name { get; set; }
        public bool IsCustom { get; set; }
        public DisplayController.DisplayViewEnum DisplayViewState { get; set; }
    }

    public class GroupDisplayPoint : DisplayPoint
    {
        public GroupDisplayPoint()
        {
            Name = string.Empty;
            Displays = new List<DisplayPoint>();
        }

        public string Name { get; set; }
        public List<DisplayPoint> Displays { get; set; }
    }

    [Serializable]
    public class DisplayOptions
    {
        public DisplayOptions()
        {
            Displays = new List<DisplayPoint>();
        }

        public List<DisplayPoint> Displays { get; set; }
    }
    #endregion

    [Serializable]
    public class FileOptions
    {
        public FileOptions()
        {
            Files = new List<FilePoint>();
        }
        public List<FilePoint> Files { get; set; }
    }

    /// <summary>
    /// XmlInclude lets XmlSerializer write and read both subclasses wherever a FilePoint is
    /// declared, such as the Files lists. Another subclass would need its own XmlInclude here, or
    /// it could not be serialized through these lists.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CommonFilePoint))]
    [XmlInclude(typeof(GroupFilePoint))]
    public abstract class FilePoint
    {
    }

    [Serializable]
    public class CommonFilePoint : FilePoint
    {
        public string FilePath { get; set; }
        public bool HasForeignTab { get; set; }
    }

    [Serializable]
    public class GroupFilePoint : FilePoint
    {
        public GroupFilePoint()
        {
            Files = new List<FilePoint>();
        }

        public string DeviceDescription { get; set; }
        public int AssociateDeviceSerialNumber { get; set; }
        /// <summary>
        /// Files is typed as FilePoint, so a group can hold common files and further groups, nested
        /// to any depth.
        /// </summary>
        public List<FilePoint> Files { get; set; }
    }
}
