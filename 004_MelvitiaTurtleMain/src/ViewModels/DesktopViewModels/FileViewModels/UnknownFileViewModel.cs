/*
 * Generic file view model that stores the DeviceFileTypeEnum given by its creator and maps it to a
 * device type: MxFileULogger becomes RS2, MxFileRSLogger becomes RS3, and every other value
 * becomes RS1. It builds the same Home tab and selected records tab as the device-specific view
 * models. Since no configuration is checked, CheckSWApi accepts every file.
 */
using System.Windows.Threading;
using Melvitia.Configuration.Types;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using Melvitia.Types;
using Melvitia.Record.RecordGUI;
using Melvitia.VisionDataModel;





namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels
{
    public class UnknownFileViewModel: FileViewModel
    {
        //*********************************
        //COSTRUTTORE CLASSE
        public UnknownFileViewModel(string aFileName, DeviceViewModel deviceViewModel, MSXEntries entries, DeviceFileTypeEnum aDevFileType) : base(aFileName, deviceViewModel, entries)
        {
            // Stored before the tabs are added, because the DeviceType getter reads this value on
            // every access.
            DeviceFileType = aDevFileType;
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true) {HeaderTitle = StrLocal.FixMainTabHeaderFileHome});
            this.dataTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Records, null) {HeaderTitle = Title, IsSelected = true};
            AddTabItem(dataTab);
        }

        public DeviceFileTypeEnum DeviceFileType { get; set; }

        //*******************************
        //PROPRIETA' CLASSE
        public override DevType DeviceType
        {
            get
            {
                // Any file type other than the two logger kinds, including values added to the
                // enum later, falls to the default and maps to RS1.
                switch (DeviceFileType)
                {
                    case DeviceFileTypeEnum.MxFileULogger:
                        return DevType.RS2;
                    case DeviceFileTypeEnum.MxFileRSLogger:
                        return DevType.RS3;
                    default:
                        return DevType.RS1;
                }
            }
        }

        

        //******************************
        //METODI INTERNI CLASSE (public internal)
        internal override bool CheckSWApi()
        {
            //nn posso controllarlo quindi di default imposto true
            return true;
        }
    }
}
