using System;

namespace Creatives.Windows.Metrics
{
    /// <summary>
    /// Handlers Animation Events
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public delegate void AnimationEventHandler<T>(object sender, AnimationEventArgs<T> e);

    /// <summary>
    /// Holds Animation EVents
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AnimationEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Animation
        /// </summary>
        IAnimation<T> _animation;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationEventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="animation">The animation.</param>
        public AnimationEventArgs(IAnimation<T> animation)
        {
            // Stored as given without a null check. All handlers of one raise receive this same
            // instance.
            _animation = animation;
        }

        /// <summary>
        /// Gets or sets the animation.
        /// </summary>
        /// <value>The animation.</value>
        public IAnimation<T> Animation
        {
            get { return _animation; }
            // Settable, so a handler can change the animation that later handlers of the same
            // raise will see.
            set { _animation = value; }
        }
    }
}
