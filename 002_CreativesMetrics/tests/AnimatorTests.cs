using System;
using System.Windows.Forms;
using Creatives.Windows.Metrics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Creatives.Windows.Metrics.Tests
{
    /// <summary>
    /// Animator's jobs, on shown controls..
    /// </summary>
    public class AnimatorTests
    {
        [Fact]
        public void AnimateChecksItsArguments()
        {
            var panel = new Panel { Left = 5 };
            var animation = new IntAnimation { From = 5, To = 50, By = 1, Interval = 10, Duration = 0 };
            Assert.Throws<ArgumentNullException>(() => Animator.Animate(null, "Left", animation));
            Assert.Throws<ArgumentNullException>(() => panel.Animate("Left", (IntAnimation)null));
            Assert.Throws<ArgumentException>(() => panel.Animate("", animation));
            Assert.Throws<InvalidOperationException>(() => panel.Animate("Missing", animation));
            Assert.Throws<InvalidOperationException>(() => panel.Animate("Left", new DoubleAnimation()));
            Assert.Throws<InvalidCastException>(() => panel.Animate("Left", new StatelessAnimation()));
            int started = 0;
            animation.Started += (sender, e) => started++;
            panel.Animate("Left", animation);
            animation.Duration = 1000;
            animation.Interval = 0;
            panel.Animate("Left", animation);
            Assert.Equal(0, started);
            Assert.Equal(5, panel.Left);
        }

        /// <summary>
        /// An animation that is no IAnimationState..
        /// </summary>
        class StatelessAnimation : IAnimation<int>
        {
            public bool AutoReset { get; set; }
            public bool AutoReverse { get; set; }
            public int Interval { get; set; }
            public int Duration { get; set; }
            public int By { get; set; }
            public int From { get; set; }
            public int To { get; set; }
            public int GetNewValue(int delta) { return delta; }
            public event AnimationEventHandler<int> Completed { add { } remove { } }
            public event AnimationEventHandler<int> Started { add { } remove { } }
            public event AnimationEventHandler<int> Freezed { add { } remove { } }
        }
    }
}
