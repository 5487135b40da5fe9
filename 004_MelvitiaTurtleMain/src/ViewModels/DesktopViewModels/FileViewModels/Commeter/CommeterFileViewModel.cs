/*
 * Handles a Commeter record file. The constructor adds a Home tab and a selected Records tab. The
 * overrides provide the Commeter parts for the FileViewModel base. They decode the configuration
 * from the MSX entries and record whether that succeeded. They also create a Commeter record GUI
 * controller and give a Commeter codec its temperature unit and computed quantities from program
 * settings. ConfigureCommand opens the decoded configuration in a closable detail-editor tab, and
 * asks the user first when decoding reported it invalid.
 */
using System;
using System.Linq;

using Melvitia.Record.RecordGUI;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.Commeter;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.Commeter;
using Melvitia.Types;
using Melvitia.Configuration.ConfigurationGUI;
using System.Windows;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Configuration.Builder.Commeter;
using Melvitia.MSXUtils;
using Melvitia.VisionDataModel;
using Melvitia.ServiceUtils.EventHandlers;
using System.Windows.Threading;
using Melvitia.Turtle.Main.Views.DesktopViews;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Containers;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.Commeter
{
    public class CommeterFileViewModel : FileViewModel
    {
        #region Comands

        #region ConfigureCommand

        public RelayCommand ConfigureCommand { get; private set; }



        #endregion


        #endregion

        protected override void InitCommands()
        {
            base.InitCommands();
            ConfigureCommand = new RelayCommand(o =>
            {
                // With no decoded configuration the command does nothing.
                if (Configuration != null)
                {
                    // isValidConfiguration comes from InternalDecodeOnlyConf. Only an invalid
                    // configuration shows the Yes/No dialog, and answering No cancels opening the
                    // editor.
                    if(!isValidConfiguration 

                        && BlockingDialogViewModelContainer.Instance.Show(
                            DialogModeEnum.YesNo, StrLocal.FixMainConfigurationIsInvalid, "") 
                                == DialogResultEnum.No)
                    {
                        return;
                    }

                    var temp = Configuration as ConfigurationCommeter;

                    // Each run builds a new controller and stores it in configurationGUI,
                    // replacing any earlier one.
                    configurationGUI = new CommeterConfigurationGUIController(
                        ConfigurationViewEnum.Detail, temp, Application.Current.Dispatcher, 0, App.VisionData, false);
                                       
                    // Editor log messages go to FileLog; when an exception is attached, its full
                    // debug text is appended after a line break.
                    configurationGUI.LogMessageEvent += delegate(object sender1, LogMessageEventArgs e1)
                    {
                        string message = e1.Message;
                        if (e1.Exception != null)
                        {
                            message += " \n" + new Exceptions.ExcExplorer(e1.Exception).FullDebug;
                        }
                        //Append FileLog
                        FileLog.Instance.Append(e1.LogType, message);
                    };

                    // The editor's main view becomes the content of a closable tab that is
                    // selected on creation.
                    var item = new SimpleTabItemViewModel(DesktopItemTypeEnum.ConfigurationFile,
                        configurationGUI.MainView, false)
                    {
                        HeaderTitle = StrLocal.FixMainTabHeaderConfigFile,
                        CanClose = true,
                        IsSelected = true
                    };
                    AddTabItem(item);
                }
            });
        }

        /// <summary>
        /// Null when the inherited controller is not a Commeter controller.
        /// </summary>
        private RecordGUICommeterController recordGUICommeterController
        {
            get
            {
                return recordGUIController as RecordGUICommeterController;
            }
        }

        public override DevType DeviceType { get { return DevType.Commeter; } }

        public string MinDateTime 
        { 
            get 
            {
                // Empty until record data is loaded; otherwise the value's default ToString form.
                if (recordData != null)
                    return recordData.MinDateTime.ToString();
                else
                    return string.Empty;
            } 
        }
        public string MaxDateTime
        {
            get
            {
                if (recordData != null)
                    return recordData.MaxDateTime.ToString();
                else
                    return string.Empty;
            }
        }


        public CommeterFileViewModel(string fileName, DeviceViewModel deviceViewModel, MSXEntries entries)
            : base(fileName, deviceViewModel, entries)
        {
            this.AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderFileHome
            });

            // The Records tab starts with no content, takes the file's Title as its header, and is
            // selected over the Home tab.
            dataTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Records, null, false)
            {
                HeaderTitle = Title,
                IsSelected = true
            };
            this.AddTabItem(dataTab);
            
        }



        protected override RecordGUIController CreateDependentRecordGUI(RecordData aRecordData, Dispatcher mainDispatcher,
            string sourceName, VisionDataModel.VisionDataModel aVisionData)
        {
            // Besides the shared arguments, the controller gets the command progress wrapper and
            // the program's data folder.
            return new RecordGUICommeterController(aRecordData, mainDispatcher,
                                   sourceName, aVisionData, GetCommandStateProgressWrapper(), ProgramSettingsContainer.ProgramSettings.DataFolder);
        }


        protected override void SetDependentPropertiesAndEvent()
        {

        }

        internal override void InternalDecodeOnlyConf()
        {
            
            // A fresh configuration replaces any earlier one, and Decode's result is what
            // ConfigureCommand checks before opening the editor.
            Configuration = new ConfigurationCommeter();
            var builder = new ConfigurationBuilderCommeter();
            isValidConfiguration = builder.Decode(this.msxEntries, Configuration);
        }

        internal override bool CheckSWApi()
        {
            // Commeter files are accepted without any software API check.
            return true;
        }

        protected override void SetComputedQuantities(Codec codec)
        {
            if (codec is CodecCommeter)
            {
                // Codecs of other types are left unchanged. ToList gives this codec its own copy
                // of the computed-quantity list from the Commeter program settings.
                TempUnitAndCompQuantitySettings temp =
                    new TempUnitAndCompQuantitySettings()
                    {
                        TemperatureUnit =
                            ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.CommeterProperties.DeviceTempUnitAndCompQuantitySettModel.TemperatureUnit,
                        ComputedQuantities =
                            ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.CommeterProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities.ToList()
                    };

                (codec as CodecCommeter).TempUnitAndCompQuantitySettings = temp;
            }
        }
        
    }
}
