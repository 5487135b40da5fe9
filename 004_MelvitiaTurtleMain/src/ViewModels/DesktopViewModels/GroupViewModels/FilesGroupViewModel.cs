using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.FileViews;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melvitia.Turtle.Main.Resources;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel.FilePointModel;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels
{
    class FilesGroupViewModel : FilesRootViewModel, IGroupViewModel
    {

        private DeviceViewModel associateDeviceViewModel;
        private string deviceDescription;
        private int associateDeviceSerialNumber;
        public int AssociateDeviceSerialNumber { 
            get { return associateDeviceSerialNumber; } 
            private set 
            { 
                associateDeviceSerialNumber = value;
                OnPropertyChanged(nameof(AssociateDeviceSerialNumber));
            }
        }
        public DeviceViewModel AssociateDeviceViewModel { get => associateDeviceViewModel; set => associateDeviceViewModel = value; }
        public string DeviceDescription 
        { 
            get => deviceDescription;
            set
            { 
                deviceDescription = value;

                //если выбрана сортировка по описанию группы то на него и меняем заголовок
                if (ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy == SubFolderNamedByEnum.name)
                    Title = deviceDescription;
            }
        }

        public FilesGroupViewModel(int associateDeviceSerialNumber, string deviceDescription)
        {

            // DeviceDescription's setter may already set Title when the setting is by description;
            // the block below then sets Title again for either setting.
            AssociateDeviceSerialNumber = associateDeviceSerialNumber;
            DeviceDescription = deviceDescription;
            
            //устанавливаем заголовок согласно выбранных настроек
            if(ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy == SubFolderNamedByEnum.serialnumber)
                Title = AssociateDeviceSerialNumber.ToString();
            else
                Title = DeviceDescription;


            //находим в менеджере девайс с нужным серийным номером и, если он есть, связываемся с ним
            var HasNeccecaryDeviceViewModel = ManageDeviceViewModelContainer.Instance.Devices.GetDevices()
                .FirstOrDefault(device => device.SerialNumber == AssociateDeviceSerialNumber);

            // A null result leaves the group without a device, so LoadSettings will not move
            // record tabs for it.
            AssociateWithDeviceViewModel(HasNeccecaryDeviceViewModel);

            RemoveGroupCommand = new RelayCommand(o => RemoveGroup());

            //удаляем стандартную вкладку home и добавляем свою с панелью группы
            RemoveTabItem(GetDesktopByType(DesktopItemTypeEnum.Home));
            // The replacement Home tab cannot be closed, so the group's own panel always stays
            // available.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new GroupHomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderFilesGroupHome,
                CanClose = false,
                IsSelected = true
            });

        }

        public void SetTitleBySN()
        {
            Title = AssociateDeviceSerialNumber.ToString();
        }

        public void SetTitleByDesc()
        {
            Title = DeviceDescription;
        }

        /// <summary>
        /// Устанавливает связь с девайсом
        /// </summary>
        internal void AssociateWithDeviceViewModel(DeviceViewModel deviceViewModel)
        {
            if (deviceViewModel != null)
            {
                AssociateDeviceViewModel = deviceViewModel;
                // The handler is never unsubscribed here, so calling this twice adds two handlers,
                // and the device keeps a reference to this group after Dispose clears the field.
                AssociateDeviceViewModel.NewDeviceNameEvent += (sender, e) => DeviceDescription = e.Desc;
            }
        }

        /// <summary>
        /// Переопределяет добавление компонентов
        /// проверяет ограничения на файлы (не больше за раз 5)
        /// происходит уникальной проверки файлов на одной вкладке
        /// если файл уже в списке то он не добавляется и отмечается как выбранный (также происходит автоучет ограничения в 5 документов)
        /// </summary>
        public override void AddItemVM(ItemViewModel itemVM)
        {

            FileViewModel earliestFVM = null;
            bool CoincidenceFound = false;

            // The parent is set before the lock and before the duplicate check, so a rejected
            // duplicate still has this group as its parent.
            itemVM.Parent = this;

            lock (lockerItemViewModel)
            {
                // When the group already holds five or more items, the first file found is kept as
                // the one to close, but only after the new item has gone in.
                if (itemsVM.Count >= 5)
                {
                    // The count includes every item, not only files, so nested groups also count
                    // toward the limit of five.
                    ItemViewModel itemFVM = itemsVM.FirstOrDefault(w => w is FileViewModel);
                    if (itemFVM != null)
                    {
                        earliestFVM = itemFVM as FileViewModel;
                    }
                }

                foreach (FileViewModel fileVM in itemsVM.Where(item => item is FileViewModel))
                {
                    //проверка сопадения путей, если хоть один есть то не происходит добавление, но файл отмечается как выбранный
                    if (itemVM is FileViewModel && fileVM.FilePath == (itemVM as FileViewModel).FilePath)
                    {
                        CoincidenceFound = true;
                        fileVM.IsSelected = true;
                    }
                }

                if (!CoincidenceFound)
                {
                    itemsVM.Add(itemVM);
                }
            }

            //происходит закрытие самого раннего первого файла, для устранения переполнения файлами (>5)
            if (!CoincidenceFound && earliestFVM != null)
            {
                // Closing runs outside the lock, presumably because closing a file removes it from
                // this group and would take the same lock again; it is skipped when the path was a
                // duplicate, so a duplicate never pushes out an older file.
                earliestFVM.CloseFile();
            }
        }
        
        /// <summary>
        /// Команда удаления группы
        /// </summary>
        public ICommand RemoveGroupCommand { get; private set; }

        public void RemoveGroup()
        {
            
            //создаем системные массивы для обхода и подготовки
            List<FilesGroupViewModel> filesGroupViewModels = new List<FilesGroupViewModel>();
            List<FileViewModel> fileViewModels = new List<FileViewModel>();

            // Items are copied into lists under the lock and processed after it, because closing
            // files and removing nested groups change itemsVM while it would otherwise be
            // enumerated.
            lock (lockerItemViewModel)
            {
                //проходим по массиву items и записываем файлы и группы в массивы
                foreach (var item in itemsVM)
                {
                    if (item is FilesGroupViewModel)
                    {
                        filesGroupViewModels.Add(item as FilesGroupViewModel);
                    }

                    if (item is FileViewModel)
                    {
                        fileViewModels.Add(item as FileViewModel);
                    }
                }
            }

            //проходив цикл по группам
            foreach (var filesGroupViewModel in filesGroupViewModels)
            {
                // Nested groups are removed first, recursively, so their own files are closed
                // before this group's files.
                filesGroupViewModel.RemoveGroup();
            }

            //проходим по файлам и производим закрытие
            foreach (var fileViewModel in fileViewModels)
            {
                fileViewModel.CloseFile();
            }

            //проверяем является ли родителем наш rootViewModel и удаляем себя из него
            if (Parent is RootViewModel)
            {
                (Parent as RootViewModel).RemoveViewModel(this);
            }
        }

        public void LoadSettings(List<FilePoint> aPoints)
        {
            // Restoration order follows the saved list, so with more than five files the earlier
            // ones are closed again as later ones are added.
            foreach (var aParam in aPoints) 
            {
                //определяем сущность, если группа то идет рекурсивный вызов
                if (aParam is GroupFilePoint)
                {
                    GroupFilePoint paramSn = aParam as GroupFilePoint;

                    //создаем пивман группы и передаем на загрузку
                    FilesGroupViewModel filesGroupViewModel = new FilesGroupViewModel(paramSn.AssociateDeviceSerialNumber, paramSn.DeviceDescription);
                    
                    //добавляем самим собой
                    AddItemVM(filesGroupViewModel);

                    //передаем на загрузку все файлы
                    filesGroupViewModel.LoadSettings(paramSn.Files);
                }

                //если обычный файл
                if (aParam is CommonFilePoint)
                {
                    CommonFilePoint commonFilePoint = aParam as CommonFilePoint;

                    //проверка "а если")))"
                    FileViewModel fileViewModel = ManageDeviceViewModel.GetDependentFileViewModel(commonFilePoint);
                    // A saved file that cannot be resolved is skipped without error.
                    if (fileViewModel == null) continue;

                    //если его не добавили то добавляем самих себя, так как туда добавляются уже дочерние
                    AddItemVM(fileViewModel);

                    //если в текущем менеджере есть файл девайс то есть его рекорды
                    if (commonFilePoint.HasForeignTab && AssociateDeviceViewModel != null)
                    {
                        //итого сам по себе он отображается, но вкладка с рекордом должна уже отображаться на вкладке дивайса
                        //создаем его и быстренько его грузим в файл

                        var FTIVM = new ForeignTabItemViewModel(fileViewModel, fileViewModel.GetDesktopByType(DesktopItemTypeEnum.Records));

                        //так как мы удаляем из предыдущего все данные синхронизации и даже устанавливаем его на новый рутвиюмодел
                        //то мы создаем запись по новой устанавливая все необходимые парамеры
                        fileViewModel.OwnerDeviceViewModel = AssociateDeviceViewModel;

                        //закидываем его в специальный таб в девайсе
                        AssociateDeviceViewModel.AddTabItem(FTIVM);
                    }
                }
            }
        }

        public override void Dispose()
        {
            associateDeviceViewModel = null;
            base.Dispose();
        }
    }
}
