/*
 * Exports one set of MSX entries to the configured database. ExportToDBFunc stops at once when no
 * server type is set; otherwise it signals start through the status callback, decodes the entries
 * with the codec Codec.Create picks, gives RSLogger codecs the user's temperature unit and
 * computed quantities, raises DecodingDoneEvent, and writes the decoded RecordData with
 * CdbDataStorer.FullStore. Each outcome becomes a notify centrum item. IsDatabaseSet performs the
 * same server-type test for a tab, but shows a dialog instead of a notification.
 */
using Melvitia.RecordCodecs.RSLogger;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using System;
using System.Threading;
using Melvitia.MelvitiaDatabase;

namespace Melvitia.Turtle.Main.Functions
{
	internal class ExportToDB
	{
		/// <summary>
		/// Receives the file name and the first device's serial number, or 0 when the decoded data
		/// lists no devices.
		/// </summary>
		public static Action<String, int> DecodingDoneEvent;

		/// <summary>
		/// True where the program settings name a database; else the tab shows the dialog that
		/// leads to the database settings.
		/// </summary>
		internal static bool IsDatabaseSet(ViewModels.DesktopViewModels.TabItemViewModel tab)
		{
			if (ProgramSettingsContainer.ProgramSettings.DBConnPars.ServerType != ServerTypeEnum.None)
				return true;
			// WinForms content stays hidden while the dialog is shown; the callback passed to the
			// dialog makes it visible again.
			ManageDeviceViewModelContainer.Instance.SetWinFormsToHidden(true);
			tab.Dialog = new ViewModels.DialogViewModels.DatabaseConnNotSetGoToSettDialogVM(() => ManageDeviceViewModelContainer.Instance.SetWinFormsToHidden(false));
			return false;
		}

		public static bool ExportToDBFunc(Models.ProgramSettings.ProgramSettingsModel programSettingsModel, String deviceDesc, Action<bool> status, Action<int> progress, MSXUtils.MSXEntries msxEntries)
		{
			// Both cultures are set on the calling thread so that localized strings and formatting
			// produced during the export follow the program culture.
			Thread.CurrentThread.CurrentCulture = App.VisionData.ProgramCulture;
			Thread.CurrentThread.CurrentUICulture = App.VisionData.ProgramCulture;

			bool ret = false;

			// On this path the status callback is never invoked, so callers see neither a start
			// nor an end signal.
			if (programSettingsModel.DBConnPars.ServerType == Melvitia.MelvitiaDatabase.ServerTypeEnum.None)
			{
				NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.error, Resources.StrLocal.FixMainNotifyCannotExportToDB)
				{
					Description = Resources.StrLocal.FixMainNotifyCannotExportToDBDescription1,
					DeviceDesc = deviceDesc
				});
				return false;
			}

			// Data to DB Export:
			status.Invoke(true);    // Fire DBexport status event - on DB export start
			progress.Invoke(0);     // Fire DBexport progress event

