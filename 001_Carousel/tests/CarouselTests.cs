/*
 * These xUnit tests drive a Carousel hosted on a real, shown Form and check several things: the
 * row layout, that the Views collection keeps the child controls in step, the viewport limit,
 * activation by click and by next/previous, the View type converter, and disposal. Each test
 * builds its carousel through ShowCarousel. AssertRow checks positions, and Pump runs the message
 * loop until an animation or relayout has finished. The assembly attribute turns off parallel
 * runs, so no two tests pump the one UI message queue at the same time.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Creatives.Windows.Controls;
using Xunit;
using View = Creatives.Windows.Controls.View;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Creatives.Windows.Controls.Tests
{
    /// <summary>
    /// Tests of the Carousel, on a shown Form..
    /// </summary>
    public class CarouselTests
    {
        #region Layout and views

        [Fact]
        public void LaysOutViewsInARowWithTheMiddleOneActiveAndTaller()
        {
            // With five views and the default viewport, the middle view (index 2) is expected to
            // start active.
            using (Form form = ShowCarousel(5, out var carousel))
            {
                View[] views = carousel.Views.Cast<View>().ToArray();
                Assert.Same(views[2], carousel.ActiveView);
                AssertRow(carousel, views);
                int width = views[0].Width;
                // Widening the form must resize the views, so Pump waits until the first view's
                // width changes and then checks the row rule again at the new size.
                form.Width += 100;
                Pump(() => views[0].Width != width);
                AssertRow(carousel, views);
            }
        }

        [Fact]
        public void ViewsCollectionKeepsTheChildControlsInStep()
        {
            using (ShowCarousel(3, out var carousel))
            {
                // Add rejects null and returns the new index, which is 3 after three views. Add,
                // Remove and Clear must each be mirrored in carousel.Controls.
                Assert.Throws<ArgumentNullException>(() => carousel.Views.Add(null));
                var view = new View();
                Assert.Equal(3, carousel.Views.Add(view));
                Assert.Same(view, carousel.Views[3]);
                Assert.True(carousel.Views.Contains(view));
                Assert.Contains(view, carousel.Controls.Cast<Control>());
                AssertRow(carousel, carousel.Views.Cast<View>().ToArray());
                carousel.Views.Remove(view);
                Assert.False(carousel.Views.Contains(view));
                Assert.DoesNotContain(view, carousel.Controls.Cast<Control>());
                AssertRow(carousel, carousel.Views.Cast<View>().ToArray());
                carousel.Views.Clear();
                Assert.Empty(carousel.Controls);
            }
        }

        [Fact]
        public void ViewPortShowsAtMostItsCountOfViews()
        {
            // With a viewport of 3 over 5 views, index 1 is the active middle of the visible
            // three, and view 3 must start at or past the right edge.
            using (ShowCarousel(5, out var carousel, 3))
            {
                Assert.Same(carousel.Views[1], carousel.ActiveView);
                Assert.True(carousel.Views[2].Right <= carousel.ClientSize.Width);
                Assert.True(carousel.Views[3].Left >= carousel.ClientSize.Width);
            }
            // A viewport of 6 with only 2 views is reported as 2. View 0 is active and 20 px
            // taller, and both views fit inside the client area.
            using (ShowCarousel(2, out var carousel, 6))
            {
                Assert.Equal(2, carousel.ViewPortItemsCount);
                Assert.Same(carousel.Views[0], carousel.ActiveView);
                Assert.Equal(carousel.Views[1].Height + 20, carousel.Views[0].Height);
                Assert.True(carousel.Views[1].Right <= carousel.ClientSize.Width);
            }
        }

        #endregion

        #region Activation

        [Fact]
        public void ClickOnAViewSlidesItIntoTheActiveSlot()
        {
            using (ShowCarousel(5, out var carousel))
            {
                View[] views = carousel.Views.Cast<View>().ToArray();
                // Builds a message for view 4's handle and hands it straight to View's non-public
                // WndProc by reflection, so the click path runs without real mouse input.
                var down = new object[] { Message.Create(views[4].Handle, 0x0201, IntPtr.Zero, IntPtr.Zero) };
                typeof(View).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(views[4], down);
                // The slide has already started when WndProc returns, before any events are
                // pumped.
                Assert.True(carousel.IsAnimating);
                Pump(() => !carousel.IsAnimating);
                Assert.Same(views[4], carousel.ActiveView);
                // Moving view 4 into the middle slot rotates the row by two: 2, 3, 4, 0, 1.
                AssertRow(carousel, views[2], views[3], views[4], views[0], views[1]);
            }
        }

        [Fact]
        public void ActivateNextAndPreviousMoveOneViewEachWay()
        {
            using (ShowCarousel(5, out var carousel))
            {
                View[] views = carousel.Views.Cast<View>().ToArray();
                // ActiveView changes at once, before the animation ends. The row then rotates by
                // one, so views[3] sits in slot 2: 1, 2, 3, 4, 0.
                carousel.ActivateNext();
                Assert.Same(views[3], carousel.ActiveView);
                Pump(() => !carousel.IsAnimating);
                AssertRow(carousel, views[1], views[2], views[3], views[4], views[0]);
                carousel.ActivatePrevious();
                Assert.Same(views[2], carousel.ActiveView);
                Pump(() => !carousel.IsAnimating);
                AssertRow(carousel, views);
            }
            // With two views the first one starts active, so ActivatePrevious has to wrap around
            // to the last view.
            using (ShowCarousel(2, out var carousel))
            {
                carousel.ActivatePrevious();
                Assert.Same(carousel.Views[1], carousel.ActiveView);
            }
        }

        #endregion

        #region Designer and dispose

        [Fact]
        public void ViewTypeConverterDescribesTheParameterlessConstructor()
        {
            // The converter must describe a View as a call to its parameterless constructor, and
            // invoking that descriptor must yield a new View.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(View));
            Assert.True(converter.CanConvertTo(typeof(InstanceDescriptor)));
            var descriptor = (InstanceDescriptor)converter.ConvertTo(new View(), typeof(InstanceDescriptor));
            Assert.Equal(typeof(View).GetConstructor(Type.EmptyTypes), descriptor.MemberInfo);
            Assert.IsType<View>(descriptor.Invoke());
        }

        [Fact]
        public void DisposeDisposesAndEmptiesTheViews()
        {
            using (ShowCarousel(3, out var carousel))
            {
                View[] views = carousel.Views.Cast<View>().ToArray();
                // The views are captured before Dispose, because Views is empty afterwards. The
                // using block then disposes the form, which disposes the carousel a second time.
                carousel.Dispose();
                Assert.Empty(carousel.Views);
                Assert.All(views, view => Assert.True(view.IsDisposed));
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Shows a Form hosting a Carousel of the given number of views..
        /// </summary>
        static Form ShowCarousel(int count, out Carousel carousel, int viewPortItemsCount = 0)
        {
            // A viewPortItemsCount of 0 is the default and leaves the viewport size to the
            // carousel.
            carousel = new Carousel { Dock = DockStyle.Fill, ViewPortItemsCount = viewPortItemsCount };
            for (int i = 0; i < count; i++)
            {
                carousel.Views.Add(new View());
            }
            // A fixed client size keeps the layout numbers the same on every run.
            var form = new Form { ClientSize = new Size(620, 200) };
            form.Controls.Add(carousel);
            form.Show();
            // The form is shown and events are pumped once, so handles and the first layout exist
            // before any test reads positions.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Asserts that the views stand left to right in this order, evenly spaced, the active one 20 px taller..
        /// </summary>
        static void AssertRow(Carousel carousel, params View[] order)
        {
            for (int i = 0; i < order.Length; i++)
            {
                // Slot i must start at ViewMargin + i * (width + ViewOffset). For example, with
                // margin 10, width 100 and offset 20, slot 2 starts at 10 + 2 * 120 = 250.
                Assert.Equal(carousel.ViewMargin + i * (order[0].Width + carousel.ViewOffset), order[i].Left);
                Assert.Equal(order[0].Width, order[i].Width);
                // Every view except the active one must be exactly 20 px shorter than the active
                // view.
                Assert.Equal(carousel.ActiveView.Height - (order[i] == carousel.ActiveView ? 0 : 20), order[i].Height);
            }
        }

        /// <summary>
        /// Pumps events until the condition holds..
        /// </summary>
        static void Pump(Func<bool> condition)
        {
            // A 60-second cap turns a stuck animation into a failed assertion instead of a hung
            // test run.
            DateTime timeout = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                Assert.True(DateTime.Now < timeout, "timed out");
                Application.DoEvents();
                // The short sleep lets timer intervals pass without spinning the CPU between
                // pumps.
                Thread.Sleep(5);
            }
        }

        #endregion
    }
}
