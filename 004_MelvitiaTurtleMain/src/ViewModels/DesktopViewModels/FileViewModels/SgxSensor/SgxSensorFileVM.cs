/*
 * Specializes the shared file view model for RS5 files, whose configuration is a
 * ConfigurationSgxSensor. InternalDecodeOnlyConf decodes the raw DevConfBlock bytes, using a
 * firmware descriptor built from the DevInfoBlock when that block has the expected size, and keeps
 * both the validity flag and an error summary. ConfigureCommand uses that state to warn about
 * invalid data and then opens an editor tab that follows the SgxSensor advanced-mode setting. No
 * record controller is created for this type, and CheckSWApi rejects firmware whose SWApi exceeds
 * the SWApiSigfox limit.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.SgxSensor;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Exceptions;
using Melvitia.RecordCodecs.SgxSensor;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using Melvitia.VisionCommon;
using Melvitia.VisionDataModel;
using Melvitia.Record.RecordGUI;
using Melvitia.MSXUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Types;
using Melvitia.RecordCodecs;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.SgxSensor
{
    internal class SgxSensorFileVM : FileViewModel
    {
        /// <summary>
        /// Filled through the out parameter of Decode in InternalDecodeOnlyConf and formatted into
        /// the invalid-configuration dialog text.
        /// </summary>
        private ConfigurationBuilderError errorSummary;

        public SgxSensorFileVM(string aFileName, DeviceViewModel deviceViewModel, MSXEntries entries) : base
            (aFileName, deviceViewModel, entries)
        {

            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderFileHome });

            this.dataTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Records, null) { HeaderTitle = Title, IsSelected = true };
            AddTabItem(dataTab);
        }

        public RelayCommand ConfigureCommand { get; private set; }

        //override del metodo della classe base
        //in questa classe vengono inizializzati in aggiunta al codice della classe base
        protected override void InitCommands()
        {
            base.InitCommands();

            // Like the RSLogger command, every run builds a new editor tab; an already open
            // configuration tab is not reused.
            ConfigureCommand = new RelayCommand(o =>
            {
                if (!(Configuration is null))
                {
                    if (!isValidConfiguration)
                    {
                        // The dialog lists the decode errors from errorSummary and asks whether to
                        // show the configuration anyway; No stops here.
                        if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixMainConfigurationIsInvalid,
                                $"{StrLocal.FixMainDecodeErrors} {errorSummary.ToString()}. {StrLocal.FixMainShowConfiguration}") ==
                            DialogResultEnum.No) return;
                    }

                    // The direct cast requires Configuration to be a ConfigurationSgxSensor, which
                    // InternalDecodeOnlyConf guarantees. The last argument turns on advanced mode
                    // from the SgxSensor program settings.
                    configurationGUI =
                        new SgxSensorConfigurationGUIController(Melvitia.Configuration.ConfigurationGUI.ConfigurationViewEnum.Normal, (ConfigurationSgxSensor) Configuration,
                            Application.Current.Dispatcher, 0, App.VisionData, false, null, ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.SgxSensorProperties.HasSimpleConfModel.IsAdvancedMode);
                    // Sends editor log messages, plus full exception debug text when present, to
                    // the file log.
                    configurationGUI.LogMessageEvent += (sender1, e1) =>
                    {
                        var s = e1.Message;
                        if (e1.Exception != null) s = s + " \n" + new ExcExplorer(e1.Exception).FullDebug;

                        FileLog.Instance.Append(e1.LogType, s);
                    };

                    var tabItem =
                        new SimpleTabItemViewModel(DesktopItemTypeEnum.ConfigurationFile, configurationGUI.MainView)
                        {
                            HeaderTitle = StrLocal.FixMainTabHeaderConfigFile,
                            CanClose = true,
                            IsSelected = true
                        };

                    AddTabItem(tabItem);
                }
            });
        }

        //**************************
        // PROPRIETA' DELLA CLASSE
        public override DevType DeviceType =>  DevType.RS5; // SgxSensor;

        //**********************
        //METODI PROTETTI CLASSE

        protected override RecordGUIController CreateDependentRecordGUI(RecordData aRecordData, Dispatcher mainDispatcher, string sourceName, VisionDataModel.VisionDataModel aVisionData)
        {
            // This file type provides no record GUI controller, so the base class receives null.
            return null;
        }

        protected override void SetDependentPropertiesAndEvent()
        {
            ;
        }

        //******************************
        //METODI INTERNI CLASSE (public internal)
        internal override void InternalDecodeOnlyConf()
        {
            Configuration = new ConfigurationSgxSensor();   

            // Stays null when the file has no owner device view model; the decoder is then built
            // without an error handler.
            LogMessageEventHandler logErrorMessageEventHandler = null;
            //il control si occupa di loggare gli errori che riceve direttamente su textlog
            //su questa classe basta che stampi gli errori su file log
            //quindi inserisco questa gestione dell'evento ReportErrorEvent solo per scrivere su file log
            if (OwnerDeviceViewModel != null)
                logErrorMessageEventHandler = OwnerDeviceViewModel.LogErrorEventHandler;

            FirmwareMelvitiaType fwType;
            // Only a non-null block of exactly 256 bytes is read, and its first four bytes form
            // the firmware type. For example, a 255-byte block or a missing block falls back to
            // the default firmware type.
            if (msxEntries.DevInfoBlock.Data != null && msxEntries.DevInfoBlock.Data.Length == 256)
              fwType = new FirmwareMelvitiaType(msxEntries.DevInfoBlock.Data[0], msxEntries.DevInfoBlock.Data[1], msxEntries.DevInfoBlock.Data[2], msxEntries.DevInfoBlock.Data[3]);
            else
              fwType = new FirmwareMelvitiaType();
            var configurationDecoder =
                new ConfigurationBuilderSgxSensor(logErrorMessageEventHandler);
            // Decoding starts at offset 0 of the configuration block. The bool result and the
            // error summary feed ConfigureCommand.
            isValidConfiguration = configurationDecoder.Decode(msxEntries.DevConfBlock.Data, 0, Configuration, fwType,
                out errorSummary);
        }

        internal override bool CheckSWApi()
        {
            // If Configuration or its Firmware is null, SWApi is null and the lifted > comparison
            // is false, so the method returns true. If SWApi is SWApiSigfox + 1, the comparison is
            // true and the file is rejected.
            return !(Configuration?.Firmware?.SWApi > TurtleConsts.Instance.SWApiSigfox);
        }

        // Metodo per settare le quantita' computate qui nulla da verificare.
        protected override void SetComputedQuantities(Codec codec)
        {
            // SgxSensor codecs need no computed quantities, so this override intentionally does
            // nothing.
            ;
        }


    }
}