			// The outer catch covers codec creation, settings transfer, decoding and
			// DecodingDoneEvent handlers; the inner one covers only the database write.
			try
			{

				RecordCodecs.Codec decoder = RecordCodecs.Codec.Create(msxEntries);
				if (decoder is Melvitia.RecordCodecs.RSLogger.CodecRSLogger)
				{
					// ComputedQuantities is copied into a new list, so the codec and the settings
					// model do not share one list.
					Configuration.Types.TempUnitAndCompQuantitySettings tempUnitAndCompQuantitySettings = new Configuration.Types.TempUnitAndCompQuantitySettings
					{
						TemperatureUnit = programSettingsModel.PropertiesByDeviceModel.RSloggerProperties.DeviceTempUnitAndCompQuantitySettModel.TemperatureUnit,
						ComputedQuantities = new System.Collections.Generic.List<Configuration.Types.ComputedQuantitiesEnum>(programSettingsModel.PropertiesByDeviceModel.RSloggerProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities)
					};
					(decoder as RecordCodecs.RSLogger.CodecRSLogger).TempUnitAndCompQuantitySettings = tempUnitAndCompQuantitySettings;
				}
				// On failure the codec's error reports are appended to the notification text, and
				// the method returns false before any database object exists.
				if (!decoder.Decode())                                  // Decoding data from MemoryStream OK? - on data to DB export
				{
					NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.error, Resources.StrLocal.FixMainNotifyCannotExportToDB)
					{
						Description = Resources.StrLocal.FixMainNotifyCannotExportToDBDescription2 + decoder.ErrorReportsToString(),
						DeviceDesc = deviceDesc
					});
					status.Invoke(false);       // Fire DBexport status event - on failed DB export
					return false;
				}

				// Decoding OK:
				int SerNum = 0;
				if (decoder.RecordData.Devices.Count > 0) { SerNum = decoder.RecordData.Devices[0].SerialNumber; }
				DecodingDoneEvent?.Invoke(msxEntries.FileName, SerNum);

				// Zapis do databaze:
				Melvitia.MelvitiaDatabase.Cdb cdb = new Cdb(new MelvitiaDatabase.ConnPars
				{
					ServerType = programSettingsModel.DBConnPars.ServerType,
					Server = programSettingsModel.DBConnPars.Server,
					Database = programSettingsModel.DBConnPars.Database,
					OSAuth = programSettingsModel.DBConnPars.OSAuth,
					User = programSettingsModel.DBConnPars.User,
					Password = programSettingsModel.DBConnPars.Password
				});
				RecordCodecs.RecordData cdbData = decoder.RecordData;
				try
				{
					// Each progress event raised by FullStore goes straight to the progress
					// callback, which already received 0 before decoding.
					MelvitiaDatabaseStorers.CdbDataStorer.FullStore(cdb,
						cdbData,
						msxEntries.DevType,
						msxEntries.FileName,
						(object sender, Melvitia.MelvitiaDatabaseStorers.CdbDataStorer.ProgressEventArgs e) => { progress.Invoke(e.Progress); });  // Fire DBexport progress event

					NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, Resources.StrLocal.FixMainNotifyDataExportedToDB)
					{
						Description = Resources.StrLocal.FixMainNotifyDataExportedToDBDescription,
						DeviceDesc = deviceDesc
					});
					ret = true;
				}
				catch (Exception exc)
				{
					Exceptions.ExcExplorer excExplorer = new Exceptions.ExcExplorer(exc);
					FileLog.Instance.Append(LogTypeEnum.Error, Resources.StrLocal.FixMainLoggingErrorSendDataToDB + excExplorer.FullDebug);
					// The connection is tested after a failed write: a result other than Success
					// is shown by name, while Success means the database was reachable, so the
					// original exception message is shown instead.
					CheckServiceabilityResult checkServiceabilityResult = cdb.CheckServiceability();
					if (checkServiceabilityResult != CheckServiceabilityResult.Success)        // Can't connect to DB for a reason known in advance:
					{
						NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.error, Resources.StrLocal.FixMainNotifyCannotConnectToDB)
						{
							Description = Resources.StrLocal.FixMainNotifyCannotConnectToDBDescription + checkServiceabilityResult.ToString(),
							DeviceDesc = deviceDesc
						});
					}
					else                                // Can't connect to DB for a reason not known in advance:
					{
						NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.error, Resources.StrLocal.FixMainNotifyExportWasNotSuccessful)
						{
							Description = Resources.StrLocal.FixMainNotifyExportWasNotSuccessfulDescription + exc.Message,
							DeviceDesc = deviceDesc
						});
					}
				}

			}
			catch (Exception exc)
			{
				Exceptions.ExcExplorer excExplorer = new Exceptions.ExcExplorer(exc);
				FileLog.Instance.Append(LogTypeEnum.Error, Resources.StrLocal.FixMainLoggingErrorSendDataLoadFromFileToDB + excExplorer.FullDebug);
				NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.error, Resources.StrLocal.FixMainNotifyCannotExportToDB)
				{
					Description = Resources.StrLocal.FixMainNotifyCannotExportToDBDescription4 + exc.Message,
					DeviceDesc = deviceDesc
				});
			}

			// Every path past the start signal ends with a false status; the decode-failure path
			// sends it itself before returning. ret is true only when FullStore returned without
			// throwing.
			status.Invoke(false);// Fire DBexport status event - after DB export

			return ret;
		}
	}
}
