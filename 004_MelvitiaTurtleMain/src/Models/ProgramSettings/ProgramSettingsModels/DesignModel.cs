using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    /// <summary>Model for design settings.</summary>
    [Serializable]
    public class DesignModel : SerializedValidationModelBase
    {
        /// <summary>
        /// Defaults to true in the constructor, so a new model places the navigation panel on the
        /// left.
        /// </summary>
        private Boolean isNavigationPnlOnLeftSide;

        /// <summary>Is the navigation panel on left?</summary>
        public Boolean IsNavigationPnlOnLeftSide
        {
            get => isNavigationPnlOnLeftSide;
            set
            {
                isNavigationPnlOnLeftSide = value;
                OnPropertyChanged(nameof(IsNavigationPnlOnLeftSide));
            }
        }

        /// <summary>Constructor of <see cref="DesignModel"/>.</summary>
        public DesignModel()
        {
            IsNavigationPnlOnLeftSide = true;
        }

        /// <summary>Copy data from another object.</summary>
        /// <param name="designModel">Source object.</param>
        internal void CopyFrom(DesignModel designModel)
        {
            IsNavigationPnlOnLeftSide = designModel.IsNavigationPnlOnLeftSide;
        }
    }
}
