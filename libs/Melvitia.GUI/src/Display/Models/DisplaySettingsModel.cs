using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// Settings of a display: how far back its graph goes and how it shows the channels.
    /// </summary>
    public abstract class DisplaySettingsModel : ModelBase
    {
        #region Variables
        private int graphRange;
        private DisplayController.DisplayViewEnum displayViewState;
        #endregion

        #region Properties
        /// <summary>
        /// Time span of the graph in seconds.
        /// </summary>
        public int GraphRange
        {
            get { return graphRange; }
            set
            {
                graphRange = value;
                OnPropertyChanged("GraphRange");
            }
        }

        /// <summary>
        /// How the display shows its channels (table, graph, dashboard).
        /// </summary>
        public DisplayController.DisplayViewEnum DisplayViewState
        {
            get { return displayViewState; }
            set
            {
                displayViewState = value;
                OnPropertyChanged("DisplayViewState");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Settings with the graph range graphRange.
        /// </summary>
        protected DisplaySettingsModel(int graphRange)
        {
            this.graphRange = graphRange;
        }
        #endregion
    }
}
