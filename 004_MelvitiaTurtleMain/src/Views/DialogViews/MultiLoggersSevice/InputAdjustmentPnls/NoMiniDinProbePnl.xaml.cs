/*
 * Code-behind for a user control panel whose constructor only loads the content defined in its
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;

namespace Melvitia.Turtle.Main.Views.DialogViews.MultiLoggersSevice.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for NoMiniDinProbePnl.xaml
    /// </summary>
    public partial class NoMiniDinProbePnl : UserControl
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public NoMiniDinProbePnl()
        {
            // Loads the XAML-defined content; no other setup or data binding is done here.
            InitializeComponent();
        }
    }
}
