/*
 * Checks that resource strings and bitmaps load through their generated accessor classes. Three
 * strings must be non-empty, and two images must have a positive size, each bitmap being disposed
 * by its using block after the check.
 */
using Vision.Resources.DocumentTemplates;
using Vision.Resources.EntityManager;
using Xunit;

namespace MelvitiaTurtle.Tests.VisionResources
{
    public class ResourceTests
    {
        [Fact]
        public void StringsAndBitmapsLoadThroughTheirDesignerClasses()
        {
            Assert.False(string.IsNullOrEmpty(TxtRsrc.BrowseButton));
            Assert.False(string.IsNullOrEmpty(Wizard.NoOptionSelected));
            Assert.False(string.IsNullOrEmpty(Nodes.CWorkflowEventsNode_Forms));

            using (var bitmap = Images.Word)
                Assert.True(bitmap.Width > 0);
            using (var bitmap = Nodes.Entity)
                Assert.True(bitmap.Height > 0);
        }
    }
}
