/*
 * Adds a swipe-toward-start gesture to a RecyclerView list. While a row slides, a colored
 * background and an icon are painted in the uncovered strip. A finished swipe raises
 * SwipeDeleteClick with the row's adapter position. Dragging is off, and swiping is off too while
 * UnlatchDoorFragment.isElev is true. Resources are loaded once in the constructor and reused on
 * every frame; failures are only logged.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using quabeRa.Fragments;

namespace quabeRa.Helper
{
    public class SwipeToDeleteCallback : ItemTouchHelper.Callback
    {
        Android.Graphics.Drawables.Drawable deleteIcon;
        int intrinsicWidth, intrinsicHeight;
        ColorDrawable background;
        Color backgroundColor;
        int swipeFlags;

        /// <summary>
        /// If loading fails, the fields stay null or zero. Later drawing then throws inside its own
        /// catch and is only logged.
        /// </summary>
        public SwipeToDeleteCallback(Android.Content.Context context)
        {
            try
            {
                deleteIcon = ContextCompat.GetDrawable(context, Resource.Drawable.sweepdoorlock);

                intrinsicWidth = deleteIcon.IntrinsicWidth;
                intrinsicHeight = deleteIcon.IntrinsicHeight;
                background = new ColorDrawable();
                backgroundColor = Color.ParseColor("#F6665C");
            }
            catch (Exception ex)
            {
                Log.Debug("SwipeToDeleteCallback", "---SwipeToDeleteCallback---" + ex.Message);
            }
        }

        public override int GetMovementFlags(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder)
        {
            // The first argument 0 disables drag in both returns.
            swipeFlags = ItemTouchHelper.Start;

            if (UnlatchDoorFragment.isElev)
                return ItemTouchHelper.Callback.MakeMovementFlags(0, 0);

            return ItemTouchHelper.Callback.MakeMovementFlags(0, swipeFlags);
        }

        public override void OnChildDraw(Canvas c, AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            try
            {
                View itemView = viewHolder.ItemView;
                int itemHeight = itemView.Bottom - itemView.Top;

                background.Color = backgroundColor;
                // When swiping left, dX is negative, so the strip runs from Right+dX to Right and
                // widens with the swipe. At dX = -150 it covers the rightmost 150 pixels.
                background.SetBounds(itemView.Right + Convert.ToInt16(dX), itemView.Top, itemView.Right, itemView.Bottom);
                background.Draw(c);

                deleteIcon.SetVisible(false, false);

                // Icon bounds are set only once the swipe passes 100 pixels. Before that they keep
                // their last values, which are empty until the first such frame.
                if (dX < -100)
                {
                    // The icon is centered vertically and inset from the right edge by the same
                    // margin. For a 200-pixel row and a 48-pixel icon the margin is 76, so the
                    // icon spans Top+76 to Top+119, with 5 pixels trimmed off the bottom.
                    int iconTop = itemView.Top + (itemHeight - intrinsicHeight) / 2;
                    int iconMargin = (itemHeight - intrinsicHeight) / 2;
                    int iconLeft = itemView.Right - iconMargin - intrinsicWidth;
                    int iconRight = itemView.Right - iconMargin;
                    int iconBottom = iconTop + intrinsicHeight - 5;

                    deleteIcon.SetBounds(iconLeft, iconTop, iconRight, iconBottom);
                }

                deleteIcon.Draw(c);
            }
            catch (Exception ex)
            {
                Log.Debug("SwipeToDeleteCallback", "---OnChildDraw---" + ex.Message);
            }


            // Runs after the custom painting so the base class still moves the row by dX.
            base.OnChildDraw(c, recyclerView, viewHolder, dX, dY, actionState, isCurrentlyActive);
        }

        public override bool OnMove(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder target)
        {
            return false;
        }

        public override void OnSwiped(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder, int direction)
        {
            int swipedPosition = viewHolder.AbsoluteAdapterPosition;

            if (direction == ItemTouchHelper.Start)
            {
                // The callback itself removes nothing; the handler decides what happens to the
                // row. A subscriber must be attached before a swipe completes, or this invocation
                // throws.
                SwipeDeleteClick(swipedPosition);
            }
        }

        public delegate void SwipeDelete(int position);
        public event SwipeDelete SwipeDeleteClick;
    }
}
