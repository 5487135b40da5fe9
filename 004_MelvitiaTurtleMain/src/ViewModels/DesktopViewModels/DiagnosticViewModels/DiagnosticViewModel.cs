using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Input;
using Melvitia.Turtle.Main.CommToService;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.Diagnostic;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DiagnosticViewModels
{
    /// <summary>
    /// The diagnostics' tab: the connection to the communication service, the counters of the
    /// errors its operations ended with (they show their own changes) and the tree's devices with
    /// their connection. Refresh reads the rest again.
    /// </summary>
    public class DiagnosticViewModel : ViewModelBase
    {
        #region Properties
        /// <summary>Failures of the communication with the service, by kind.</summary>
        public DevCommExceptionCounterModel DevCommExcCounter { get { return CommWithSerManager.Instance.DevCommExcCounter; } }

        /// <summary>Operations the service failed or cancelled, by kind.</summary>
        public OperationExceptionCounterModel OperationExcCounter { get { return CommWithSerManager.Instance.OperationExcCounter; } }

        /// <summary>The service's address (the client endpoint of App.config).</summary>
        public string ServiceAddress { get { return CommSerClientSingleton.Client.Endpoint.Address.ToString(); } }

        /// <summary>The client's state; a client dropped after a failure is made again (Created).</summary>
        public CommunicationState ServiceState { get { return CommSerClientSingleton.Client.State; } }

        /// <summary>The connection to the service is started.</summary>
        public bool IsStarted { get { return CommWithSerManager.Instance.IsStarted; } }

        /// <summary>The processes running now.</summary>
        public int ProcessCount { get { return CommWithSerManager.Instance.ProcessCount; } }

        /// <summary>The tree's devices.</summary>
        public IList<DeviceViewModel> Devices
        {
            get { return ManageDeviceViewModelContainer.IsInstance ? ManageDeviceViewModelContainer.Instance.Devices.GetDevices() : null; }
        }

        public ICommand RefreshCommand { get; private set; }
        #endregion

        #region Constructors
        public DiagnosticViewModel()
        {
            RefreshCommand = new RelayCommand(o => OnPropertyChanged(string.Empty));
        }
        #endregion
    }
}
