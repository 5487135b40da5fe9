using System.Windows;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.LicenceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.NotifyCentrumViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DiagnosticViews;
using Melvitia.Turtle.Main.Views.DesktopViews.HomeViews;
using Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    /// <summary>
    /// The home of the tree: the program's home, its licence, the diagnostics, the notify centre,
    /// the program settings and the autodownloader's configuration, each a tab.
    /// </summary>
    public class HomeRootViewModel : RootViewModel
    {
        #region Constructors

        public HomeRootViewModel()
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new ProgramHomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderProgramHome, IsSelected = true });
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Licence, new LicenceView() { DataContext = new LicenceViewModel() }, true) { HeaderTitle = StrLocal.FixMainTabHeaderLicence });
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Diagnostic, new DiagnosticView(), true) { HeaderTitle = StrLocal.FixMainTabHeaderDiagnosticPage });
            // Hidden until ShowProgramSettings.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.ProgramSettings, new MainView() { DataContext = ProgramSettingsContainer.ProgramSettingsVM }, true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderProgramOptions,
                Visible = Visibility.Collapsed
            });
            // Hidden until ShowAutodownloaderConf.
            AddTabItem(new AutodownloaderConfViewModel().CarrierTabItemVM);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Selects the home and its notify centre's tab, which is opened the first time.
        /// </summary>
        public void ShowNotifyCentrum()
        {
            IsSelected = true;
            if (GetDesktopByType(DesktopItemTypeEnum.NotifyCentrum) == null)
            {
                AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.NotifyCentrum, new NotifyCentrumView() { DataContext = new NotifyCentrumViewModel() }, true)
                {
                    HeaderTitle = StrLocal.FixMainTabHeaderNotificationCentrum,
                    IsSelected = true,
                    CanClose = true
                });
            }
            else
                ShowTab(DesktopItemTypeEnum.NotifyCentrum);
        }

        /// <summary>
        /// Selects the home and shows its program settings' tab at the page.
        /// </summary>
        public void ShowProgramSettings(ProgramSettingsMainVM.Page page)
        {
            ProgramSettingsContainer.ProgramSettingsVM.SelectedPage = (int)page;
            IsSelected = true;
            ShowTab(DesktopItemTypeEnum.ProgramSettings);
        }

        /// <summary>
        /// Hides the program settings' tab; the home's own tab is shown.
        /// </summary>
        public void HideProgramSettings()
        {
            HideTab(DesktopItemTypeEnum.ProgramSettings, DesktopItemTypeEnum.Home);
        }

        /// <summary>
        /// Selects the home and shows the autodownloader's configuration tab.
        /// </summary>
        public void ShowAutodownloaderConf()
        {
            IsSelected = true;
            ShowTab(DesktopItemTypeEnum.AutodownloaderConf);
        }

        /// <summary>
        /// The database connection isn't set: shows the program settings (database connection).
        /// </summary>
        public void GoToDatabaseConnSett()
        {
            ShowProgramSettings(ProgramSettingsMainVM.Page.Database);
        }

        #endregion
    }
}
