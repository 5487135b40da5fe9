/*
 * Handles the command-line switches of a Windows service executable. It installs or uninstalls the
 * service through ManagedInstallerClass, or runs caller-supplied actions to create or delete its
 * event log. Both methods join all arguments into one string with no separator and compare it with
 * four fixed spellings per action. Unmatched or empty arguments do nothing.
 */
using System;
using System.Configuration.Install;//ManagedInstallerClass

using Melvitia.ServiceUtils.Constants;

namespace Melvitia.ServiceUtils
{
   public static class ServiceHelper
   {
      public static void InstallUninstallService
      (
         string imagePath,
         string [] args,
         Action afterInstall,
         Action afterUninstall
      )
      {
         // For example, {"-i"} gives "-i" and installs, while {"-i", "x"} gives "-ix" and matches
         // nothing. A null array makes string.Concat throw.
         var param = string.Concat(args);

         if
         (
            param.Equals (StrConst.FixInstallParam1) ||
            param.Equals (StrConst.FixInstallParam2) ||
            param.Equals (StrConst.FixInstallParam3) ||
            param.Equals (StrConst.FixInstallParam4)
         )
         {
            // Works like running installutil on imagePath. afterInstall runs only if this call
            // returns without throwing.
            ManagedInstallerClass.InstallHelper (new string [] {imagePath});

            if (afterInstall != null)
               afterInstall();
         }
         else
         if
         (
            param.Equals (StrConst.FixUninstallParam1) ||
            param.Equals (StrConst.FixUninstallParam2) ||
            param.Equals (StrConst.FixUninstallParam3) ||
            param.Equals (StrConst.FixUninstallParam4)
         )
         {
            // The leading "/u" switch tells the installer to uninstall instead.
            ManagedInstallerClass.InstallHelper (new string [] {StrConst.FixUninstallParam4, imagePath});

            if (afterUninstall != null)
               afterUninstall();
         }
      }

      public static void CreateDeleteEventLog
      (
         string [] args,
         Action createEventLog,
         Action deleteEventLog
      )
      {
         // The arguments are joined as in InstallUninstallService, so the matching rules are the
         // same.
         var param = string.Concat(args);

         if
         (
            param.Equals (StrConst.FixCreateEventLogParam1) ||
            param.Equals (StrConst.FixCreateEventLogParam2) ||
            param.Equals (StrConst.FixCreateEventLogParam3) ||
            param.Equals (StrConst.FixCreateEventLogParam4)
         )
         {
            if (createEventLog != null)
               createEventLog();
         }
         else
         if
         (
            param.Equals (StrConst.FixDeleteEventLogParam1) ||
            param.Equals (StrConst.FixDeleteEventLogParam2) ||
            param.Equals (StrConst.FixDeleteEventLogParam3) ||
            param.Equals (StrConst.FixDeleteEventLogParam4)
         )
         {
            if (deleteEventLog != null)
               deleteEventLog();
         }
      }
   }
}
