/*
 * These xUnit tests cover the Animator methods, which step a named property of a control or form
 * from From toward To by By every Interval, using an IntAnimation or a DoubleAnimation. Each test
 * shows a Form holding a Panel through ShowPanel, starts a run with Animate, and then pumps the
 * message loop until the Started or Completed events or the property itself show the effect. They
 * also cover AutoReverse, AutoReset, Freeze, Resume and Stop, the entries a run adds to
 * Animator.StrongRefHolder, and the argument checks. Parallel runs are turned off, so only one
 * test at a time pumps the shared UI queue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Creatives.Windows.Metrics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Creatives.Windows.Metrics.Tests
{
    /// <summary>
    /// Tests of the Animator, on shown controls..
    /// </summary>
    public class AnimatorTests
    {
        #region Animate

        [Fact]
        public void IntAnimationMovesAnIntPropertyFromFromTowardTo()
        {
            using (ShowPanel(out Panel panel))
            {
                // Started must fire inside Animate with the panel as sender, while Left is still
                // 0. Completed must arrive later on the test's own thread, with the panel as
                // sender.
                var animation = new IntAnimation { From = 10, To = 300, By = 2, Interval = 10, Duration = 500 };
                object started = null, completed = null;
                Thread completedOn = null;
                animation.Started += (sender, e) => started = sender;
                animation.Completed += (sender, e) => { completed = sender; completedOn = Thread.CurrentThread; };
                panel.Animate("Left", animation);
                Assert.Same(panel, started);
                Assert.Equal(0, panel.Left);
                Pump(() => completed != null);
                Assert.Same(panel, completed);
                Assert.Same(Thread.CurrentThread, completedOn);
                // The range only demands progress past From (10), not arrival at To within the 500
                // ms Duration.
                Assert.InRange(panel.Left, 11, 300);
            }
        }

        [Fact]
        public void DoubleAnimationMovesAFormsOpacity()
        {
            using (Form form = ShowPanel(out Panel panel))
            {
                // A double property moves the same way: Opacity goes up from 0.2 by 0.01, and the
                // result only has to pass one step.
                var animation = new DoubleAnimation { From = 0.2, To = 1, By = 0.01, Interval = 10, Duration = 500 };
                object completed = null;
                animation.Completed += (sender, e) => completed = sender;
                form.Animate("Opacity", animation);
                Pump(() => completed != null);
                Assert.Same(form, completed);
                Assert.InRange(form.Opacity, 0.21, 1);
            }
        }

        [Fact]
        public void AutoReverseRunsBackAndAutoResetStartsAgain()
        {
            using (ShowPanel(out Panel panel))
            {
                var lefts = new List<int>();
                // Every Left the panel takes is recorded, so the test can read the shape of the
                // whole run afterwards.
                panel.LocationChanged += (sender, e) => lefts.Add(panel.Left);
                var reverse = new IntAnimation { From = 10, To = 300, By = 2, Interval = 10, Duration = 300, AutoReverse = true };
                bool completed = false;
                reverse.Completed += (sender, e) => completed = true;
                panel.Animate("Left", reverse);
                Pump(() => completed);
                // AutoReverse shows up as a peak above From followed by at least one lower value.
                int top = lefts.IndexOf(lefts.Max());
                Assert.True(lefts[top] > 10);
                Assert.True(lefts.Skip(top).Min() < lefts[top]);
                lefts.Clear();
                var reset = new IntAnimation { From = 10, To = 300, By = 2, Interval = 10, Duration = 300, AutoReset = true };
                panel.Animate("Left", reset);
                // AutoReset shows up as Left coming back to From (10) after at least three moves,
                // and the run is then stopped explicitly.
                Pump(() => lefts.Count > 2 && lefts.Last() == 10);
                panel.Stop(reset);
                // Here Interval (1000) is far longer than Duration (20), and Stop comes before any
                // tick; Completed must still fire once events are pumped.
                var stopped = new IntAnimation { From = 10, To = 300, By = 2, Interval = 1000, Duration = 20, AutoReset = true };
                completed = false;
                stopped.Completed += (sender, e) => completed = true;
                panel.Animate("Left", stopped);
                panel.Stop(stopped);
                Pump(() => completed);
            }
        }

        [Fact]
        public void FreezeHoldsResumeMovesOnAndStopEnds()
        {
            using (ShowPanel(out Panel panel))
            {
                // With 3000 steps over 60 seconds, the run cannot end by itself while the test is
                // running.
                var animation = new IntAnimation { From = 0, To = 3000, By = 1, Interval = 10, Duration = 60000 };
                var freezed = new List<object>();
                animation.Freezed += (sender, e) => freezed.Add(sender);
                int completed = 0;
                animation.Completed += (sender, e) => completed++;
                // Snapshots the StrongRefHolder keys before Animate, so that the difference
                // afterwards is exactly what this run added.
                var held = Animator.StrongRefHolder.Keys.Cast<object>().ToList();
                panel.Animate("Left", animation);
                var timers = Animator.StrongRefHolder.Keys.Cast<object>().Except(held).ToList();
                Pump(() => panel.Left > 2);
                // Freeze raises Freezed once with the panel as sender, and Left must then stay
                // put.
                panel.Freeze(animation);
                Assert.Equal(new object[] { panel }, freezed);
                AssertHolds(panel);
                // After Resume, Left must grow again past the value it was frozen at.
                panel.Resume(animation);
                int left = panel.Left;
                Pump(() => panel.Left > left);
                // Stop must raise Completed exactly once, keep Left still, and remove every
                // StrongRefHolder entry that this run added.
                panel.Stop(animation);
                Pump(() => completed > 0);
                AssertHolds(panel);
                Assert.Equal(1, completed);
                Assert.DoesNotContain(timers, Animator.StrongRefHolder.ContainsKey);
            }
        }

        #endregion

        #region Checks

        [Fact]
        public void AnimateChecksItsArguments()
        {
            // The panel is never shown; these checks need no handle or message loop.
            var panel = new Panel { Left = 5 };
            var animation = new IntAnimation { From = 5, To = 50, By = 1, Interval = 10, Duration = 0 };
            // The checks expect a null target or null animation to throw ArgumentNullException and
            // an empty name to throw ArgumentException. A missing property or a DoubleAnimation on
            // the int Left must throw InvalidOperationException, and an animation that is not an
            // IAnimationState must throw InvalidCastException.
            Assert.Throws<ArgumentNullException>(() => Animator.Animate(null, "Left", animation));
            Assert.Throws<ArgumentNullException>(() => panel.Animate("Left", (IntAnimation)null));
            Assert.Throws<ArgumentException>(() => panel.Animate("", animation));
            Assert.Throws<InvalidOperationException>(() => panel.Animate("Missing", animation));
            Assert.Throws<InvalidOperationException>(() => panel.Animate("Left", new DoubleAnimation()));
            Assert.Throws<InvalidCastException>(() => panel.Animate("Left", new StatelessAnimation()));
            int started = 0;
            animation.Started += (sender, e) => started++;
            // Duration 0, and then Interval 0, must each make Animate return without raising
            // Started and leave Left at 5.
            panel.Animate("Left", animation);
            animation.Duration = 1000;
            animation.Interval = 0;
            panel.Animate("Left", animation);
            Assert.Equal(0, started);
            Assert.Equal(5, panel.Left);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Shows a Form hosting a Panel at the left edge..
        /// </summary>
        static Form ShowPanel(out Panel panel)
        {
            panel = new Panel { Bounds = new Rectangle(0, 0, 50, 50) };
            var form = new Form { ClientSize = new Size(400, 100) };
            form.Controls.Add(panel);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Asserts that the panel's Left, once a tick has passed, holds while events are pumped for a while..
        /// </summary>
        static void AssertHolds(Panel panel)
        {
            int left = 0;
            // Sixty rounds of pumping with 5 ms sleeps are run. Rounds 0 to 20 are not checked,
            // which lets a tick already under way land; from then on every reading must equal the
            // one before it.
            for (int i = 0; i < 60; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
                Assert.True(i <= 20 || left == panel.Left);
                left = panel.Left;
            }
        }

        /// <summary>
        /// Pumps events until the condition holds..
        /// </summary>
        static void Pump(Func<bool> condition)
        {
            DateTime timeout = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                Assert.True(DateTime.Now < timeout, "timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// An animation that is no IAnimationState..
        /// </summary>
        class StatelessAnimation : IAnimation<int>
        {
            /// <summary>
            /// Implements only IAnimation&lt;int&gt;, with accessors that drop every handler, so
            /// Animate has a well-formed object that still lacks the IAnimationState side.
            /// </summary>
            public bool AutoReset { get; set; }
            public bool AutoReverse { get; set; }
            public int Interval { get; set; }
            public int Duration { get; set; }
            public int By { get; set; }
            public int From { get; set; }
            public int To { get; set; }
            /// <summary>
            /// Returns its input unchanged; Animate is expected to throw before this is ever
            /// called.
            /// </summary>
            public int GetNewValue(int delta) { return delta; }
            public event AnimationEventHandler<int> Completed { add { } remove { } }
            public event AnimationEventHandler<int> Started { add { } remove { } }
            public event AnimationEventHandler<int> Freezed { add { } remove { } }
        }

        #endregion
    }
}
