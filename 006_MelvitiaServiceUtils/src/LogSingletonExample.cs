namespace Melvitia.ServiceUtils
{
   // An example of a singleton Log object
   public class LogSingletonExample : Log
   {
      /// <summary>
      /// The volatile field lets the unlocked first check see a fully built instance.
      /// </summary>
      static object oLock = new object();
      private static volatile LogSingletonExample instance;
      public static LogSingletonExample Instance
      {
         get
         {
            // Note: the double-check is used for performance
            if (instance == null)
               lock(oLock)
                  if (instance == null)
                     instance = new LogSingletonExample();
            return instance;
         }
      }

      /// <summary>
      /// Static shortcut so callers need not reach Instance themselves.
      /// </summary>
      public static void Append (LogTypeEnum type, string msg)
      {
         Instance.InternalAppend(type, msg);
      }
   }
}
