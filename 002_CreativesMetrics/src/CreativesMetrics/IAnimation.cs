namespace Creatives.Windows.Metrics
{
    /// <summary>
    /// This interface must be implemented by classes that will 
    /// animate targeted properties..
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IAnimation<T>
    {
        /// <summary>
        /// Gets or sets the auto reset.
        /// </summary>
        /// <value>The auto reset.</value>
        bool AutoReset { get; set; }

        /// <summary>
        /// Gets or sets the auto reverse.
        /// </summary>
        /// <value>The auto reverse.</value>
        bool AutoReverse { get; set; }

        /// <summary>
        /// Gets or sets the interval.
        /// </summary>
        /// <value>The interval.</value>
        int Interval { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        /// <value>The duration.</value>
        int Duration { get; set; }

        /// <summary>
        /// Gets or sets the by.
        /// </summary>
        /// <value>The by.</value>
        T By { get; set; }

        /// <summary>
        /// Gets or sets from.
        /// </summary>
        /// <value>From.</value>
        T From { get; set; }

        /// <summary>
        /// Gets or sets to.
        /// </summary>
        /// <value>To.</value>
        T To { get; set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <param name="delta">The delta.</param>
        /// <returns></returns>
        T GetNewValue(int delta);

        /// <summary>
        /// Occurs when [completed].
        /// </summary>
        event AnimationEventHandler<T> Completed;

        /// <summary>
        /// Occurs when [started].
        /// </summary>
        event AnimationEventHandler<T> Started;

        /// <summary>
        /// Occurs when [freezed].
        /// </summary>
        event AnimationEventHandler<T> Freezed;
    }
}
