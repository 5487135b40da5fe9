/*
 * Drives the program settings screen: a menu of page view models, each pairing a view with one
 * shared ProgramSettingsModel working copy. MainViewModel copies the global settings into that
 * copy, so pages edit it without touching ProgramSettingsContainer until Apply. Apply validates
 * the copy, retitles device file groups when the subfolder naming switches, and stores a clone as
 * the new global settings. It then writes the locale to the registry, sets the log level and hides
 * the screen. Cancel only hides the screen. UpdateDataSource re-reads the global settings into the
 * copy and hands it to every page again.
 */
using System.Collections.Generic;
using System.Linq;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ManageDeviceViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews;
using System;
using System.Windows;
using System.Windows.Controls;
using Display = Melvitia.Display;
using System.Collections.ObjectModel;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    /// <summary>
    /// A tree node for one settings menu entry, holding its title, description, view and shared
    /// settings data. It carries selection, expansion and visibility state for binding, and links
    /// to an optional parent and to child items.
    /// </summary>
    public class ItemViewModel : ViewModelBase
    {

        private Visibility visible;
        public Visibility Visible
        {
            get { return visible; }

            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }

            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool isExpanded;
        public bool IsExpanded
        {
            get { return isExpanded; }

            set
            {
                // Expanding a node first expands its parent, and this recurses up the chain, so
                // every ancestor opens; expanding a grandchild sets both its parent and
                // grandparent expanded. Collapsing a node leaves the parent alone. The setter
                // notifies on every assignment.
                if (value && parent != null)
                {
                    parent.IsExpanded = value;
                }

                isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        private ItemViewModel parent;
        public ItemViewModel Parent
        {
            get { return parent; }

            set
            {
                if (!ReferenceEquals(parent, value))
                {
                    parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }

        
        protected ObservableCollection<ItemViewModel> children;

        /// <summary>
        /// Guards the children collection in AddChildItem and RemoveChildItem, so an add and a
        /// remove never run at the same time.
        /// </summary>
        private object lockerChildren;


        private string title;
        public string Title
        {
            get { return title; }

            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private string desc;
        public string Desc
        {
            get { return desc; }

            set
            {
                if (desc != value)
                {
                    desc = value;
                    OnPropertyChanged("Desc");
                }
            }
        }


        private UserControl view;
        public UserControl View
        {
            get { return view; }
            set
            {
                if (!ReferenceEquals(view, value))
                {
                    view = value;
                    OnPropertyChanged("View");
                }
            }
        }
        private ProgramSettingsModel data;
        public ProgramSettingsModel Data
        {
            get { return data; }
            set
            {
                data = value;
                OnPropertyChanged("Data");
            }
        }

        public ObservableCollection<ItemViewModel> Children
        {
            get { return children; }
        }

        public ItemViewModel(UserControl view, ProgramSettingsModel data)
        {
            // Null data is rejected before any state is set, because subclasses such as
            // LoggingViewModel read Data directly.
            if (data == null)
            {
                throw new System.ArgumentException("Data (ProgramSettingsModel) must be initialize.");
            }
            this.data = data;

            Visible = Visibility.Visible;
            IsSelected = false;
            IsExpanded = false;

            this.parent = null;

            lockerChildren = new object();
            children = new ObservableCollection<ItemViewModel>();

            View = view;
        }

        /// <summary>
        /// Points the child's Parent at this node, which IsExpanded uses to open the child's
        /// ancestors.
        /// </summary>
        public void AddChildItem(ItemViewModel childItem)
        {
            lock (lockerChildren)
            {
                children.Add(childItem);
                childItem.Parent = this;
            }
        }
        /// <summary>
        /// Returns false when the child was not in the collection. A removed child keeps its Parent
        /// reference.
        /// </summary>
        public bool RemoveChildItem(ItemViewModel childItem)
        {
            lock (lockerChildren)
            {
                return children.Remove(childItem);
            }
        }
    }

    /// <summary>
    /// Logging page. Turning logging on or off is a single switch over Data.LogType, and LogTypes
    /// lists the levels offered while logging is on.
    /// </summary>
    internal class LoggingViewModel : ItemViewModel
    {

        private Dictionary<LogTypeUserEnum, string> logTypes;
        public LoggingViewModel(UserControl view, ProgramSettingsModel data) 
            : base(view, data)
        {
            initializedLogTypes();
            initCommands();
        }
        
    
        public bool EnabledLogging
        {
            get
            {
                // Any value other than disabled counts as enabled. Setting true always writes
                // basic, so setting true over an earlier "all", even without switching off first,
                // turns it back into basic.
                return Data.LogType != LogTypeUserEnum.disabled;
            }
            set
            {
                Data.LogType = value ? LogTypeUserEnum.basic : LogTypeUserEnum.disabled; 
                OnPropertyChanged("EnabledLogging");
            }
        }


        public Dictionary<LogTypeUserEnum, string> LogTypes
        {
            get { return logTypes; }
        }


        private void initializedLogTypes()
        {
            // Offers only basic and all; disabled is reached through EnabledLogging instead.
            logTypes = new Dictionary<LogTypeUserEnum, string>();
            logTypes.Add(LogTypeUserEnum.basic, StrLocal.FixMainLogTypeBasic);
            logTypes.Add(LogTypeUserEnum.all, StrLocal.FixMainLogTypeEverything);
        }

        private void initCommands()
        {
        }
    }

    /// <summary>
    /// Owns the settings menu and the working copy poData. Every page receives this same instance,
    /// so an edit on one page is seen by the other pages and by Apply.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {

        #region Fields

        protected ObservableCollection<ItemViewModel> menuItems;
        private object lockerMenuItems;
        private ProgramSettingsModel poData;
        private ItemViewModel itemDatabase;

        #endregion Fields

        #region Constructors

        public MainViewModel()
        {
            //данные
            poData = new ProgramSettingsModel();

            // Without global settings, the copy keeps the values set by the ProgramSettingsModel
            // constructor.
            if (ProgramSettingsContainer.ProgramSettings != null)
            {
                poData.CopyFrom(ProgramSettingsContainer.ProgramSettings);
            }

            lockerMenuItems = new object();
            menuItems = new ObservableCollection<ItemViewModel>();


            #region General
            //General
            ItemViewModel itemGeneral = new GeneralViewModel(new Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews.GeneralView(), poData)
            {
                Title = StrLocal.FixMainItemGeneralTitle,
                Desc = StrLocal.FixMainItemGeneralDesc,
                IsSelected = true
            };
            // Menu order follows the order of the AddMenuItem calls. General is created selected,
            // so it starts as the selected page.
            AddMenuItem(itemGeneral);
            #endregion General

            #region Data Folder
            ItemViewModel itemDataFolders = new DataFoldersViewModel(new Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews.DataFoldersView(), poData)
            {
                Title = StrLocal.FixMainItemRecordTitle,
                Desc = StrLocal.FixMainItemRecordDesc,
                IsSelected = false
            };
            AddMenuItem(itemDataFolders);
            #endregion Data Folder

            #region Display
            ItemViewModel itemDisplay = new DisplayViewModel(new Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews.DisplayView(), poData)
             {
                 Title = StrLocal.FixMainItemDisplayTitle,
                 Desc = StrLocal.FixMainItemDisplayDesc,
                IsSelected = false
            };
            AddMenuItem(itemDisplay);
            #endregion Display

            #region Database
            // Kept in a field so SetDatabaseItemToSelected can select this page from outside.
            itemDatabase = new DatabaseViewModel(new Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews.DatabaseView(), poData)
            {
                Title = StrLocal.FixMainItemDatabaseTitle,
                Desc = StrLocal.FixMainItemDatabaseDesc,
                IsSelected = false
            };
            AddMenuItem(itemDatabase);
            #endregion Database

            #region LoggingViewModel
            ItemViewModel itemLogging = new LoggingViewModel(new Views.DesktopViews.HomeViews.ProgramSettingsViews.LoggingView(), poData)
            {
                Title = StrLocal.FixMainItemLoggingTitle,
                Desc = StrLocal.FixMainItemLoggingDesc,
                IsSelected = false
            };
            AddMenuItem(itemLogging);
            #endregion LoggingViewModel
        }

        #endregion Constructors

        #region Commands

        public RelayCommand ApplyProgramSettingsCommand
        {
            get
            {
                // Creates a new RelayCommand on each read of this property.
                return new RelayCommand(o => { ApplyProgramSettings(); });
            }
        }

        public RelayCommand CancelProgramSettingsCommand
        {
            get
            {
                return new RelayCommand(o => { CancelProgramSettings(); });
            }
        }

        #endregion Commands

        #region Properties

        public ObservableCollection<ItemViewModel> MenuItems
        {
            get { return menuItems; }
        }
        #endregion Properties

        #region Methods

        public void AddMenuItem(ItemViewModel menuItem)
        {
            lock (lockerMenuItems)
            {
                menuItems.Add(menuItem);
            }
        }

        public bool RemoveMenuItem(ItemViewModel menuItem)
        {
            lock (lockerMenuItems)
            {
                return menuItems.Remove(menuItem);
            }
        }

        public void UpdateDataSource()
        {
            if (ProgramSettingsContainer.ProgramSettings != null)
            {
                poData.CopyFrom(ProgramSettingsContainer.ProgramSettings);
            }

            foreach (var item in menuItems)
            {
                // Reassigning Data raises a change notification on each page even though the
                // instance is still poData, so bound views read it again.
                item.Data = poData;
               
                if (item is DisplayViewModel && Melvitia.Turtle.Main.Containers.SystemSound.SystemSoundList.Count > 0)
                {
                    // For the display page, the copy's alarm sound is replaced by the
                    // SystemSoundList entry with the same Section and Sound, so it refers to an
                    // instance from that list. Without a match, the copied value stays.
                    var s = Melvitia.Turtle.Main.Containers.SystemSound.SystemSoundList.Find(
                        x =>
                        {
                            return x.Section == poData.Display.Alarm.SoundSource.Section &&
                                x.Sound == poData.Display.Alarm.SoundSource.Sound;
                        });

                    if (s != null)
                    {
                        poData.Display.Alarm.SoundSource = s;
                    }

                }
            }
        }


        /// <summary>
        /// Callback for invalid settings. It receives the action to run on yes, which closes the
        /// screen without saving, and on no, which leaves the screen open.
        /// </summary>
        public delegate void ApplyProgramSettingsDelegate(Action<object> yesAction, Action<object> noAction);
        private void ApplyYesAction(object o)
        {

            CancelProgramSettings();
        }

        private void ApplyNoAction(object o)
        {
        }
        public ApplyProgramSettingsDelegate ApplySettings;

        //метод, вызываемый при подтверждении изменений настроек
        private void ApplyProgramSettings()
        {
            // If validation fails, nothing is stored, and the ApplySettings callback, if set,
            // decides whether to discard the edits.
            if (poData.Validate())
            {
                // Both naming checks compare the old global value with the copy, so they must run
                // before the global settings are replaced below. Switching from description to
                // serialnumber retitles every group by its serial number.
                if (ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy == SubFolderNamedByEnum.description &&
                    poData.SubFolderNamedBy == SubFolderNamedByEnum.serialnumber)
                {
                    ManageDeviceViewModelContainer.Instance.Files.GetGroups().ToList().ForEach(i =>
                    {
                        i.SetTitleBySN();
                    });
                }

                if (ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy == SubFolderNamedByEnum.serialnumber &&
                    poData.SubFolderNamedBy == SubFolderNamedByEnum.description)
                {
                    ManageDeviceViewModelContainer.Instance.Files.GetGroups().ToList().ForEach(i =>
                    {
                        i.SetTitleByDesc();
                    });
                }

                // Stores a clone, so later edits to poData stay out of the global settings until
                // the next Apply.
                ProgramSettingsContainer.ProgramSettings = (ProgramSettingsModel) poData.Clone();

                try
                {
                    // Creates or opens the current user's key and records the chosen localization.
                    // Any registry error is ignored, so the rest of Apply still runs.
                    using (Microsoft.Win32.RegistryKey key =
                        Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\MelvitiaLoggers\Vision\MainForm"))
                    {
                        key.SetValue("Locale", poData.LocalizationName);
                    }
                }
                catch
                {
                    // do noting
                }

                // Applies the new log level to the running file log at once.
                FileLog.Instance.SetLogType(poData.LogType);

                CancelProgramSettings();
                return;
            }

            if (ApplySettings!=null)
            {
                ApplySettings(ApplyYesAction, ApplyNoAction);
            }

            return;
        }

        //метод, вызываемый при отмене изменениях настроек
        private void CancelProgramSettings()
        {
            // Only hides the screen; the edited copy is left in place until UpdateDataSource
            // copies the global settings over it.
            ManageDeviceViewModelContainer.Instance.HideProgramSettings();
        }


        public void SetDatabaseItemToSelected()
        {
            itemDatabase.IsSelected = true;  
        }
        #endregion Methods
    }
}
