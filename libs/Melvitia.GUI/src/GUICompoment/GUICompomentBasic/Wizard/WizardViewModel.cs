using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Melvitia.GUICompoment.GUICompomentBasic.Wizard
{
    /// <summary>
    /// A wizard shown by WizardView: its current page, the Back, Next, Finish and Cancel buttons,
    /// which a wizard enables and titles by overriding their members.
    /// </summary>
    public abstract class WizardViewModel : ViewModelBase
    {
        #region Variables

        private readonly Action cancel;
        private ContentControl currentPage;
        private bool backButtonIsVisible = true, nextButtonIsVisible = true;

        #endregion

        #region Properties

        /// <summary>
        /// The page shown; a change of page re-reads which buttons are enabled.
        /// </summary>
        public ContentControl CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
                RefreshButtons();
            }
        }

        /// <summary>True when Next is enabled.</summary>
        public virtual bool CanNext { get { return false; } }

        /// <summary>True when Back is enabled.</summary>
        public virtual bool CanBack { get { return false; } }

        /// <summary>True when Finish is enabled.</summary>
        public virtual bool CanFinish { get { return false; } }

        /// <summary>Back is shown (true unless the wizard hides it).</summary>
        public bool BackButtonIsVisible
        {
            get { return backButtonIsVisible; }
            set
            {
                backButtonIsVisible = value;
                OnPropertyChanged(nameof(BackButtonIsVisible));
            }
        }

        /// <summary>Next is shown (true unless the wizard hides it).</summary>
        public bool NextButtonIsVisible
        {
            get { return nextButtonIsVisible; }
            set
            {
                nextButtonIsVisible = value;
                OnPropertyChanged(nameof(NextButtonIsVisible));
            }
        }

        /// <summary>The text of Next.</summary>
        public virtual string NextTitle { get { return "Next"; } }

        /// <summary>The text of Back.</summary>
        public virtual string BackTitle { get { return "Back"; } }

        /// <summary>The text of Finish.</summary>
        public virtual string FinishTitle { get { return "Finish"; } }

        public ICommand NextCommand { get; private set; }
        public ICommand BackCommand { get; private set; }
        public ICommand FinishCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// cancel runs when the user cancels the wizard (it closes the wizard's tab).
        /// </summary>
        protected WizardViewModel(Action cancel)
        {
            this.cancel = cancel;
            NextCommand = new RelayCommand(o => { if (CanNext) NextPage(); }, null);
            BackCommand = new RelayCommand(o => { if (CanBack) BackPage(); }, null);
            FinishCommand = new RelayCommand(o => { if (CanFinish) Finish(); }, null);
            CancelCommand = new RelayCommand(o => Cancel(), null);
        }

        #endregion

        #region Methods

        /// <summary>Goes to the next page.</summary>
        public virtual void NextPage()
        {
        }

        /// <summary>Goes to the page before.</summary>
        public virtual void BackPage()
        {
        }

        /// <summary>Ends the wizard with what it collected.</summary>
        public virtual void Finish()
        {
        }

        /// <summary>Ends the wizard without a result.</summary>
        public virtual void Cancel()
        {
            cancel?.Invoke();
        }

        /// <summary>
        /// Tells the view to re-read which buttons are enabled and their texts (the view calls it
        /// too when a choice on the page changes).
        /// </summary>
        public void RefreshButtons()
        {
            OnPropertyChanged(nameof(CanNext));
            OnPropertyChanged(nameof(CanBack));
            OnPropertyChanged(nameof(CanFinish));
            OnPropertyChanged(nameof(NextTitle));
            OnPropertyChanged(nameof(BackTitle));
            OnPropertyChanged(nameof(FinishTitle));
        }

        #endregion
    }
}
