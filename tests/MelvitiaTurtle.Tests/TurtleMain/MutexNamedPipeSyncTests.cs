/*
 * Sends a string from the client to the named-pipe server singleton and checks that it arrives
 * unchanged. The handler is subscribed and the server started before the client sends, and the
 * test waits up to 30 seconds for the handler's signal. The finally block unsubscribes and stops
 * the process-wide server so later tests find it idle.
 */
using System.Threading;
using Melvitia.Turtle.Main.Helpers;
using Xunit;

namespace MelvitiaTurtle.Tests.TurtleMain
{
    public class MutexNamedPipeSyncTests
    {
        [Fact]
        public void ASecondCopysFileReachesTheRunningCopy()
        {
            string received = null;
            var done = new ManualResetEventSlim();
            Mutex_NamedPipe_Sync_Server.MutexMessageEventHandler handler = (sender, e) => { received = e.Message; done.Set(); };
            Mutex_NamedPipe_Sync_Server.Instance.NewMutexMessageEvent += handler;
            Mutex_NamedPipe_Sync_Server.Instance.Start();
            try
            {
                Mutex_NamedPipe_Sync_Client.SendString("/data/records.msx");

                Assert.True(done.Wait(30000));
                Assert.Equal("/data/records.msx", received);
            }
            finally
            {
                Mutex_NamedPipe_Sync_Server.Instance.NewMutexMessageEvent -= handler;
                Mutex_NamedPipe_Sync_Server.Instance.Stop();
            }
        }
    }
}
