/*
 * Checks that the export-progress dialog view model calls its close action only after every export
 * it was given has stopped sending data. The nested Export stub starts out sending and raises
 * PropertyChanged from End, so the test drives the dialog only through those notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.SpecialBlockingDialogVM;
using Xunit;

namespace MelvitiaTurtle.Tests.TurtleMain
{
    public class CheckExportingDataTests
    {
        /// <summary>
        /// Stub export whose End sets SendingData to false and names that property in
        /// PropertyChanged. Without that event the dialog could not notice the change.
        /// </summary>
        private class Export : ICheckExportingData
        {
            public string Title { get; set; }
            public bool SendingData { get; private set; } = true;
            public int SendingDataProgress { get; set; }
            public event PropertyChangedEventHandler PropertyChanged;

            public void End()
            {
                SendingData = false;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SendingData)));
            }
        }

        [Fact]
        public void TheDialogOfRunningExportsClosesWhenTheLastEnds()
        {
            var first = new Export { Title = "a.msx" };
            var second = new Export { Title = "b.msx" };
            var dialog = new CheckExportingDataDialogVM(new List<ICheckExportingData> { first, second });
            int closed = 0;
            dialog.CloseDialogAction = () => closed++;

            first.End();
            Assert.Equal(0, closed);
            Assert.False(dialog.CheckExportingDataItemVM[0].SendingData);
            second.End();
            Assert.Equal(1, closed);
        }
    }
}
