// Stand-in for Mono.Android's Android.Views.Animations namespace: animations run to their end at
// once (AnimationStart then AnimationEnd are raised on the UI thread).
using System;

namespace Android.Views.Animations
{
    /// <summary>
    /// An animation of a view.
    /// </summary>
    public abstract partial class Animation : Java.Lang.Object
    {
        /// <summary>
        /// Creates the animation.
        /// </summary>
        protected Animation()
        {
        }

        /// <summary>
        /// How long it runs, in milliseconds.
        /// </summary>
        public long Duration { get; set; }

        /// <summary>
        /// Whether the end state stays after it ends.
        /// </summary>
        public bool FillAfter { get; set; }

        /// <summary>
        /// The animation resource it was loaded from (0: made in code).
        /// </summary>
        public int ResourceId { get; internal set; }

        /// <summary>
        /// Raised when it starts.
        /// </summary>
        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        /// <summary>
        /// Raised when it ends.
        /// </summary>
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        internal void RunAtOnce()
        {
            new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
            {
                AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
                AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
            });
        }

        /// <summary>
        /// Arguments of AnimationStart.
        /// </summary>
        public partial class AnimationStartEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public AnimationStartEventArgs(Animation animation)
            {
                Animation = animation;
            }

            /// <summary>
            /// The animation.
            /// </summary>
            public Animation Animation { get; }
        }

        /// <summary>
        /// Arguments of AnimationEnd.
        /// </summary>
        public partial class AnimationEndEventArgs : EventArgs
        {
            /// <summary>
            /// Creates the arguments.
            /// </summary>
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            /// <summary>
            /// The animation.
            /// </summary>
            public Animation Animation { get; }
        }
    }

    /// <summary>
    /// An animation that moves a view.
    /// </summary>
    public partial class TranslateAnimation : Animation
    {
        /// <summary>
        /// Creates the move from (fromX, fromY) to (toX, toY) in pixels.
        /// </summary>
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
            ToXDelta = toXDelta;
            ToYDelta = toYDelta;
        }

        /// <summary>
        /// Where the move ends horizontally.
        /// </summary>
        public float ToXDelta { get; }

        /// <summary>
        /// Where the move ends vertically.
        /// </summary>
        public float ToYDelta { get; }
    }

    /// <summary>
    /// Loads animations from resources.
    /// </summary>
    public partial class AnimationUtils : Java.Lang.Object
    {
        /// <summary>
        /// The animation resource (an animation that remembers its id).
        /// </summary>
        public static Animation LoadAnimation(Android.Content.Context context, int id)
        {
            return new ResourceAnimation { ResourceId = id };
        }

        private sealed class ResourceAnimation : Animation
        {
        }
    }
}
