using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.CWL;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main.Containers
{
    /// <summary>
    /// The program's licence state: the subjects (modules) activated on this machine, read from the
    /// activation file, and the trial days of the installation. Only an activation key issued by
    /// the registration server for this machine activates a subject.
    /// </summary>
    public class TurtleCwl
    {
        #region Variables
        private static volatile TurtleCwl instance;
        private static object oLock = new object();
        #endregion

        #region Properties
        public static TurtleCwl Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                            instance = new TurtleCwl();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// The activated subjects with their licence and activation keys.
        /// </summary>
        public Dictionary<TurtleSubjectEnum, CwlSubject> ActivatedSubjects { get; private set; } = new Dictionary<TurtleSubjectEnum, CwlSubject>();

        public bool IsAnyActivated
        {
            get { return ActivatedSubjects.Count > 0; }
        }

        public bool IsAllActivated
        {
            get { return Enum.GetValues(typeof(TurtleSubjectEnum)).Cast<TurtleSubjectEnum>().All(IsActivated); }
        }

        /// <summary>
        /// Days left of the installation's trial; negative when there is none or it is over.
        /// </summary>
        public int TrialDaysRemaining { get; private set; } = -1;

        public bool IsTrial
        {
            get { return TrialDaysRemaining >= 0; }
        }
        #endregion

        #region Constructors
        private TurtleCwl()
        {
        }
        #endregion

        #region Methods
        public bool IsActivated(TurtleSubjectEnum subject)
        {
            return ActivatedSubjects.ContainsKey(subject);
        }

        /// <summary>
        /// Reads the activation file and keeps the subjects whose activation key belongs to this
        /// machine; reads the trial days.
        /// </summary>
        public void LoadActivation()
        {
            CwlData data = AppCwlHelper.Load(AppCwlHelper.HKLM_TURTLE_PROG_NAME);
            byte[] machineHash = MelvitiaLicence.GenMachineHash();

            var subjects = new Dictionary<TurtleSubjectEnum, CwlSubject>();
            foreach (CwlSubject sub in data.Subjects)
            {
                if (Enum.IsDefined(typeof(TurtleSubjectEnum), (int)sub.Subject) && MelvitiaLicence.CheckActKey(sub, machineHash, sub.Subject))
                    subjects[(TurtleSubjectEnum)sub.Subject] = sub;
            }
            ActivatedSubjects = subjects;
            TrialDaysRemaining = AppCwlHelper.ChechDate(AppCwlHelper.TRIAL_COMETVISION_CODE, AppCwlHelper.HKLM_TURTLE_PROG_NAME);
        }

        /// <summary>
        /// Writes the activated subjects to the activation file.
        /// </summary>
        public void SaveCurrentStateToActFile()
        {
            CwlData data = new CwlData();
            foreach (KeyValuePair<TurtleSubjectEnum, CwlSubject> pair in ActivatedSubjects)
            {
                pair.Value.Subject = (byte)pair.Key;
                data.Subjects.Add(pair.Value);
            }
            AppCwlHelper.Save(data, AppCwlHelper.HKLM_TURTLE_PROG_NAME);
        }

        /// <summary>
        /// Activates every subject not yet activated with the licence key at the registration
        /// server; a subject counts only when its activation key checks out for this machine.
        /// </summary>
        public ActivateAllViaInternetResult ActivateAllViaInternet(string licKey, string company, string email, bool swInfo, bool businessInfo)
        {
            ActivateAllViaInternetResult res = new ActivateAllViaInternetResult();
            Exception exc = TryAndLog(LoadActivation, StrLocal.FixMainLoggingErrorInActivateAllViaInternetMethod);
            if (exc != null)
                return res.Set(ActivateAllViaInternetResultEnum.FailedLoadCurrActivation, exc.Message);

            if (IsAllActivated)
                return res.Set(ActivateAllViaInternetResultEnum.AllAlreadyActivated, null);

            byte[] machineHash = MelvitiaLicence.GenMachineHash();
            foreach (TurtleSubjectEnum subject in Enum.GetValues(typeof(TurtleSubjectEnum)).Cast<TurtleSubjectEnum>().Where(s => !IsActivated(s)))
            {
                ActivateViaInternetResultEnum r = AppCwlHelper.ActivateViaInternet(subject, licKey, company, email, swInfo, businessInfo, out string actKey, out Exception reqExc);
                if (r == ActivateViaInternetResultEnum.SuccActivated)
                {
                    CwlSubject sub = new CwlSubject { Subject = (byte)subject, LicKey = licKey, ActivationKey = actKey };
                    if (!MelvitiaLicence.CheckActKey(sub, machineHash, (byte)subject))
                        return res.Set(ActivateAllViaInternetResultEnum.UnexpectedError, StrLocal.FixMainWizVerificationOfActivationKeyFailedTitle);
                    ActivatedSubjects[subject] = sub;
                    res.Activated.Add(subject);
                }
                else if (AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE.Contains(r))
                    return res.Set(ActivateAllViaInternetResultEnum.OutOfService, reqExc?.Message ?? r.ToString());
                else if (AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__BAD_LIC_KEY.Contains(r))
                    return res.Set(ActivateAllViaInternetResultEnum.BadLicKey, r.ToString());
                else if (AppCwlHelper.ACTIVATION_VIA_INTERNET_RESULTS__UNEXPECTED_ERR.Contains(r))
                    return res.Set(ActivateAllViaInternetResultEnum.UnexpectedError, reqExc?.Message ?? r.ToString());
                else
                    res.Denied.Add(Tuple.Create(subject, r));
            }

            if (res.Activated.Count > 0)
            {
                exc = TryAndLog(SaveCurrentStateToActFile, StrLocal.FixMainLoggingErrorInActivateAllViaInternet);
                if (exc != null)
                    return res.Set(ActivateAllViaInternetResultEnum.FailedSaveActivation, exc.Message);
            }
            return res.Set(ActivateAllViaInternetResultEnum.Done, null);
        }

        /// <summary>
        /// Releases every activated subject at the registration server; a released subject leaves
        /// the activation file at once.
        /// </summary>
        public DectivateAllViaInternetResult DectivateAllViaInternet(string company, string email, bool swInfo, bool businessInfo)
        {
            DectivateAllViaInternetResult res = new DectivateAllViaInternetResult();
            Exception exc = TryAndLog(LoadActivation, StrLocal.FixMainLoggingErrorLoadActivation);
            if (exc != null)
                return res.Set(DeactivateAllViaInternetResultEnum.FailedLoadCurrActivation, exc.Message);

            if (!IsAnyActivated)
                return res.Set(DeactivateAllViaInternetResultEnum.NothingWasActivated, null);

            // The file must be writable before the server releases anything.
            exc = TryAndLog(SaveCurrentStateToActFile, StrLocal.FixMainLoggingErrorDeactivationLicence);
            if (exc != null)
                return res.Set(DeactivateAllViaInternetResultEnum.FailedToInitLicFileBeforeDeactivation, exc.Message);

            foreach (KeyValuePair<TurtleSubjectEnum, CwlSubject> pair in ActivatedSubjects.ToList())
            {
                DeactivateViaInternetResultEnum r = AppCwlHelper.DeactivateViaInternet(pair.Value.ActivationKey, company, email, swInfo, businessInfo, out Exception reqExc);
                if (r == DeactivateViaInternetResultEnum.SuccDeactivated)
                {
                    ActivatedSubjects.Remove(pair.Key);
                    SaveCurrentStateToActFile();
                    res.Deactivated.Add(pair.Key);
                }
                else if (AppCwlHelper.DEACTIVATION_VIA_INTERNET_RESULTS__OUT_OF_SERVICE.Contains(r))
                    return res.Set(DeactivateAllViaInternetResultEnum.OutOfService, reqExc?.Message ?? r.ToString());
                else
                    res.Denied.Add(Tuple.Create(pair.Key, r));
            }
            return res.Set(DeactivateAllViaInternetResultEnum.Done, null);
        }

        /// <summary>
        /// Runs the action; logs and gives back its exception, or null.
        /// </summary>
        private static Exception TryAndLog(Action action, string logText)
        {
            try
            {
                action();
                return null;
            }
            catch (Exception ex)
            {
                FileLog.Instance.Append(LogTypeEnum.Error, logText + new ExcExplorer(ex).FullDebug);
                return ex;
            }
        }
        #endregion

        #region Result types
        /// <summary>
        /// The result of a request for all subjects: the overall result, its error message, the
        /// subjects the server granted the request for and those it denied.
        /// </summary>
        public abstract class AllViaInternetResult<TSelf, TResult, TSubjectResult> where TSelf : AllViaInternetResult<TSelf, TResult, TSubjectResult>
        {
            public TResult Result { get; private set; }
            public string ErrMsg { get; private set; }
            protected List<TurtleSubjectEnum> Granted { get; } = new List<TurtleSubjectEnum>();
            public List<Tuple<TurtleSubjectEnum, TSubjectResult>> Denied { get; } = new List<Tuple<TurtleSubjectEnum, TSubjectResult>>();

            internal TSelf Set(TResult result, string errMsg)
            {
                Result = result;
                ErrMsg = errMsg;
                return (TSelf)this;
            }
        }

        /// <summary>
        /// The result of ActivateAllViaInternet.
        /// </summary>
        public class ActivateAllViaInternetResult : AllViaInternetResult<ActivateAllViaInternetResult, ActivateAllViaInternetResultEnum, ActivateViaInternetResultEnum>
        {
            public List<TurtleSubjectEnum> Activated
            {
                get { return Granted; }
            }
        }

        /// <summary>
        /// The result of DectivateAllViaInternet.
        /// </summary>
        public class DectivateAllViaInternetResult : AllViaInternetResult<DectivateAllViaInternetResult, DeactivateAllViaInternetResultEnum, DeactivateViaInternetResultEnum>
        {
            public List<TurtleSubjectEnum> Deactivated
            {
                get { return Granted; }
            }
        }
        #endregion
    }
}
