// Stand-in for Mono.Android's Android.Graphics.Drawables namespace: drawables are ids only (a
// Drawable remembers the resource it came from), plus colour, bitmap and frame-animation drawables.
using System.Collections.Generic;

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Something that can be drawn; here it remembers its resource id and bounds.
    /// </summary>
    public abstract partial class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// Creates a drawable.
        /// </summary>
        protected Drawable()
        {
        }

        /// <summary>
        /// The drawable resource it came from (0: none).
        /// </summary>
        public int ResourceId { get; protected set; }

        /// <summary>
        /// The natural width (0: none).
        /// </summary>
        public virtual int IntrinsicWidth => 0;

        /// <summary>
        /// The natural height (0: none).
        /// </summary>
        public virtual int IntrinsicHeight => 0;

        /// <summary>
        /// Where the drawable draws.
        /// </summary>
        public Rect Bounds { get; private set; } = new Rect();

        /// <summary>
        /// Sets where the drawable draws.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new Rect(left, top, right, bottom);
        }

        /// <summary>
        /// Shows or hides the drawable; returns whether that changed.
        /// </summary>
        public virtual bool SetVisible(bool visible, bool restart)
        {
            bool changed = IsVisible != visible;
            IsVisible = visible;
            return changed;
        }

        /// <summary>
        /// Whether the drawable is shown.
        /// </summary>
        public bool IsVisible { get; private set; } = true;

        /// <summary>
        /// Draws onto the canvas (nothing here).
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
        }

        /// <summary>
        /// A drawable standing for the drawable resource, or null for 0.
        /// </summary>
        public static Drawable FromResourceId(int resId)
        {
            return resId == 0 ? null : new ResourceDrawable(resId);
        }

        private sealed class ResourceDrawable : Drawable
        {
            public ResourceDrawable(int resId)
            {
                ResourceId = resId;
            }
        }
    }

    /// <summary>
    /// A drawable filled with one colour.
    /// </summary>
    public partial class ColorDrawable : Drawable
    {
        /// <summary>
        /// Creates a transparent drawable.
        /// </summary>
        public ColorDrawable()
        {
        }

        /// <summary>
        /// Creates a drawable of the colour.
        /// </summary>
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        /// <summary>
        /// The colour.
        /// </summary>
        public Color Color { get; set; }
    }

    /// <summary>
    /// A drawable showing a bitmap.
    /// </summary>
    public partial class BitmapDrawable : Drawable
    {
        /// <summary>
        /// Creates a drawable showing the bitmap.
        /// </summary>
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// Creates a drawable showing the bitmap.
        /// </summary>
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) : this(bitmap)
        {
        }

        /// <summary>
        /// The bitmap.
        /// </summary>
        public Bitmap Bitmap { get; }

        /// <inheritdoc/>
        public override int IntrinsicWidth => Bitmap?.Width ?? 0;

        /// <inheritdoc/>
        public override int IntrinsicHeight => Bitmap?.Height ?? 0;
    }

    /// <summary>
    /// A drawable made of other drawables, one shown at a time.
    /// </summary>
    public partial class DrawableContainer : Drawable
    {
    }

    /// <summary>
    /// A frame-by-frame animation.
    /// </summary>
    public partial class AnimationDrawable : DrawableContainer
    {
        private readonly List<(Drawable Frame, int Duration)> frames = new List<(Drawable, int)>();

        /// <summary>
        /// Creates an empty animation.
        /// </summary>
        public AnimationDrawable()
        {
        }

        /// <summary>
        /// Whether it plays once (or loops).
        /// </summary>
        public bool OneShot { get; set; }

        /// <summary>
        /// Whether it is playing.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// The number of frames.
        /// </summary>
        public int NumberOfFrames => frames.Count;

        /// <summary>
        /// Adds a frame shown for the duration in milliseconds.
        /// </summary>
        public void AddFrame(Drawable frame, int duration)
        {
            frames.Add((frame, duration));
        }

        /// <summary>
        /// Starts playing.
        /// </summary>
        public void Start()
        {
            IsRunning = true;
        }

        /// <summary>
        /// Stops playing.
        /// </summary>
        public void Stop()
        {
            IsRunning = false;
        }
    }
}
