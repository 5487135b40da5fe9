/*
 * Appends timestamped log text to a file, with optional rotation by size. Each Append formats the
 * message with Log.FormatWithDatetime and skips blank messages. When a size cap was given, an
 * oversized file is first moved aside to a single backup with a Temp.txt extension. The file is
 * opened and closed on every call, so it may be deleted or moved between calls.
 */
using System.IO;//File, StreamWriter, Stream, IFormatter?,
using System;//Exception, File?, Directory?,
using Melvitia.ServiceUtils.Resources;

namespace Melvitia.ServiceUtils
{
   public class FileLogger : ILogger
   {
      private string fileName;
      private bool isControlFileSize;
      private ushort maxFileSizeMB;

      public FileLogger (string fileName)
      {
         this.fileName = fileName;
         isControlFileSize = false;
      }

      /// <summary>
      /// Zero is raised to 1, so a capped logger always rotates at one MB or more.
      /// </summary>
      public FileLogger (string fileName, ushort maxFileSizeMB)
      {
         this.fileName = fileName;
         isControlFileSize = true;

         if (maxFileSizeMB == 0)
         {
            //Changes 0 to 1. It can not be configured to 0.
            this.maxFileSizeMB = 1;
         }
         else
            this.maxFileSizeMB = maxFileSizeMB;
      }

      public void Append (LogTypeEnum type, string msg)
      {
         var sb = Log.FormatWithDatetime(type, msg);
         if (sb == null)
            return;

         if (isControlFileSize)
         {
            if (File.Exists(fileName))
            {
               FileInfo fi = new FileInfo(fileName);

               // This uses integer division by 1,000,000. With a 2 MB cap, 2,500,000 bytes gives 2
               // and rotates, while 1,999,999 gives 1 and does not.
               if (fi.Length/1000000 >= maxFileSizeMB)
               {
                  string fileNameTemp =
                     Path.ChangeExtension(fileName, Constants.StrConst.FixTempFileName);

                  // Any older backup is deleted first, because File.Move fails when the target
                  // exists.
                  if (File.Exists(fileNameTemp))
                  {
                     File.Delete(fileNameTemp);
                  }
                  File.Move(fileName, fileNameTemp);

                  if (File.Exists(fileName))
                  {
                     File.Delete(fileName);
                  }
               }
            }
         }

         // OpenOrCreate followed by a seek to the end appends, and recreates the file after a
         // rotation.
         using (var file = new FileStream (fileName, FileMode.OpenOrCreate, FileAccess.Write))
         {
            file.Seek (0, SeekOrigin.End);
            using (var sw = new StreamWriter (file))
            {
               sw.Write (sb.ToString());
            }
         }//file and sw are CloseAndDisposed as we leave using statements
      }//Append

      #region DEBUG
      public string ToDebugString ()
      {
         return StrLocal.FixServUtilsDebugFileLogger + fileName;
      }
      #endregion
   }
}
