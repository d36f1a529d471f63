/*
 * Animates a property by reflection: Animate checks the target and animation, then starts two
 * timers per call, a Windows Forms timer that writes a new value every Interval and a
 * System.Timers timer that fires once per Duration pass. Both timers read and write the flags the
 * animation exposes through IAnimationState, so Freeze, Resume and Stop affect a running animation
 * only by setting those flags. The timers are held in a static table while they run and are
 * removed when the animation completes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using WinTimer = System.Windows.Forms.Timer;
using SysTimer = System.Timers.Timer;

namespace Creatives.Windows.Metrics
{
    /// <summary>
    /// Contains all basic logic of animation
    /// </summary>
    public static class Animator
    {
        /// <summary>
        /// Strong reference holder
        /// </summary>
        internal static Hashtable StrongRefHolder = new Hashtable();

        /// <summary>
        /// Animates the specified target.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target">The target.</param>
        /// <param name="property">The property.</param>
        /// <param name="animation">The animation.</param>
        public static void Animate<T>(this object target, string property, IAnimation<T> animation)

        {
            #region Property Checks..

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            if (string.IsNullOrEmpty(property))
            {
                throw new ArgumentException("property");
            }

            // A match needs a public property with this exact name and of type T, so an
            // IntAnimation cannot drive a double property.
            if (!ValidateAnimation(target, property, typeof (T)))
            {
                throw new InvalidOperationException(
                    "Cannot apply this animation on the target property!");
            }

            // The timers keep their run state in IAnimationState, so an animation without it is
            // rejected here.
            var state = animation as IAnimationState;

            if (state == null)
            {
                throw new InvalidCastException(
                    "Animation object must implement IAnimationState");
            }

            // A zero or negative Duration or Interval returns silently, so no timers start and no
            // Started event is raised.
            if (animation.Duration <=0 || animation.Interval <=0)
            {
                return;
            }

            #endregion

            #region Private Values..

            // A Windows Forms timer raises Tick through the message loop of the thread that
            // started it.
            var animSteps = new WinTimer(); 
            animSteps.Interval = animation.Interval;

            var animDuration = new SysTimer();
            animDuration.AutoReset = animation.AutoReset;
            animDuration.Interval = animation.Duration;
            // When the target is a control, Elapsed is marshalled onto its thread; for any other
            // target this is null and Elapsed runs on a thread pool thread.
            animDuration.SynchronizingObject = target as ISynchronizeInvoke;

            // Clearing the flags lets an animation object left stopped or frozen by an earlier run
            // start again.
            state.IsReversed = state.IsFreezed = state.IsStoped = false;

            var pInfo = GetPInfo(target, property, typeof(T));

            // Tick increments delta before using it, so the first value written is for step 0. For
            // From 0, To 100, By 10, the ticks write 0, 10, 20 and so on.
            int delta = -1;

            #endregion

            #region Event Connection

            animSteps.Tick += (o, _) => 
            {
                // Stop only sets the flag; the next tick disables both timers, raises Completed
                // and releases the timers.
                if (state.IsStoped)
                {
                    animSteps.Enabled = animDuration.Enabled = false;

                    state.RaiseCompleted(target);

                    RemoveStrongReferences(animSteps);
                    RemoveStrongReferences(animDuration);
                    return;
                }

                if (!state.IsFreezed)
                {
                    // Nothing clamps the result to To, so how far the value moves depends on
                    // Duration, Interval and By together.
                    var value = animation.GetNewValue(++delta);

                    pInfo.SetValue(target, value, null);
                }
            };

            animDuration.Elapsed += (o, _) => 
            {
                if (state.IsStoped)
                {
                    animSteps.Enabled = animDuration.Enabled = false;
                }

                if (!state.IsFreezed)
                {
                    // Each Duration pass starts counting from step 0 again.
                    delta = -1; // start again

                    // With AutoReverse the direction flips on every pass, so GetNewValue counts
                    // back from To; without it the direction is always forward.
                    state.IsReversed = animation.AutoReverse? !state.IsReversed : false;

                    // With AutoReset off and AutoReverse on, the first Elapsed flips to reverse
                    // and keeps the timer on for one more pass; the second flips back to forward,
                    // which disables it and completes.
                    animDuration.Enabled = !state.IsStoped &&
                        (animation.AutoReset || state.IsReversed);
                }

                if (!animDuration.Enabled)
                {
                    animSteps.Stop();

                    state.RaiseCompleted(target);

                    RemoveStrongReferences(animSteps);
                    RemoveStrongReferences(animDuration);
                }
            };

            // The static table keeps both timers until one of the completion paths removes them.
            AddStrongReferences(animSteps);
            AddStrongReferences(animDuration);

            #endregion

            animSteps.Start();
            animDuration.Start();

            // Started is raised on the calling thread only after both timers have started.
            state.RaiseStarted(target);
        }

        /// <summary>
        /// Freezes the specified target.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target">The target.</param>
        /// <param name="animation">The animation.</param>
        public static void Freeze<T>(this object target, IAnimation<T> animation)
        {
            if (ReferenceEquals(null, target))
            {
                throw new ArgumentNullException("target");
            }

            // The casts below throw InvalidCastException if the animation does not implement
            // IAnimationState.
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            ((IAnimationState)animation).IsFreezed = true;
            ((IAnimationState)animation).RaiseFreezed(target);
        }

        /// <summary>
        /// Resumes the specified target.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target">The target.</param>
        /// <param name="animation">The animation.</param>
        public static void Resume<T>(this object target, IAnimation<T> animation)
        {
            if (ReferenceEquals(null, target))
            {
                throw new ArgumentNullException("target");
            }

            // Resume clears the flag without raising any event, and steps continue from the
            // current delta.
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            ((IAnimationState)animation).IsFreezed = false;
        }

        /// <summary>
        /// Stops the specified target.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target">The target.</param>
        /// <param name="animation">The animation.</param>
        public static void Stop<T>(this object target, IAnimation<T> animation)
        {
            if (ReferenceEquals(null, target))
            {
                throw new ArgumentNullException("target");
            }

            // Stopping takes effect at the next Tick or Elapsed, not immediately.
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            ((IAnimationState)animation).IsStoped = true;
        }

        /// <summary>
        /// Validates the animation.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="property">The property.</param>
        /// <param name="t">The t.</param>
        /// <returns>True if animation can be applied</returns>
        public static bool ValidateAnimation(object target, string property, Type t)
        {
            // Null or empty arguments yield false instead of an exception.
            if (t == null || target == null || string.IsNullOrEmpty(property))
            {
                return false;
            }

            var pinfo = GetPInfo(target, property, t);

            return pinfo != null;
        }

        /// <summary>
        /// Gets the P info.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="property">The property.</param>
        /// <param name="t">The t.</param>
        /// <returns>Target PropertyInfo</returns>
        static PropertyInfo GetPInfo(object target, string property, Type t)
        {
            if (t == null || target == null || string.IsNullOrEmpty(property))
            {
                return null;
            }

            // The lookup uses the runtime type of the target and returns null when no property
            // matches.
            return target.GetType().GetProperty(property, t);
        }


        /// <summary>
        /// Adds strong references for a timer avoiding GC.
        /// </summary>
        /// <param name="timer">The timer.</param>
        static void AddStrongReferences(object timer)
        {
            // Assigning through the indexer means that adding the same timer again leaves a single
            // entry.
            StrongRefHolder[timer] = timer;
        }

        /// <summary>
        /// Removes the strong references.
        /// </summary>
        /// <param name="timer">The timer.</param>
        static void RemoveStrongReferences(object timer)
        {
            // Removing a key that is not present does nothing.
            StrongRefHolder.Remove(timer);
        }
    }
}
