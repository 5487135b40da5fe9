/*
 * Multilogger kind of FileViewModel. The constructor adds a home tab and an empty records tab,
 * which the base fills when the file is shown. InternalDecodeOnlyConf decodes the device
 * configuration block for the base's Decode. CreateDependentRecordGUI then supplies a plain
 * records controller. ConfigureCommand opens the configuration tab on first use and reselects it
 * afterwards.
 */
using System.Windows;
using System.Windows.Threading;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.MSXUtils;
using Melvitia.Record.RecordGUI;
using Melvitia.RecordCodecs;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.MultiLogger
{
    /// <summary>
    /// A multilogger's file: its records (a value of each channel of its configuration) and its
    /// configuration (EEPROM sections 1 and 2), shown where it decodes.
    /// </summary>
    public class MultiLoggerFileViewModel : FileViewModel
    {
        #region Properties
        public override DevType DeviceType => DevType.Multilogger;

        /// <summary>
        /// Empty before decoding and after ReleaseMemory nulls recordData; the base raises
        /// PropertyChanged under the literal names MinDateTime and MaxDateTime after decoding, so
        /// renaming these breaks the refresh.
        /// </summary>
        public string MinDateTime => recordData == null ? string.Empty : recordData.MinDateTime.ToString();

        public string MaxDateTime => recordData == null ? string.Empty : recordData.MaxDateTime.ToString();

        /// <summary>Shows the file's configuration in its tab.</summary>
        public RelayCommand ConfigureCommand { get; private set; }
        #endregion

        #region Constructors
        public MultiLoggerFileViewModel(string fileName, DeviceViewModel deviceViewModel, MSXEntries entries) : base(fileName, deviceViewModel, entries)
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderFileHome });
            // Content stays null on purpose: the base decodes only while dataTab.Content and
            // recordData are both null, and ReleaseMemory resets the content to null so a later
            // showing decodes again.
            dataTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Records, null) { HeaderTitle = Title, IsSelected = true };
            AddTabItem(dataTab);
        }
        #endregion

        #region Methods
        protected override void InitCommands()
        {
            // InitCommands runs from the base constructor, before this constructor's body, so the
            // base commands must be made first and the fields set here must not depend on the
            // tabs.
            base.InitCommands();
            ConfigureCommand = new RelayCommand(o =>
            {
                // At most one configuration tab per file: if one exists it is reselected and
                // nothing is built. With no tab and no valid configuration, for example before the
                // file was first shown and decoded, the command does nothing.
                TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.ConfigurationFile);
                if (tab != null)
                    SelectedTab = tab;
                if (tab != null || !isValidConfiguration)
                    return;
                // The cast holds because InternalDecodeOnlyConf always stores a
                // ConfigurationMultiLogger in Configuration.
                configurationGUI = new MultiLoggerConfigurationGUIController(ConfigurationViewEnum.Normal, (ConfigurationMultiLogger)Configuration,
                    Application.Current.Dispatcher, 0, App.VisionData, false);
                AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.ConfigurationFile, configurationGUI.MainView)
                {
                    HeaderTitle = StrLocal.FixMainTabHeaderConfigFile,
                    CanClose = true,
                    IsSelected = true
                });
            });
        }

        internal override void InternalDecodeOnlyConf()
        {
            // A new object on every decode, so decoding again after a release starts from clean
            // values.
            Configuration = new ConfigurationMultiLogger();
            ConfigurationBuilderMultiloggerError error;
            // Decodes from offset 0 of the configuration block; the builder's error detail is
            // dropped and only its success flag is kept.
            isValidConfiguration = new ConfigurationBuilderMultilogger().Decode(msxEntries.DevConfBlock.Data, 0, (ConfigurationMultiLogger)Configuration,
                EepromSectionsEnum.section1_6, out error);
        }

        /// <summary>The program knows every multilogger's software API.</summary>
        internal override bool CheckSWApi()
        {
            // Because this returns true, Decode never shows the newer-software-API error for this
            // kind of file.
            return true;
        }

        protected override RecordGUIController CreateDependentRecordGUI(RecordData aRecordData, Dispatcher mainDispatcher, string sourceName, VisionDataModel.VisionDataModel aVisionData)
        {
            // The progress wrapper shows long commands over the records tab, and the data folder
            // comes from the program settings at the moment the controller is made.
            return new RecordGUIController(aRecordData, mainDispatcher, sourceName, aVisionData, GetCommandStateProgressWrapper(), ProgramSettingsContainer.ProgramSettings.DataFolder);
        }
        #endregion
    }
}
