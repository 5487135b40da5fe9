/*
 * Specializes the shared file view model for RS3 files. The constructor adds a Home tab and a
 * selected records tab. InternalDecodeOnlyConf decodes the file's MSX entries into a
 * ConfigurationRSLogger and stores in isValidConfiguration whether decoding succeeded.
 * ConfigureCommand reads that state to open an editor tab, so it does nothing until decoding has
 * set Configuration. CreateDependentRecordGUI supplies an RSLogger record controller, and
 * SetComputedQuantities copies the program's RSlogger temperature unit and computed-quantity
 * settings into an RSLogger codec.
 */
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.RSLogger;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.Types;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs.RSLogger;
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
using Melvitia.RecordCodecs;
using System;
using Melvitia.ServiceUtils;
using Melvitia.Utils.ConvertUtils;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.RSLogger
{
    public class RSLoggerFileViewModel : FileViewModel
    {
        //proprieta' di comodo che fa un'operazione di cast 
        //dal vecchio nome di proprieta' (recordGUIController) al nuovo (recordGUIRSLoggerController)
        private RecordGUIRSLoggerController recordGUIRSLoggerController => recordGUIController as RecordGUIRSLoggerController;

        public override DevType DeviceType => DevType.RS3;

        public string MinDateTime
        {
            get
            {
                // Returns an empty string until record data has been loaded; after that it returns
                // the ToString text of the record set's earliest timestamp.
                if (recordData is null) return string.Empty;
                return recordData.MinDateTime.ToString();
            }
        }

        public string MaxDateTime
        {
            get
            {

                // Same rule as MinDateTime, applied to the latest timestamp.
                if (recordData is null) return string.Empty;
                return recordData.MaxDateTime.ToString();
            }
        }

        //******************
        //COSTRUTTORE CLASSE
        public RSLoggerFileViewModel(string fileName, DeviceViewModel deviceViewModel, MSXEntries entries) : base(
            fileName,
            deviceViewModel, entries)
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderFileHome });

            // The records tab is kept in the base dataTab field so later code can reach it. It is
            // marked selected, so it opens in front of the Home tab added just before.
            this.dataTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Records, null) { HeaderTitle = Title, IsSelected = true };
            AddTabItem(dataTab);
        }

        //********************************
        //METODI PER COMANDI
        public RelayCommand ConfigureCommand { get; private set; }

        //********************
        //METODI PROTETTI CLASSE

        #region initCommands
        //override del metodo della classe base
        //in questa classe vengono inizializzati in aggiunta al codice della classe base
        protected override void InitCommands()
        {
            base.InitCommands();

            // Each run builds a new configuration controller and adds a new closable tab; there is
            // no check for a configuration tab that is already open.
            ConfigureCommand = new RelayCommand(o =>
            {
                if (!(Configuration is null))
                {
                    if (!isValidConfiguration)
                    {
                        // For an invalid configuration the user chooses: No aborts, Yes opens the
                        // editor on the partly decoded data. The detail text is empty because this
                        // decoder returns only a bool and no error summary.
                        if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixMainConfigurationIsInvalid,
                                "") ==
                            DialogResultEnum.No) return;
                    }

                    // The as cast relies on InternalDecodeOnlyConf having stored a
                    // ConfigurationRSLogger; any other type would give null here.
                    var configuration = Configuration as ConfigurationRSLogger;
                    // Fix 27389: Altrimenti quando si apre una configurazione esistente, c'e' sempre il messaggio con caricamento configurazione.
                    configuration.ApproximateRemainingRecordTimeHelper.IsValid = false;

                    // Replaces the shared configurationGUI field, so the base class sees the most
                    // recently opened editor.
                    configurationGUI =
                        new RSLoggerConfigurationGUIController(ConfigurationViewEnum.Normal, configuration,
                            Application.Current.Dispatcher, 0, App.VisionData, false);
                    // Forwards editor log messages to the file log. When an exception is attached,
                    // its full debug text is appended after a space and a newline.
                    configurationGUI.LogMessageEvent += (sender1, e1) =>
                    {
                        var s = e1.Message;
                        if (e1.Exception != null) s = s + " \n" + new ExcExplorer(e1.Exception).FullDebug;

                        FileLog.Instance.Append(e1.LogType, s);
                    };

                    // The tab hosts the controller's main view, can be closed by the user and is
                    // brought to the front.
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
            // Record controller for RS3 data, given the base class's progress wrapper and the data
            // folder from program settings.
            return new RecordGUIRSLoggerController(aRecordData, mainDispatcher, sourceName, aVisionData, GetCommandStateProgressWrapper(), ProgramSettingsContainer.ProgramSettings.DataFolder);
        }

        protected override void SetDependentPropertiesAndEvent()
        {
            ;
        }

        //******************************
        //METODI INTERNI CLASSE (public internal)
        internal override void InternalDecodeOnlyConf()
        {
            Configuration = new ConfigurationRSLogger();

            var configurationDecoder =
                new ConfigurationBuilderRSLogger();
            // Decode fills the new Configuration object in place; only its bool result is kept,
            // and ConfigureCommand later reads it.
            isValidConfiguration = configurationDecoder.Decode(msxEntries, Configuration);
        }

        internal override bool CheckSWApi()
        {
            // Accepts every RS3 file without comparing the firmware SWApi, unlike the ULogger and
            // SgxSensor view models.
            return true;
        }

        protected override void SetComputedQuantities(Codec codec)
        {
            // Codecs of other types are left untouched. ToList builds a fresh list, so the codec
            // does not share the settings collection.
            if (codec is CodecRSLogger)
            {
                // Aggiungiamo le componenti se in modalita' avanzata.
                TempUnitAndCompQuantitySettings temps = new TempUnitAndCompQuantitySettings()
                    { ComputedQuantities = ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.RSloggerProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities.ToList(),
                        TemperatureUnit = ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.RSloggerProperties.DeviceTempUnitAndCompQuantitySettModel.TemperatureUnit };
                (codec as CodecRSLogger).TempUnitAndCompQuantitySettings = temps;
            }
        }
    }
}
