/*
 * Shows doors grouped under headers in an expandable list, where each GroupItem supplies a header
 * Name and its ChildItems. Assigning ListDataChild rebuilds the header list; the group methods
 * read those headers, while the child methods read ChildItems straight from ListDataChild. Each
 * child row is inflated fresh. GetChildView stores its views in adapter fields and SetChildData
 * fills those same fields, so the two must run in that order for one row at a time. Lock and star
 * taps raise LockClick and StarClick with the door's ReaderId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using quabeRa.Helper;
using quabeRa.Model;

namespace quabeRa.Adapters
{
    public class UnlatchDoorsWithHeaderAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Assign through this property rather than _listDataChild, so the header list stays in
        /// step.
        /// </summary>
        public List<GroupItem<UnlatchDoors>> ListDataChild
        {
            get { return _listDataChild; }
            set
            {
                _listDataChild = value;
                // One header per GroupItem, so GroupCount equals the number of GroupItems and
                // header positions match ListDataChild
                // indexes.
                _listDataHeader = _listDataChild != null
                                      ? _listDataChild.Select(x => x.Name).ToList()
                                      : new List<string>();
            }
        }

        public event BLockClick LockClick;
        public event FavStarClick StarClick;

        public delegate void BLockClick(int readerId);
        public delegate void FavStarClick(int readerId);

        private Activity _context;
        List<string> _listDataHeader;
        List<GroupItem<UnlatchDoors>> _listDataChild;
        /// <summary>
        /// These refer to the views of the most recently built child row only, and every
        /// GetChildView call overwrites them.
        /// </summary>
        TextView DoorName;
        TextView DoorStatus;
        ImageView ImgLock;
        View aItemDivider;
        ImageView imgFavStar;
        LinearLayout llFavStar;
        
        public UnlatchDoorsWithHeaderAdapter(Activity context, List<GroupItem<UnlatchDoors>> listDataChild)
        {
            _context = context;
            // Goes through the property so the header list is built at construction; a null list
            // yields no groups.
            ListDataChild = listDataChild;
        }

        public override int GroupCount
        {
            get
            {
                return _listDataHeader.Count;
            }
        }

        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _listDataHeader[groupPosition];
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            convertView = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.header_unlatch, null);

            LinearLayout llitemLayout = convertView.FindViewById<LinearLayout>(Resource.Id.flitemLayout);

            TextView tvHeader = convertView.FindViewById<TextView>(Resource.Id.tvUnlatchHeader);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, tvHeader);

            ImageView imgRightArrow = convertView.FindViewById<ImageView>(Resource.Id.imgRightArrow);

            string buildingName = (string)GetGroup(groupPosition);

            // A GroupItem with an empty or null Name still gets a visible header, labelled with
            // this fixed text.
            tvHeader.Text = string.IsNullOrEmpty(buildingName) ? "Readers not mapped to floors" : buildingName;

            if (isExpanded)
            {
                imgRightArrow.SetImageResource(Resource.Drawable.downarrow_gray);
            }
            else
            {
                imgRightArrow.SetImageResource(Resource.Drawable.rightarrow_gray);
            }

            return convertView;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Always null; child data is read from ListDataChild in GetChildView instead.
            return null;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            if (ListDataChild.Count == 0 || ListDataChild.Count == 0)
            {
                return 0;
            }

            // A group whose ChildItems is null reports 0.
            if (ListDataChild[groupPosition]?.ChildItems == null)
            {
                return 0;
            }

            return ListDataChild[groupPosition].ChildItems.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // convertView is never reused. Every call inflates a new row, so the Click handlers
            // added in SetChildData go onto a fresh view each time.
            convertView = _context.LayoutInflater.Inflate(Resource.Layout.row_unlatch, null);
            imgFavStar = convertView.FindViewById<ImageView>(Resource.Id.imgFavStar);
            llFavStar = convertView.FindViewById<LinearLayout>(Resource.Id.llFavStar);
            DoorName = convertView.FindViewById<TextView>(Resource.Id.tvUnlatchName);
            DoorStatus = convertView.FindViewById<TextView>(Resource.Id.tvUnlatchStatus);
            ImgLock = convertView.FindViewById<ImageView>(Resource.Id.imgLock);
            aItemDivider = convertView.FindViewById<View>(Resource.Id.viewAssetListDivider);

            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, DoorName);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, DoorStatus);

            // Indexes ChildItems directly. The list view only asks for child positions below
            // GetChildrenCount, which is 0 for a null ChildItems.
            if (ListDataChild.Count != 0)
            {
                UnlatchDoors _item = ListDataChild[groupPosition].ChildItems[childPosition];
                SetChildData(groupPosition, childPosition, _item);
            }    

            return convertView;
        }

        /// <summary>
        /// Writes into the adapter-level view fields that GetChildView has just set, so it must be
        /// called straight after them for the same row.
        /// </summary>
        void SetChildData(int groupPosition, int childPosition, UnlatchDoors childDoorItem)
        {
            DoorName.Text = childDoorItem.DoorName;
            DoorStatus.Text = childDoorItem.LockText;
            DoorStatus.SetTextColor(Android.Graphics.Color.ParseColor(childDoorItem.LockTextColor));
            ImgLock.SetBackgroundResource(childDoorItem.BGTile);
            ImgLock.SetImageResource(childDoorItem.ImageName);
            imgFavStar.SetImageResource(childDoorItem.IsFav ? Resource.Drawable.StarSelected : Resource.Drawable.StarUnSelected);

            if (llFavStar.HasOnClickListeners)
                llFavStar.SetOnClickListener(null);

            if (llFavStar.HasOnClickListeners)
                llFavStar.SetOnClickListener(null);

            // Each handler captures childDoorItem, so a tap reports that door's ReaderId even
            // after the adapter fields point at other rows.
            ImgLock.Click += (a, b) =>
            {
                LockClick(childDoorItem.ReaderId);
            };

            // Here the star tap is taken on the llFavStar layout, not on the star image.
            llFavStar.Click += (a, b) =>
            {
                StarClick(childDoorItem.ReaderId);
            };
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // The list does not select child rows; taps work only through the lock and star
            // handlers.
            return false;
        }

        class ViewHolderItem : Java.Lang.Object
        {
        }
    }
}
