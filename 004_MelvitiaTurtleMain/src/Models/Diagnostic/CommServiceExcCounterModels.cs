/*
 * Keeps per-kind error tallies for diagnostics: two counter models, one for device-communication
 * errors and one for operation errors, each hold a bindable collection with one detail entry per
 * error kind and report Count as the sum of those entries. Callers report an error through
 * UpdateDetailExcCounter, which finds or creates the detail for that kind, adds new ones on the
 * user-interface thread through the WPF dispatcher, and then increments it. A private lock per
 * counter guards reads and changes of the collection and of detail counts, and the Count notice
 * raised afterwards tells bindings to recompute the total.
 */
using Melvitia.Common.MVVM;
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using Melvitia.Exceptions;
using Melvitia.Exceptions.DevComm;
using Melvitia.Exceptions.Operation;

namespace Melvitia.Turtle.Main.Models.Diagnostic
 { 
    public class DevCommExceptionCounterModel : ExceptionCounterModel
    {
        private ObservableCollection<DetailCommServiceDevCommExcCounterModel> detailsException;

        public ObservableCollection<DetailCommServiceDevCommExcCounterModel> DetailsException
        {
            get { return detailsException; }
            set { detailsException = value; OnPropertyChanged("DetailsException"); }
        }

        /// <summary>
        /// Computed on each read rather than stored: for details counting 3 and 2 the total is 5.
        /// Holding the lock keeps the enumeration from running while an entry is being added or
        /// incremented.
        /// </summary>
        public override uint Count
        {
            get
            {
                uint cnt = 0;
                lock (lockerDetailsException)
                {
                    foreach (DetailCommServiceDevCommExcCounterModel det in DetailsException)
                    {
                        cnt += det.Count;
                    }
                }
                return cnt;
            }
        }

        /// <summary>
        /// Shared by Count and UpdateDetailExcCounter; as a field initializer it is set before any
        /// constructor body runs.
        /// </summary>
        private object lockerDetailsException = new object();

        public DevCommExceptionCounterModel() : base()
        {
            detailsException = new ObservableCollection<DetailCommServiceDevCommExcCounterModel>();
        }

        /// <summary>
        /// Seeds the list with one zero-count entry of the given kind, added on the user-interface
        /// thread; without a running application the list stays empty.
        /// </summary>
        public DevCommExceptionCounterModel(DevCommErrorEnum aDetExcType) : base(ExcTypeEnum.DevComm)
        {
            detailsException = new ObservableCollection<DetailCommServiceDevCommExcCounterModel>();
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                    DetailsException.Add(new DetailCommServiceDevCommExcCounterModel(aDetExcType));
                }));
            }
        }

        /// <summary>
        /// Records one error of the given kind. The lock is not held while the user-interface
        /// thread adds a new kind, as that thread takes it to read Count; the add looks again
        /// under the lock, so each kind gets at most one detail entry, even when several threads
        /// report at once.
        /// </summary>
        public void UpdateDetailExcCounter(DevCommErrorEnum aDetExcType)
        {
            DetailCommServiceDevCommExcCounterModel detail = null;
            lock (lockerDetailsException)
            {
                detail = DetailsException.FirstOrDefault(i => i.ExcType == aDetExcType);
            }
            if (detail == null)
            {
                detail = new DetailCommServiceDevCommExcCounterModel(aDetExcType);
                if (System.Windows.Application.Current != null)
                {
                    // Invoke is synchronous, so when it returns the closure has already set detail
                    // to the entry that is actually in the collection.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        lock (lockerDetailsException)
                        {
                            DetailCommServiceDevCommExcCounterModel existing = DetailsException.FirstOrDefault(i => i.ExcType == aDetExcType);
                            if (existing == null)
                                DetailsException.Add(detail);
                            else
                                detail = existing;
                        }
                    }));
                }
            }

            // Incremented under the lock so two threads reporting the same kind do not lose a
            // count, and so Count never sums during the change.
            lock (lockerDetailsException)
            {
                detail.Count++;
            }
            // The detail raises its own Count notice; this one is for the total, which has no
            // setter of its own.
            OnPropertyChanged("Count");
        }
    }

    public class OperationExceptionCounterModel : ExceptionCounterModel
    {
        private ObservableCollection<DetailCommServiceOperationExcCounterModel> detailsException;

        public ObservableCollection<DetailCommServiceOperationExcCounterModel> DetailsException
        {
            get { return detailsException; }
            set { detailsException = value; OnPropertyChanged("DetailsException"); }
        }

        /// <summary>
        /// Total across the operation error kinds, summed under the same lock that guards adds and
        /// increments.
        /// </summary>
        public override uint Count
        {
            get
            {
                uint cnt = 0;
                lock (lockerDetailsException)
                {
                    foreach (DetailCommServiceOperationExcCounterModel det in DetailsException)
                    {
                        cnt += det.Count;
                    }
                }
                return cnt;
            }
        }

        private object lockerDetailsException = new object();

        public OperationExceptionCounterModel() : base()
        {
            detailsException = new ObservableCollection<DetailCommServiceOperationExcCounterModel>();
        }

        /// <summary>
        /// Seeds the list with one zero-count entry of the given kind, added through the dispatcher
        /// on the user-interface thread.
        /// </summary>
        public OperationExceptionCounterModel(OperationErrorEnum aDetExcType) : base(ExcTypeEnum.Operation)
        {
            detailsException = new ObservableCollection<DetailCommServiceOperationExcCounterModel>();
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                DetailsException.Add(new DetailCommServiceOperationExcCounterModel(aDetExcType));
            }));
        }

        /// <summary>
        /// Follows the same find, add on the dispatcher, then increment sequence as the
        /// device-communication counter, with the same recheck under the lock so a kind added
        /// meanwhile by another thread is reused rather than duplicated.
        /// </summary>
        public void UpdateDetailExcCounter(OperationErrorEnum aDetExcType)
        {
            DetailCommServiceOperationExcCounterModel detail = null;
            lock (lockerDetailsException)
            {
                detail = DetailsException.FirstOrDefault(i => i.ExcType == aDetExcType);
            }
            if (detail == null)
            {
                detail = new DetailCommServiceOperationExcCounterModel(aDetExcType);
                if (System.Windows.Application.Current != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                        lock (lockerDetailsException)
                        {
                            DetailCommServiceOperationExcCounterModel existing = DetailsException.FirstOrDefault(i => i.ExcType == aDetExcType);
                            if (existing == null)
                                DetailsException.Add(detail);
                            else
                                detail = existing;
                        }
                    }));
                }
            }

            lock (lockerDetailsException)
            {
                detail.Count++;
            }
            OnPropertyChanged("Count");
        }
    }

    /// <summary>
    /// One row of the device-communication breakdown: an error kind and how many times it was
    /// reported; both setters raise PropertyChanged so bound views refresh.
    /// </summary>
    public class DetailCommServiceDevCommExcCounterModel : INotifyPropertyChanged
    {
        #region OnPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        private DevCommErrorEnum excType;

        public DevCommErrorEnum ExcType
        {
            get { return excType; }
            set { excType = value; OnPropertyChanged("ExcType"); }
        }

        private uint count;

        public uint Count
        {
            get { return count; }
            set { count = value; OnPropertyChanged("Count"); }
        }

        public DetailCommServiceDevCommExcCounterModel()
        {

        }

        /// <summary>
        /// Used by the counter models for a kind seen for the first time; the count starts at zero
        /// and is raised by the caller.
        /// </summary>
        public DetailCommServiceDevCommExcCounterModel(DevCommErrorEnum aExcType)
        {
            ExcType = aExcType;
            Count = 0;
        }
    }
}
