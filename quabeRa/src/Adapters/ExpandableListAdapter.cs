/*
 * Builds the rows of an expandable side menu from a list of header titles and a dictionary that
 * maps each title to its child titles. Group rows get an icon from SetImage, an expand arrow only
 * for headers that may have children, and two-part styled text for the three brand headers. Child
 * rows get plain text, and two named children are given a fixed width. GetChildrenCount decides
 * which groups can expand, and GetGroupView calls it to decide whether Parking shows an arrow.
 * Both view methods catch any exception, log its message through LogAnalytics and still return the
 * view they hold at that point.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;

namespace quabeRa.Adapters
{
    class ExpandableListAdapter : BaseExpandableListAdapter
    {
        Activity _context;
        List<string> _listDataHeader;
        /// <summary>
        /// Keyed by header title, not by position. GetChild first reads the header at
        /// groupPosition, so the keys must match the strings in _listDataHeader exactly.
        /// </summary>
        Dictionary<string, List<string>> _listDataChild;

        public ExpandableListAdapter(Activity context, List<string> listDataHeader,
            Dictionary<string, List<string>> listChildData)
        {
            _context = context;
            _listDataHeader = listDataHeader;
            _listDataChild = listChildData;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Maps the position to a header title, then the title to its child list. The string is
            // returned as a Java.Lang.Object and cast back to string in GetChildView.
            return _listDataChild[_listDataHeader[groupPosition]][childPosition];
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Ids are plain positions, which fits HasStableIds returning false.
            return childPosition;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            try
            {
                // The cast undoes the conversion to Java.Lang.Object made in GetChild.
                string childText = (string)GetChild(groupPosition, childPosition);
                // Recycled child rows are reused as they are; only a null convertView causes
                // inflation.
                if (convertView == null)
                {
                    convertView = _context.LayoutInflater.Inflate(Resource.Layout.custom_sidemenu_child_item, null);
                }

                TextView txtListChild = (TextView)convertView.FindViewById(Resource.Id.tvSideMenuChild);
                View viewSideMenuChildDivider = convertView.FindViewById(Resource.Id.viewSideMenuChildDivider);
                LinearLayout parentID = convertView.FindViewById<LinearLayout>(Resource.Id.llSideMenuChild);

                // Only these two child titles get a width override: 0.641 of the screen width in
                // pixels, with zero side margins. For example, a 1080-pixel-wide display gives
                // (int)(0.641 * 1080) = 692 pixels.
                if (childText == "Important Documents" || childText == "Find Parking")
                {
                    viewSideMenuChildDivider.RequestLayout();
                    var marginParams = new LinearLayout.LayoutParams((int)(0.641 * Resources.System.DisplayMetrics.WidthPixels), LinearLayout.LayoutParams.WrapContent);
                    marginParams.LeftMargin = 0;
                    marginParams.RightMargin = 0;
                    parentID.LayoutParameters = marginParams; // 0.641
                }

                txtListChild.Text = childText;
                // The font override runs after the text is set and uses the application context,
                // not the activity.
                DroidUtilities.OverrideFontsToAvenir(Android.App.Application.Context, AvenirFontSize.Medium, txtListChild);
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the method still returns convertView, which is
                // either the freshly inflated row or the one passed in.
                DroidUtilities.LogAnalytics("ExpandableList Adapter : GetChildView", ex.Message, LogType.Exception);
            }

            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            String header = _listDataHeader[groupPosition];
            // Only these three headers can ever expand. Any other header reports 0 children even
            // if the dictionary holds an entry for it, and one of these three reports 0 when it
            // has no entry.
            if (header == "Support & FAQs" || header == "Reformat Demo" || header == "Parking")
            {
                if (_listDataChild.ContainsKey(_listDataHeader[groupPosition]))
                {
                    return _listDataChild[_listDataHeader[groupPosition]].Count;
                }
            }
            return 0;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Returns the header title itself; GetGroupView casts it back to string.
            return _listDataHeader[groupPosition];
        }

        public override int GroupCount
        {
            get
            {
                return _listDataHeader.Count;
            }
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            try
            {
                // Read from the MkMobileStorage storage group on every header bind, with a new
                // QuestionnaireDetails passed as the default. It only feeds the Remote Unlock
                // dimming below.
                QuestionnaireDetails _questionnaireDetails = SimpleStorage.EditGroup("MkMobileStorage").Get("QuestionnaireDetails", new QuestionnaireDetails());

                String headerTitle = _listDataHeader[groupPosition];
                String childTitle = (string)GetGroup(groupPosition);

                convertView = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.custom_sidemenu_headeritem, null);

                View viewSideMenuHeader = convertView.FindViewById<View>(Resource.Id.viewSideMenuHeader);
                RelativeLayout parentID = convertView.FindViewById<RelativeLayout>(Resource.Id.rlSideMenuHeader);
                ImageView imgMenuItem = convertView.FindViewById<ImageView>(Resource.Id.imgMenuItem);
                TextView txtListHeader = convertView.FindViewById<TextView>(Resource.Id.tvSideMenuTitle);
                ImageView imgSideMenuArrow = convertView.FindViewById<ImageView>(Resource.Id.imgSideMenuArrow);

                String headerParentTitle = _listDataHeader[groupPosition];

                // Support & FAQs and Reformat Demo always show an arrow. Parking shows one only
                // when GetChildrenCount finds a dictionary entry for it; otherwise its arrow is
                // set to Gone, so it takes no space.
                if (headerParentTitle == "Support & FAQs" || headerParentTitle == "Reformat Demo" || (headerParentTitle == "Parking" && GetChildrenCount(groupPosition) > 0))
                {
                    if (isExpanded)
                        imgSideMenuArrow.SetImageResource(Resource.Drawable.downarrow);
                    else
                        imgSideMenuArrow.SetImageResource(Resource.Drawable.rightarrow_gray);
                    imgSideMenuArrow.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgSideMenuArrow.Visibility = ViewStates.Gone;
                }

                // Remote Unlock is dimmed to half opacity only when all three conditions hold:
                // subscribed, opted in, and setAccessStatusTag returns Disagreed. Every other
                // header, including a recycled row, is reset to full opacity.
                if (headerTitle == "Remote Unlock" && _questionnaireDetails.IsQuestionnaireSubscribed && _questionnaireDetails.IsOptInQuestionnaireAccess && DroidUtilities.setAccessStatusTag(_questionnaireDetails) == TagUI.Disagreed)
                    parentID.Alpha = 0.5f;
                else
                    parentID.Alpha = 1;

                // SetImage returns 0 for titles it does not list.
                imgMenuItem.SetImageResource(SetImage(headerTitle));

                // Only the three brand headers make the header divider visible and get two-part
                // styled text; every other header takes its plain title in the else branch.
                if (headerTitle == "GaldarixPresence" || headerTitle == "ObvemexPresence" || headerTitle == "TORRAVIO SMITH")
                {
                    viewSideMenuHeader.Visibility = ViewStates.Visible;

                    if (headerTitle == "GaldarixPresence")
                    {
                        SpannableString spannable = new SpannableString("Galdarix");
                        // AbsoluteSizeSpan(24, true) means 24 dip. The range 0 to 6 covers the
                        // first six of the eight characters of Galdarix, while the colour and bold
                        // spans cover the whole string.
                        spannable.SetSpan(new AbsoluteSizeSpan(24, true), 0, 6, 0);
                        spannable.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.DarkRed), 0, spannable.Length(), SpanTypes.ExclusiveExclusive);
                        spannable.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spannable.Length(), SpanTypes.ExclusiveExclusive);
                        // SetText replaces whatever a recycled TextView held before, and Append
                        // then adds the second span, so each half keeps its own styles.
                        txtListHeader.SetText(spannable, TextView.BufferType.Normal);

                        SpannableString spannable1 = new SpannableString("Presence");
                        spannable1.SetSpan(new AbsoluteSizeSpan(24, true), 0, 8, 0);
                        spannable1.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.Black), 0, spannable1.Length(), SpanTypes.ExclusiveExclusive);
                        spannable1.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spannable1.Length(), SpanTypes.ExclusiveExclusive);
                        txtListHeader.Append(spannable1);
                    }

                    if (headerTitle == "TORRAVIO SMITH")
                    {
                        SpannableString spannable = new SpannableString("TORRAVIO ");
                        // The size span here covers only the first 3 characters of "TORRAVIO ".
                        spannable.SetSpan(new AbsoluteSizeSpan(24, true), 0, 3, 0);
                        // Both halves here are black, unlike the dark red first half of the other
                        // two brand headers.
                        spannable.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.Black), 0, spannable.Length(), SpanTypes.ExclusiveExclusive);
                        spannable.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spannable.Length(), SpanTypes.ExclusiveExclusive);
                        txtListHeader.SetText(spannable, TextView.BufferType.Normal);

                        SpannableString spannable1 = new SpannableString(" SMITH");
                        spannable1.SetSpan(new AbsoluteSizeSpan(24, true), 0, 6, 0);
                        spannable1.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.Black), 0, spannable1.Length(), SpanTypes.ExclusiveExclusive);
                        spannable1.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spannable1.Length(), SpanTypes.ExclusiveExclusive);
                        txtListHeader.Append(spannable1);
                    }

                    if (headerTitle == "ObvemexPresence")
                    {
                        SpannableString spannable = new SpannableString("Obvemex");
                        // Obvemex has seven characters, so the size span from 0 to 6 leaves its
                        // last character at the view's own size.
                        spannable.SetSpan(new AbsoluteSizeSpan(24, true), 0, 6, 0);
                        spannable.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.DarkRed), 0, spannable.Length(), SpanTypes.ExclusiveExclusive);
                        spannable.SetSpan(new StyleSpan(global::Android.Graphics.TypefaceStyle.Bold), 0, spannable.Length(), SpanTypes.ExclusiveExclusive);
                        txtListHeader.SetText(spannable, TextView.BufferType.Normal);

                        SpannableString spannable1 = new SpannableString("Presence");
                        spannable1.SetSpan(new AbsoluteSizeSpan(24, true), 0, 8, 0);
                        spannable1.SetSpan(new ForegroundColorSpan(global::Android.Graphics.Color.Black), 0, spannable1.Length(), SpanTypes.ExclusiveExclusive);
                        spannable1.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spannable1.Length(), SpanTypes.ExclusiveExclusive);
                        txtListHeader.Append(spannable1);
                    }
                }
                else
                {
                    txtListHeader.SetText(headerTitle, TextView.BufferType.Normal);
                }

                // Applied last, after any spans, to whichever text was set above.
                DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, txtListHeader);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ExpandableList Adapter : GetGroupView", ex.Message, LogType.Exception);
            }

            return convertView;
        }

        /// <summary>
        /// False, so the list treats the position-based ids from GetGroupId and GetChildId as
        /// unstable.
        /// </summary>
        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Every child row can be selected, so child taps reach the list view's child-click
            // handling.
            return true;
        }

        /// <summary>
        /// Maps a menu title to a drawable resource id by exact, case-sensitive match. Several
        /// titles share one icon; for example, Support &amp; FAQs and Reformat Demo both use
        /// side_menu_support. An unlisted title leaves img at 0.
        /// </summary>
        public int SetImage(string menuItemName)
        {
            int img = 0;

            try
            {
                switch (menuItemName)
                {
                    case "GaldarixPresence":
                        img = Resource.Drawable.side_menu_galdarix;
                        break;
                    case "TORRAVIO SMITH":
                        img = Resource.Drawable.side_menu_torravio;
                        break;
                    case "ObvemexPresence":
                        img = Resource.Drawable.side_menu_obvemex;
                        break;
                    case "Profile":
                        img = Resource.Drawable.side_menu_profile;
                        break;
                    case "Parking":
                        img = Resource.Drawable.side_menu_parking;
                        break;
                    case "Notifications":
                        img = Resource.Drawable.sidemenu_notification_icon;
                        break;
                    case "Digital Keys":
                        img = Resource.Drawable.side_menu_digitalKey;
                        break;
                    case "Settings":
                        img = Resource.Drawable.sidemenu_settings;
                        break;
                    case "Support & FAQs":
                    case "Reformat Demo":
                        img = Resource.Drawable.side_menu_support;
                        break;
                    case "About":
                    case "About GaldarixPresence":
                    case "About ObvemexPresence":
                    case "About TORRAVIO SMITH":
                        img = Resource.Drawable.side_menu_about;
                        break;
                    case "Contact Galdarix":
                    case "Contact TORRAVIO":
                        img = Resource.Drawable.side_menu_connect;
                        break;
                    case "Contact Support":
                        img = Resource.Drawable.side_menu_connect;
                        break;
                    case "Exit":
                        img = Resource.Drawable.side_menu_exit;
                        break;
                    case "Remote Unlock":
                        img = Resource.Drawable.menu_remote_unlock;
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the caller then receives whatever img
                // holds, which is 0 unless a case matched.
                DroidUtilities.LogAnalytics("ExpandableList Adapter : SetImage", ex.Message, LogType.Exception);
            }

            return img;
        }

        class ViewHolderItem : Java.Lang.Object
        {
        }
    }
}
