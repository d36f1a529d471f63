namespace Creatives.Windows.Metrics
{
    /// <summary>
    /// Custom Timer Animation State Object
    /// </summary>
    internal interface IAnimationState
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is reversed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is reversed; otherwise, <c>false</c>.
        /// </value>
        bool IsReversed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is freezed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is freezed; otherwise, <c>false</c>.
        /// </value>
        bool IsFreezed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is stoped.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is stoped; otherwise, <c>false</c>.
        /// </value>
        bool IsStoped { get; set; }

        /// <summary>
        /// Raises the started.
        /// </summary>
        /// <param name="target">The target.</param>
        void RaiseStarted(object target);

        /// <summary>
        /// Raises the completed.
        /// </summary>
        /// <param name="target">The target.</param>
        void RaiseCompleted(object target);

        /// <summary>
        /// Raises the freezed.
        /// </summary>
        /// <param name="target">The target.</param>
        void RaiseFreezed(object target);
    }
}
