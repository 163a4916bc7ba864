/*
 * Checks two shared helpers. ActionSingleChildForm leaves the given form as the only visible MDI
 * child of the container. The timestamp helpers count from ClsCommon.dtStartTime.
 */
using System;
using System.Windows.Forms;
using Boundary.BRATANIA;
using Boundary.DORREVIK;
using DBAccess.BRATANIA;
using Xunit;

namespace SCANER.Tests
{
    public class SharedLibraryTests
    {
        [Fact]
        public void SingleChildFormOpensAndClosesTheOthers()
        {
            using (Form main = new Form { IsMdiContainer = true })
            {
                main.Show();
                Form other = new Form { MdiParent = main };
                other.Show();

                AboutUS about = new AboutUS();
                ClsFormProcess1.ActionSingleChildForm(main, about);
                Assert.Same(main, about.MdiParent);
                Assert.True(about.Visible);
                // Showing AboutUS disposes the child that was already open.
                Assert.True(other.IsDisposed);

                Form later = new Form { MdiParent = main };
                later.Show();
                ClsFormProcess1.ActionSingleChildForm(main, new AboutUS());     // open already, with a child after it
                // When an AboutUS is already open, the second call does not add the new one, and
                // it closes the child shown after it, so only the first AboutUS remains.
                Assert.Equal(new Form[] { about }, main.MdiChildren);
            }
        }

        [Fact]
        public void MillisecondTimestampKeepsTheMilliseconds()
        {
            DateTime t = ClsCommon.dtStartTime.AddSeconds(1700000000);
            Assert.Equal(1700000000L, ClsCommon.GetTimeSeconds(t));
            // Adding 250 ms to 1,700,000,000 s after dtStartTime gives 1,700,000,000 × 1000 + 250
            // = 1,700,000,000,250 ms.
            Assert.Equal(1700000000250L, ClsCommon.GetTimeMilliSeconds(t.AddMilliseconds(250)));
        }
    }
}
