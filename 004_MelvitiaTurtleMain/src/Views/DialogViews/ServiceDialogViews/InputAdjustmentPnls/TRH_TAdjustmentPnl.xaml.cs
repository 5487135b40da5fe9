/*
 * UserControl that loads its XAML and adds one Visibility dependency property, which defaults to
 * Visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for TRH_TAdjustmentPnl.xaml
    /// </summary>
    public partial class TRH_TAdjustmentPnl : UserControl
    {
        /// <summary>
        /// The property is registered under the name BtnModeVisibility, not StateProperty, and
        /// bindings and setters refer to that registered name.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("BtnModeVisibility", typeof(Visibility), typeof(TRH_TAdjustmentPnl), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// WPF bindings bypass this wrapper and call SetValue directly, so logic placed here would
        /// not run.
        /// </summary>
        public Visibility BtnModeVisibility
        {
            get { return (Visibility)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }


        public TRH_TAdjustmentPnl()
        {
            InitializeComponent();
        }
    }
}
