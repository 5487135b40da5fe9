/*
 * Shows and controls the Windows service "MeasDataAutodownloaderSvc" and lists entries of its
 * "Autodownloader" event log. AutodownloaderServiceControlVM opens a shared EventLogReader, builds
 * Start/Stop commands and starts a background checker thread. About every 1.5 s the thread
 * refreshes the service status into IsRunning/IsStopped. While autorefresh is on, it also rebuilds
 * the MyEventRecords rows and swaps in a fresh reader, but only when the log changed. Each
 * MyEventRecord keeps just an index and reads its record on demand through the view model's
 * current reader. DayChecked binds one weekday checkbox to a ScheduleConfViewModel.
 */
using Melvitia.AutodownloaderConf;
using Melvitia.Exceptions;
using Melvitia.ServiceControllerWindowed;
using static Melvitia.ServiceControllerWindowed.Controller;
using Melvitia.Threading;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Melvitia.Turtle.Main.Resources;
using Melvitia.DateTimeUtils;


namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{

  public class AutodownloaderItemViewModel: ViewModelBase
  {
    /// <summary>
    /// Backing field; the constructor guarantees it starts non-null, but the Conf setter accepts
    /// any value.
    /// </summary>
    private AutodownloaderConfiguration conf;

    #region Properties

    public AutodownloaderConfiguration Conf
    {
      get { return conf; }
      set
      {
        conf= value;
        OnPropertyChanged ("Conf");
      }
    }
    
    #endregion

    #region Constructors

    public AutodownloaderItemViewModel (
        AutodownloaderConfiguration conf)
    {
      // A null configuration is rejected before anything is stored.
      if (conf==null) { throw new ArgumentException(
          "AutodownloaderItemViewModel ctor: Parameter conf is null.");
      }
      this.conf= conf;
    }

    #endregion
  }

  public class AutodownloaderServiceControlVM: AutodownloaderItemViewModel,
    IDisposable
  {
    /// <summary>
    /// Public because MyEventRecord.Message locks it too, so a message is never formatted while the
    /// setter disposes or replaces the reader.
    /// </summary>
    public object EventLogReaderLocker= new object();

    private ThreadWrapper svcCheckerThd;
    private object isRunningLocker= new object();
    private object isStoppedLocker= new object();

    public EventLogReader eventLogReader;
    private List<MyEventRecord> myEventRecords;
    private bool isRunning;
    private bool isStopped;
    private bool isEventlogAutorefreschEnabled;

    public EventLogReader EventLogReader
    {
      get { return eventLogReader; }
      set
      {
        // The old reader is disposed inside the lock, so a row formatting a message under the same
        // lock cannot see it disposed halfway.
        lock (EventLogReaderLocker)
        {
          if (eventLogReader!=null)
          {
            eventLogReader.Dispose();
          }
          eventLogReader= value;
        }
      }
    }

    public List<MyEventRecord> MyEventRecords
    {
      get { return myEventRecords; }
      set
      {
        // Reference comparison, so every new list from the checker thread raises a change, even
        // with equal contents.
        if (myEventRecords==value) return;
        myEventRecords= value;

        OnPropertyChanged("MyEventRecords");
      }
    }

    public bool IsRunning
    {
      get { lock(isRunningLocker) return isRunning; }
      set
      {
        // Written by the checker thread and read by the UI, hence the lock; the change
        // notification is raised outside it and only when the value actually changed.
        lock(isRunningLocker)
        {
          if (isRunning==value) return;
          isRunning= value;
        }
        OnPropertyChanged ("IsRunning");
      }
    }

    public bool IsStopped
    {
      get { lock(isStoppedLocker) return isStopped; }
      set
      {
        lock(isStoppedLocker)
        {
          if (isStopped==value) return;
          isStopped= value;
        }
        OnPropertyChanged ("IsStopped");
      }
    }

    public bool IsEventlogAutorefreschEnabled
    {
      get { return isEventlogAutorefreschEnabled; }
      set
      {
        if (isEventlogAutorefreschEnabled==value) return;
        isEventlogAutorefreschEnabled= value;

        OnPropertyChanged ("IsEventlogAutorefreschEnabled");
      }
    }

    #region Constructors

    public AutodownloaderServiceControlVM (
        AutodownloaderConfiguration conf):
      base(conf)
    {
      // If the log cannot be opened, the reader stays null and every row's record lookup returns
      // null until the checker supplies a reader.
      try
      {
        EventLogReader= CreateEventLogReader();
      }
      catch
      {
        EventLogReader= null;
      }
      IsEventlogAutorefreschEnabled= true;

      // The thread starts in the constructor and updates this instance from a background thread
      // from then on.
      svcCheckerThd= new AutodownloaderSvcCheckerThd(this);
      svcCheckerThd.Start();

      InitCmds();
    }

    public void Dispose()
    {
      // The checker is asked to stop and awaited before the reader is disposed, so the thread no
      // longer swaps readers during disposal.
      if (svcCheckerThd!=null)
      {
        svcCheckerThd.Terminate();
        svcCheckerThd.Join();
        svcCheckerThd= null;
      }

      lock(EventLogReaderLocker)
      {
        if (EventLogReader!=null)
        {
          EventLogReader.Dispose();
        }
      }
    }

    #endregion

    
    #region Commands

    public RelayCommand StartCmd { get; private set; }
    public RelayCommand StopCmd { get; private set; }

    private void InitCmds()
    {
      StartCmd= new RelayCommand(o => StartStopAutodownloaderService(
      ActionEnum.Start));
      StopCmd= new RelayCommand(o => StartStopAutodownloaderService(
      ActionEnum.Stop));
    }

    #endregion

    #region Commands methods

    /// <summary>
    /// Static, so it can be called without an instance. An unsupported action throws before the
    /// service is touched. Any failure of the control call becomes an error notification with full
    /// debug text and a false result.
    /// </summary>
    public static bool StartStopAutodownloaderService (
        ActionEnum action)
    {
      string titleFail= null;
      switch (action)
      {
      case ActionEnum.Start: titleFail= StrLocal.
            FixFailedToStartAutodownloaderService; break;

      case ActionEnum.Stop: titleFail= StrLocal.
            FixFailedToStopAutodownloaderService; break;

      default: throw new InvalidOperationException("AutodownloaderServiceControlVM: "
          +"startStop delegate supports only start/stop actions.");
      }
      try
      {
        Controller.DoServiceControllerAction(action,
            "MeasDataAutodownloaderSvc");
        return true;
      }
      catch (Exception ex)
      {
        NotifyCentrumContainer.NotifyCentrum.AddAction(
            new NotifyCentrumItemModel(ActionLevelEnum.error, titleFail, null)
            { Description= new ExcExplorer(ex).FullDebug });
        return false;
      }
    }

    #endregion
    #region Functions

    /// <summary>
    /// ReverseDirection makes seeking from Begin start at the newest entry, so index 0 is the
    /// latest record.
    /// </summary>
    public static EventLogReader CreateEventLogReader()
    {
      return new EventLogReader (new EventLogQuery("Autodownloader",
            PathType.LogName)
        { ReverseDirection= true, });
    }

    #endregion
  }
  public class AutodownloaderSvcCheckerThd: ThreadWrapper
  {
    #region Locals

    private AutodownloaderServiceControlVM vm;
    /// <summary>
    /// Snapshot of the last published log: entry count and newest record id. Starting at 0 and null
    /// means an empty log at the first pass matches, and no list is published.
    /// </summary>
    private int lastCnt;
    private long? lastRecId;

    #endregion

    public AutodownloaderSvcCheckerThd (AutodownloaderServiceControlVM vm)
    {
      this.vm= vm;
      IsBackground= true;
    }

    protected override void Execute()
    {
      int sleepSum1s = 1000;
      while(!Terminated)
      {
        try
        {
          // The log and the controller are opened once per outer pass; after any exception they
          // are reopened after a one second pause.
          using(System.Diagnostics.EventLog evLog= new System.Diagnostics.EventLog("Autodownloader"))
          {
            using (ServiceController svcCtrl= new ServiceController(
                  "MeasDataAutodownloaderSvc"))
            {
              while(!Terminated)
              {
                svcCtrl.Refresh();

                // ServiceController caches Status until Refresh, so both flags come from one
                // snapshot; pending states such as StartPending leave both false.
                vm.IsRunning= svcCtrl.Status== ServiceControllerStatus.
                  Running;
                vm.IsStopped= svcCtrl.Status== ServiceControllerStatus.Stopped;

                Thread.Sleep (500);


                if (vm.IsEventlogAutorefreschEnabled)
                {
                  var cnt= evLog.Entries.Count;
                  var evLogReader= AutodownloaderServiceControlVM.CreateEventLogReader();
                  evLogReader.Seek (SeekOrigin.Begin, 0);
                  var firstRecord= evLogReader.ReadEvent();
                  var recId= firstRecord?.RecordId;
                  // Example: count 120 with an unchanged newest id skips the rebuild. A new entry
                  // changes the id, and clearing the log changes the count.
                  if (cnt==lastCnt && recId==lastRecId)
                  {
                    // do not update (because of effect of scrollable grid)
                    evLogReader.Dispose();
                  }
                  else
                  {
                    // One lazy row per entry index 0..cnt-1; no record is read here.
                    var list= new List<MyEventRecord>();
                    for (int i= 0; i < cnt; i++)
                    {
                      list.Add (new MyEventRecord(i, vm));
                    }
                    // The list is published before the new reader, so for a short time rows may
                    // read through the previous reader.
                    vm.MyEventRecords= list;
                    vm.EventLogReader= evLogReader;
                    lastCnt= cnt;
                    lastRecId= recId;
                  }
                }

                // The one second wait is split into 20 slices of 50 ms, so termination is noticed
                // within about 50 ms.
                for (int i= 0, n= 20; !Terminated && i< n; i++)
                {
                  Thread.Sleep (sleepSum1s/ n);
                }
              }
            }
          }
        }
        catch
        {
          // NOTE - PM The AutodownloaderSvcCheckerThd thread should
          // continue till main application exists, regardless windows
          // service is reconfigured/uninstalled
        }
        // The pause before the retry is skipped when terminating, so Join returns promptly.
        if (!Terminated)
        {
  	  Thread.Sleep (sleepSum1s);
        }
      }
    }
  }
  public class MyEventRecord
  {
    /// <summary>
    /// Position counted from the newest entry, matching the reverse reader.
    /// </summary>
    private int i;
    private AutodownloaderServiceControlVM vm;

    public MyEventRecord (int i, AutodownloaderServiceControlVM vm)
    {
      this.i= i;
      this.vm= vm;
    }

    public ImageSource LevelImage
    {
      get
      {
        // A missing record maps to byte.MaxValue, which matches no case, so the method returns
        // null and no icon is shown.
        switch (GetEventRecord()?.Level ?? byte.MaxValue)
        {

        case 3: // Warning
          {
            BitmapImage bitmap= new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource= new Uri ("pack://application:,,,"+
                "/PictureLibrary;component/Icons/EventLog/Warning.png");
            bitmap.EndInit();
            return bitmap;
          }
        case 1:  // Critical
        case 2:  // Error
          {
            BitmapImage bitmap= new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource= new Uri ("pack://application:,,,"+
                "/PictureLibrary;component/Icons/EventLog/Error.png");
            bitmap.EndInit();
            return bitmap;
          }

        case 4:  // Informational
        case 0:  // LogAlways
        case 5:  // Verbose
          {
            BitmapImage bitmap= new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource= new Uri ("pack://application:,,,"+
                "/PictureLibrary;component/Icons/EventLog/Information.png");
            bitmap.EndInit();
            return bitmap;
          }
        }
        return null;
      }
    }
    public string LevelText
    {
      // Empty text instead of null when the record cannot be read.
      get { return GetEventRecord()?.LevelDisplayName??""; }
    }
    public DateTime? Time
    {
      get { return GetEventRecord()?.TimeCreated; }
    }
    public string Message
    {
      // Only Message takes the reader lock, because formatting can outlast the seek and read.
      get { lock (vm.EventLogReaderLocker) return GetEventRecord()?.
            FormatDescription();
      }
    }
    /// <summary>
    /// Seeks and reads again on every property access. Any exception, such as a null or disposed
    /// reader or an index past the end, yields null.
    /// </summary>
    private EventRecord GetEventRecord()
    {
      try
      {
        vm.EventLogReader.Seek (SeekOrigin.Begin, i);
        return vm.EventLogReader.ReadEvent();

      }
      catch
      {
        return null;
      }
    }
  }
  /// <summary>
  /// Checkbox row for one weekday. The checked state lives in ScheduleConfViewModel, and a change
  /// is raised only when SetDayChecked reports true.
  /// </summary>
  public class DayChecked: ViewModelBase
  {
    private ScheduleConfViewModel vm;

    #region Properties
    public DayOfWeekFlaggedEnum Day { get; private set; }
    public string Name { get; private set; }
    public bool IsChecked
    {
      get { return vm.IsDayChecked (Day); }
      set
      { if (vm.SetDayChecked (Day, value))
        {
          OnPropertyChanged ("IsChecked");
        }
      }
    }
    #endregion

    public DayChecked (DayOfWeekFlaggedEnum day, string name,
        ScheduleConfViewModel vm)
    {
      this.Day= day;
      this.Name= name;
      this.vm= vm;
    }
  }
}
