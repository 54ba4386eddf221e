/*
 * Binds a list of UnlatchDoors to RecyclerView rows showing the door name, lock status text in its
 * own colour, a lock tile and a favourite star. Taps on the lock image and on the star raise
 * LockClick and StarClick with the door's ReaderId. Each holder keeps that id in DoorId, so the
 * handlers follow whichever door the recycled holder was last bound to.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using quabeRa.Helper;

namespace quabeRa.Adapters
{
    public class UnlatchAdapter : RecyclerView.Adapter
    {
        public event BLockClick LockClick;
        public event FavStarClick StarClick;

        public delegate void BLockClick(int readerId);
        public delegate void FavStarClick(int readerId);

        public Context _context;
        public List<UnlatchDoors> UnlatchDoors { get; set; }
        RecyclerView recyclerView;
        /// <summary>
        /// A public field rather than an event. OnClick raises it with the row position after
        /// checking for null.
        /// </summary>
        public EventHandler<int> ItemClick;

        public UnlatchAdapter(Context context, List<UnlatchDoors> unlatchDoors, RecyclerView recyclerView)
        {
            _context = context;
            UnlatchDoors = unlatchDoors;
            this.recyclerView = recyclerView;
        }

        public List<UnlatchDoors> GetList()
        {
            return UnlatchDoors;
        }

        public override int ItemCount => UnlatchDoors.Count;

        void OnClick(int position)
        {
            if (ItemClick != null)
            {
                ItemClick(this, position);
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            UnlatchViewHolder vh = holder as UnlatchViewHolder;

            if (UnlatchDoors.Count != 0)
            {
                UnlatchDoors _doors = UnlatchDoors[position];

                // The previous lock handler is kept on the holder so it can be unsubscribed before
                // a new one is added; otherwise a recycled holder would raise LockClick once for
                // every past bind.
                if (vh.ImgLock.HasOnClickListeners)
                    vh.ImgLock.Click -= vh.eventHandler;

                vh.DoorId = _doors.ReaderId;
                vh.eventHandler = (a, b) =>
                {
                    // Reads vh.DoorId when the lock is tapped, not at bind time.
                    LockClick(vh.DoorId);
                };
                vh.ImgLock.Click += vh.eventHandler;

                vh.DoorName.Text = _doors.DoorName;
                vh.DoorStatus.Text = _doors.LockText;
                // Color.ParseColor throws on a string it cannot parse, so LockTextColor must be a
                // colour string such as #RRGGBB.
                vh.DoorStatus.SetTextColor(Color.ParseColor(_doors.LockTextColor));
                vh.ImgLock.SetBackgroundResource(_doors.BGTile);
                vh.ImgLock.SetImageResource(_doors.ImageName);
                vh.imgFavStar.Visibility = ViewStates.Visible;

                // The star handler is added only on a holder's first bind. It stays correct after
                // recycling because it also reads vh.DoorId when tapped.
                if (!vh.imgFavStar.HasOnClickListeners)
                    vh.imgFavStar.Click += (a, b) =>
                    {
                        StarClick(vh.DoorId);
                    };

                vh.imgFavStar.SetImageResource(_doors.IsFav ? Resource.Drawable.StarSelected : Resource.Drawable.StarUnSelected);
                // Only the image carries the star handler; the enclosing llFavStar is disabled.
                vh.llFavStar.Enabled = false;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView adds the row to the parent itself. The
            // parent is still passed so the row's layout parameters resolve against it.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_unlatch, parent, false);

            UnlatchViewHolder vh = new UnlatchViewHolder(view)
            {
                DoorName = view.FindViewById<TextView>(Resource.Id.tvUnlatchName),
                DoorStatus = view.FindViewById<TextView>(Resource.Id.tvUnlatchStatus),
                ImgLock = view.FindViewById<ImageView>(Resource.Id.imgLock),
                ItemDivider = view.FindViewById<View>(Resource.Id.viewAssetListDivider),
                imgFavStar = view.FindViewById<ImageView>(Resource.Id.imgFavStar),
                llFavStar = view.FindViewById<LinearLayout>(Resource.Id.llFavStar)
            };

            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, vh.DoorName);
            DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, vh.DoorStatus);

            view.Tag = vh;

            return vh;
        }
    }

    // Provide a reference to the views for each data item.
    public class UnlatchViewHolder : RecyclerView.ViewHolder
    {
        public TextView DoorName;
        public TextView DoorStatus;
        public ImageView ImgLock;
        public View ItemDivider;
        public ImageView imgFavStar;
        public LinearLayout llFavStar;
        public int DoorId;

        /// <summary>
        /// Holds the lock handler currently subscribed on ImgLock, so OnBindViewHolder can remove
        /// it on rebind.
        /// </summary>
        public EventHandler eventHandler;

        public UnlatchViewHolder(View view) : base(view)
        {
        }
    }
}
