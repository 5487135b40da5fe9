/*
 * Adapts the shared licence activation wizard to the start licence window. The wizard's Back
 * button is always visible and returns the parent to page 0. When activation finishes, the app
 * continues to the main window if any module is now active; otherwise the parent returns to page
 * 0.
 */
using System.Windows;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.LicenceViewModels;

namespace Melvitia.Turtle.Main
{
    class StartLicenceWindowActWizVM : LicenceViewModel
    {
        StartLicenceWindowVM startLicenceWindowVM;
        public StartLicenceWindowActWizVM(StartLicenceWindowVM startLicenceWindowVM)
        {
            this.startLicenceWindowVM = startLicenceWindowVM;
        }

        public override bool BeginBackVisible
        {
            get { return true; }
        }

        protected override void ActivateWizBeginBack()
        {
            startLicenceWindowVM.Page = 0;
        }

        protected override void ActivateWizDone()
        {
            base.ActivateWizDone();

            if (TurtleCwl.Instance.IsAnyActivated)
                startLicenceWindowVM.ContinueApp();
            else
                startLicenceWindowVM.Page = 0;
        }
    }
}
