/*
 * Exposes the configuration's default schedule through a single ScheduleConfViewModel. It is built
 * in the constructor from conf.DefaultScheduleConf and has no setter, so it is never replaced.
 */
using Melvitia.AutodownloaderConf;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    internal class AutodownloaderDefaultScheduleVM : AutodownloaderItemViewModel
    {
        private ScheduleConfViewModel defaultScheduleConfVM;

        public AutodownloaderDefaultScheduleVM(AutodownloaderConfiguration conf)
            : base(conf)
        {
            defaultScheduleConfVM = new ScheduleConfViewModel(conf.DefaultScheduleConf);
        }

        public ScheduleConfViewModel DefaultScheduleConfVM
        {
            get
            {
                return defaultScheduleConfVM;
            }
        }
    }
}
