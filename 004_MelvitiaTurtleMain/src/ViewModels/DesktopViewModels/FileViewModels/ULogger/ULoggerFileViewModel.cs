/*
 * Specializes the shared file view model for RS2 files. InternalDecodeOnlyConf decodes the
 * DevConfBlock into a ConfigurationULogger. When the DevInfoBlock has 512 bytes, it also passes a
 * firmware descriptor and two logger timestamps read from that block; otherwise it uses a default
 * firmware. A valid configuration whose Kind is 128 marks the file as U8415, which hides the
 * records tab and selects Home. ConfigureCommand reuses an existing configuration tab before
 * building a new editor. CheckSWApi compares the firmware SWApi with the SWApiULogger limit, and
 * SetComputedQuantities feeds the ULogger computed quantities into the codec.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.ULogger;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using Melvitia.VisionCommon;
using Melvitia.VisionDataModel;
using Melvitia.Record.RecordGUI;
using Melvitia.Types;
using Melvitia.Utils.ConvertUtils;





namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.ULogger
{
    public class ULoggerFileViewModel : FileViewModel
    {
        //******************************************
        //DICHIARAZIONE E DEFINIZIONE CAMPI E PROPRIETA'

        //vecchio algoritmo di gestione dei messaggi in caso di configurazione non valida:
        private ConfigurationBuilderError errorSummary;

        //proprieta' di comodo che fa un'operazione di cast 
        //dal vecchio nome di proprieta' (recordGUIController) al nuovo (recordGUIUloggerController)
        private RecordGUIULoggerController recordGUIUloggerController => recordGUIController as RecordGUIULoggerController;

        public override DevType DeviceType
        {
            get { return DevType.RS2; }
        }

        public string MinDateTime
        {
            get
            {
                // Returns an empty string before record data exists, and the ToString text of the
                // earliest timestamp after that.
                if (recordData is null) return string.Empty;
                return recordData.MinDateTime.ToString();
            }
        }

        public string MaxDateTime
        {
            get
            {

                // Same null rule as MinDateTime, for the latest timestamp.
                if (recordData is null) return string.Empty;
                return recordData.MaxDateTime.ToString();
            }
        }

        //********************************
        //METODI PER COMANDI
        public RelayCommand ConfigureCommand { get; private set; }

        //******************
        //COSTRUTTORE CLASSE
        public ULoggerFileViewModel(string fileName, DeviceViewModel deviceViewModel, MSXEntries entries) : base(fileName,
            deviceViewModel, entries)
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true) {HeaderTitle = StrLocal.FixMainTabHeaderFileHome});

            // Kept in dataTab because InternalDecodeOnlyConf may later collapse it for U8415
            // files.
            this.dataTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Records, null) {HeaderTitle = Title, IsSelected = true};
            AddTabItem(dataTab);
        }

        //********************
        //METODI PROTETTI CLASSE

        #region initCommands

        //override del metodo della classe base
        //in questa classe vengono inizializzati in aggiunta al codice della classe base
        protected override void InitCommands()
        {
            base.InitCommands();

            ConfigureCommand = new RelayCommand(o =>
            {
                // If a configuration tab is already open, it is brought to the front and no second
                // editor is created. This check runs before the null and validity checks.
                var desktop = GetDesktopByType(DesktopItemTypeEnum.ConfigurationFile);
                if (!(desktop is null))
                {
                    SelectedTab = desktop;
                    return;
                }

                if (!(Configuration is null))
                {
                    if (!isValidConfiguration)
                    {
                        // The dialog shows the decode error summary; answering No leaves without
                        // opening an editor.
                        if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixMainConfigurationIsInvalid,
                                $"{StrLocal.FixMainDecodeErrors} {errorSummary.ToString()}. {StrLocal.FixMainShowConfiguration}") ==
                            DialogResultEnum.No) return;
                    }

                    // The cast assumes the ConfigurationULogger created in InternalDecodeOnlyConf.
                    // The final argument enables advanced mode from the ULogger program settings.
                    configurationGUI =
                        new ULoggerConfigurationGUIController(ConfigurationViewEnum.Normal, (ConfigurationULogger) Configuration,
                            Application.Current.Dispatcher, 0, App.VisionData, false, null, ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.UloggerProperties.HasSimpleConfModel.IsAdvancedMode);
                    // Copies editor log messages, with full exception debug text when an exception
                    // is present, into the file log.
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

        #endregion

        protected override RecordGUIController CreateDependentRecordGUI(RecordData aRecordData, Dispatcher mainDispatcher, string sourceName, VisionDataModel.VisionDataModel aVisionData)
        {
            // Record controller for RS2 data, given the progress wrapper and the configured data
            // folder.
            return new RecordGUIULoggerController(aRecordData, mainDispatcher, sourceName, aVisionData, GetCommandStateProgressWrapper(), ProgramSettingsContainer.ProgramSettings.DataFolder);
        }

        protected override void SetDependentPropertiesAndEvent()
        {
            ;
        }

        //******************************
        //METODI INTERNI CLASSE (public internal)
        internal override void InternalDecodeOnlyConf()
        {
            Configuration = new ConfigurationULogger();

            // Remains null without an owner device view model, so the decoder then receives no
            // error handler.
            LogMessageEventHandler logErrorMessageEventHandler = null;
            //il control si occupa di loggare gli errori che riceve direttamente su textlog
            //su questa classe basta che stampi gli errori su file log
            //quindi inserisco questa gestione dell'evento ReportErrorEvent solo per scrivere su file log
            if (OwnerDeviceViewModel != null)
                logErrorMessageEventHandler = OwnerDeviceViewModel.LogErrorEventHandler;

            // The enum value tells the decoder which encoder produced the configuration, and it is
            // used as named for both Decode paths below.
            var configurationDecoder =
                new ConfigurationBuilderULogger(logErrorMessageEventHandler,ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.TurtleIsDecodingOld029DeviceConfiguration);
            // The detailed path runs only for a non-null block of exactly 512 bytes; any other
            // length uses the overload with a default firmware type.
            if (msxEntries.DevInfoBlock.Data != null && msxEntries.DevInfoBlock.Data.Length == 512)
            {
                // The firmware type takes bytes 0 and 1, a fixed 0 in the third position, and byte
                // 9.
                var firmwareLoader = new FirmwareMelvitiaType(msxEntries.DevInfoBlock.Data[0],
                    msxEntries.DevInfoBlock.Data[1], 0,
                    msxEntries.DevInfoBlock.Data[9]);
                // HWId is read from byte 237 only when the block version is above 1; a version 1
                // block keeps the default HWId.
                if (msxEntries.DevInfoBlock.Version > 1) firmwareLoader.HWId = msxEntries.DevInfoBlock.Data[237];

                // Two timestamps are read from offsets 14 and 220 of the info block and passed
                // with the firmware type to the fuller Decode overload.
                var timeInLoggerUTC = msxEntries.DevInfoBlock.Data.BytesToDateTime(14);
                var timeInLoggerOld = msxEntries.DevInfoBlock.Data.BytesToDateTime(220);
                isValidConfiguration = configurationDecoder.Decode(msxEntries.DevConfBlock.Data, 0, Configuration,
                    timeInLoggerUTC, timeInLoggerOld, false, firmwareLoader, out errorSummary);
            }
            else
            {
                // Fallback decode that uses only the configuration bytes and an empty firmware
                // type.
                isValidConfiguration = configurationDecoder.Decode(msxEntries.DevConfBlock.Data, 0, Configuration,
                    new FirmwareMelvitiaType(), out errorSummary);
            }

            // Fix #17900 #17909 - Load di file di tipo U8415.
            IsU8415 = isValidConfiguration && Configuration.Kind == 128;
            // IsU8415 is true only for a valid configuration with Kind equal to 128, so an invalid
            // decode never hides the records tab.
            if (IsU8415)
            {
                // Se  il device e' un U8415 nascondiamo la linguetta records.
                dataTab.Visible = Visibility.Collapsed;

                // Ed impostiamo la linguetta Home come visibile.
                var desktopHome = GetDesktopByType(DesktopItemTypeEnum.Home);
                // Selects the Home tab so the collapsed records tab is not left as the selected
                // one.
                SelectedTab = desktopHome;
            }
        }

        /// <summary>
        /// When SWApi equals SWApiULogger the comparison is false and the file is accepted; one
        /// above the limit returns false.
        /// </summary>
        internal override bool CheckSWApi()
        {
            //uso il ?. perche' se config == null, risulta null e fa il controllo semplicemente sul null
            return !(Configuration?.Firmware?.SWApi > TurtleConsts.Instance.SWApiULogger);
        }

        protected override void SetComputedQuantities(Codec codec)
        {
            // Only a CodecULogger receives a fresh copy of the computed quantities. Unlike the
            // RSLogger view model, no temperature unit is set here.
            if (codec is CodecULogger)
                (codec as CodecULogger).ComputedQuantities =
                    ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.UloggerProperties.DeviceTempUnitAndCompQuantitySettModel
                        .ComputedQuantities.ToList();

        }
    }
}
