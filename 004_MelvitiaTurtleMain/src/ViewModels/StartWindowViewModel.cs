/*
 * Holds the title, detail text and logo flag shown on a startup window, raising a change
 * notification whenever one of their setters runs.
 */
using Melvitia.Types;
using Melvitia.VisionCommon;

namespace Melvitia.Turtle.Main.ViewModels
{
    public class StartWindowViewModel : ViewModelBase
    {
        string title = "Starting...";

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        string detail;

        public string Detail
        {
            get { return detail; }
            set
            {
                detail = value;
                OnPropertyChanged("Detail");
            }
        }

        bool isLogoAvailable;

        public bool IsLogoAvailable
        {
            get { return isLogoAvailable; }
            set
            {
                isLogoAvailable = value;
                OnPropertyChanged("IsLogoAvailable");
            }
        }

        public StartWindowViewModel()
        {
            // The constructor writes fields directly, so no notification is raised; the
            // "Starting..." default is replaced at once by a title built from the application
            // name.
            title = "Starting " + TurtleConsts.Instance.AppName;
            isLogoAvailable = TurtleConsts.Instance.IsMelvitia;
        }
    }
}
