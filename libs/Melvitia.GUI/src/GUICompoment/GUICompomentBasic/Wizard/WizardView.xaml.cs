using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melvitia.GUICompoment.GUICompomentBasic.Wizard
{
    /// <summary>
    /// Shows a WizardViewModel (its DataContext): the current page above the wizard's buttons. A box
    /// ticked or cleared on the page makes the wizard re-read its buttons (a choice that lets it
    /// finish).
    /// </summary>
    public partial class WizardView : UserControl
    {
        public WizardView()
        {
            InitializeComponent();
            AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(ChoiceChanged));
            AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(ChoiceChanged));
        }

        /// <summary>
        /// Re-reads the buttons once the binding of the ticked box has set its source.
        /// </summary>
        private void ChoiceChanged(object sender, RoutedEventArgs e)
        {
            WizardViewModel wizard = DataContext as WizardViewModel;
            if (wizard != null)
                Dispatcher.BeginInvoke(new Action(wizard.RefreshButtons));
        }
    }
}
