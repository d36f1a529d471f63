namespace Creatives.Windows.Metrics
{
    /// <summary>
    /// Integer Typed Animation Implementation
    /// </summary>
    public class IntAnimation : IAnimation<int>, IAnimationState
    {
        /// <summary>
        /// Underlying EventHandlers
        /// </summary>
        public event AnimationEventHandler<int> _completed, _started, _freezed;

        /// <summary>
        /// Gets or sets a value indicating whether [auto reset].
        /// </summary>
        /// <value><c>true</c> if [auto reset]; otherwise, <c>false</c>.</value>
        public bool AutoReset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [auto reverse].
        /// </summary>
        /// <value><c>true</c> if [auto reverse]; otherwise, <c>false</c>.</value>
        public bool AutoReverse { get; set; }

        /// <summary>
        /// Gets or sets from.
        /// </summary>
        /// <value>From.</value>
        public int From { get; set; }

        /// <summary>
        /// Gets or sets to.
        /// </summary>
        /// <value>To.</value>
        public int To { get; set; }

        /// <summary>
        /// Gets or sets the by.
        /// </summary>
        /// <value>The by.</value>
        public int By { get; set; }

        /// <summary>
        /// Gets the interval.
        /// </summary>
        /// <value>The interval.</value>
        public int Interval { get; set; }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public int Duration { get; set; }

        /// <summary>
        /// Occurs when [completed].
        /// </summary>
        public event AnimationEventHandler<int> Completed
        {
            // Completed and _completed share one delegate list, so subscribing through either name
            // receives the same raises.
            add { _completed += value; }
            remove { _completed -= value; }
        }

        /// <summary>
        /// Occurs when [started].
        /// </summary>
        public event AnimationEventHandler<int> Started
        {
            add { _started += value; }
            remove { _started -= value; }
        }

        /// <summary>
        /// Occurs when [freezed].
        /// </summary>
        public event AnimationEventHandler<int> Freezed
        {
            add { _freezed += value; }
            remove { _freezed -= value; }
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <param name="delta">The delta.</param>
        /// <returns>New value for step <paramref name="delta"/></returns>
        public int GetNewValue(int delta)
        {
            // Same rules as DoubleAnimation but in int arithmetic. For From 10, To 50, By 4 and
            // delta 3, forward gives 22 and reversed gives 38. For From 50, To 10, forward gives
            // 38 and reversed gives 22.
            int value = 0;

            if (To > From)
            {
                value = ((IAnimationState)this)
                    .IsReversed ? To - (delta*By) : From + (delta*By);
            }
            else
            {
                // To equal to From also lands here. The product delta*By wraps on overflow unless
                // built with checked arithmetic. Nothing limits the result to the From–To range.
                value = ((IAnimationState)this)
                    .IsReversed ? To + (delta*By) : From - (delta*By);
            }

            return value;
        }

        #region IAnimationState Members

        /// <summary>
        /// Explicit implementations keep the run flags off the public surface; Animator sets them
        /// through the interface.
        /// </summary>
        bool IAnimationState.IsReversed { get; set; }

        bool IAnimationState.IsFreezed { get; set; }

        bool IAnimationState.IsStoped { get; set; }

        #endregion

        #region IAnimationState Members

        /// <summary>
        /// Raises the started.
        /// </summary>
        /// <param name="target">The target.</param>
        public void RaiseStarted(object target)
        {
            // The delegate is null when nobody has subscribed. The sender is the target, and this
            // animation travels in the args.
            if (_started != null)
            {
                _started(target, new AnimationEventArgs<int>(this));
            }
        }

        /// <summary>
        /// Raises the completed.
        /// </summary>
        /// <param name="target">The target.</param>
        public void RaiseCompleted(object target)
        {
            // Called from either timer handler. When the target is not ISynchronizeInvoke,
            // handlers may run on a thread-pool thread.
            if (_completed != null)
            {
                _completed(target, new AnimationEventArgs<int>(this));
            }
        }

        /// <summary>
        /// Raises the freezed.
        /// </summary>
        /// <param name="target">The target.</param>
        public void RaiseFreezed(object target)
        {
            if (_freezed != null)
            {
                _freezed(target, new AnimationEventArgs<int>(this));
            }
        }

        #endregion
    }
}
