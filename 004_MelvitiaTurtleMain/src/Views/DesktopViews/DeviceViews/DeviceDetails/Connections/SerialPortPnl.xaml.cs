/*
 * Fills the serial port drop-down from a service client's GetSerialPort result, once at
 * construction and again every time the list opens, so ports that appear later are picked up.
 */
using Melvitia.Types;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections
{
  /// <summary>
  /// Interaction logic for SerialPortPnl.xaml
  /// </summary>
  public partial class SerialPortPnl : UserControl
  {
    public SerialPortPnl()
    {
      InitializeComponent();
      SetCbxSerialPortNumber();
    }

    private void SetCbxSerialPortNumber()
    {
      try
      {
        // A new client is opened, queried and closed on every refresh rather than kept between
        // calls.
        CommService.Common.CommServiceClient client = new CommService.Common.CommServiceClient();
        client.Open();
        cbxSerialPortNumber.ItemsSource = client.GetSerialPort();
        client.Close();
      }
      catch (System.Exception e)
      {
        // On failure the current items stay as they were, and the error is written to the file log
        // with the full exception detail.
        var eee = new Exceptions.ExcExplorer(e);
        FileLog.Instance.Append(ServiceUtils.LogTypeEnum.Error, Main.Resources.StrLocal.FixMainLoggingErrorInSetCbxSerialPortNumber + eee.FullDebug);
      }
    }

    private void cbxSerialPortNumber_DropDownOpened(object sender, System.EventArgs e)
    {
      SetCbxSerialPortNumber();
    }
  }
}
