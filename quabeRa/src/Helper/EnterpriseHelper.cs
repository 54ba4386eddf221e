using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using alraVo.Common;
using PerpetualEngine.Storage;

namespace quabeRa.Helper
{
    /// <summary>
    /// The app is white-labelled per enterprise: the texts name the enterprise's brand and the
    /// backgrounds and logos come from per-enterprise drawables. The current enterprise is the one
    /// stored under "CurrentEnterprise" when the user was validated.
    /// </summary>
    public static class EnterpriseHelper
    {
        /// <summary>
        /// The brand named in the app's own texts and resources.
        /// </summary>
        const string DefaultBrand = "Galdarix";

        /// <summary>
        /// The brand that replaces the default one in texts, per enterprise. Enterprises not listed
        /// keep the default brand.
        /// </summary>
        static readonly Dictionary<int, string> BrandDict = new Dictionary<int, string>
        {
            { (int)Enterprises.Obvemex, "Obvemex" }
        };

        /// <summary>
        /// Light page backgrounds per enterprise.
        /// </summary>
        public static readonly Dictionary<int, int> LightBGDict = new Dictionary<int, int>
        {
            { (int)Enterprises.Galdarix, Resource.Drawable.home_background },
            { (int)Enterprises.Obvemex, Resource.Drawable.home_background }
        };

        /// <summary>
        /// Dark page backgrounds per enterprise.
        /// </summary>
        public static readonly Dictionary<int, int> DarkBGDict = new Dictionary<int, int>
        {
            { (int)Enterprises.Galdarix, Resource.Drawable.bg_enterprise_launcher },
            { (int)Enterprises.Obvemex, Resource.Drawable.bg_enterprise_launcher }
        };

        /// <summary>
        /// Logos shown in toolbars and screen headers per enterprise.
        /// </summary>
        public static readonly Dictionary<int, int> LogoHeaderDict = new Dictionary<int, int>
        {
            { (int)Enterprises.Galdarix, Resource.Drawable.side_menu_galdarix },
            { (int)Enterprises.Obvemex, Resource.Drawable.side_menu_obvemex }
        };

        /// <summary>
        /// The large logo of the sign-in screen per enterprise.
        /// </summary>
        public static readonly Dictionary<int, int> LogoMainDict = new Dictionary<int, int>
        {
            { (int)Enterprises.Galdarix, Resource.Drawable.logo_confirm },
            { (int)Enterprises.Obvemex, Resource.Drawable.logo_confirm }
        };

        /// <summary>
        /// The logo of the About screen per enterprise.
        /// </summary>
        public static readonly Dictionary<int, int> LogoAboutDict = new Dictionary<int, int>
        {
            { (int)Enterprises.Galdarix, Resource.Drawable.side_menu_galdarix },
            { (int)Enterprises.Obvemex, Resource.Drawable.side_menu_obvemex }
        };

        /// <summary>
        /// The small logo of the PIN and registration screens per enterprise.
        /// </summary>
        public static readonly Dictionary<int, int> SmallLogoDict = new Dictionary<int, int>
        {
            { (int)Enterprises.Galdarix, Resource.Drawable.logo },
            { (int)Enterprises.Obvemex, Resource.Drawable.logo }
        };

        /// <summary>
        /// The enterprise stored when the user was validated; None before that.
        /// </summary>
        public static Enterprises GetCurrentEnterprise(Context context)
        {
            SimpleStorage.SetContext(context);
            return (Enterprises)SimpleStorage.EditGroup(StorageConstants.MkMobileStorage).Get(StorageConstants.CurrentEnterprise, 0);
        }

        /// <summary>
        /// The string resource's text for the current enterprise.
        /// </summary>
        public static string GetTextForCurrentEnterprise(this Context context, int resId)
        {
            return GetTextForCurrentEnterprise(context, context.GetString(resId));
        }

        /// <summary>
        /// The text with the default brand replaced by the current enterprise's brand, for example
        /// "GaldarixPresence" becomes "ObvemexPresence". Other texts come back unchanged.
        /// </summary>
        public static string GetTextForCurrentEnterprise(this Context context, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            if (!BrandDict.TryGetValue((int)GetCurrentEnterprise(context), out string brand))
            {
                return key;
            }
            return key.Replace(DefaultBrand, brand);
        }

        /// <summary>
        /// Every item of the array for the current enterprise.
        /// </summary>
        public static string[] GetArrayByCurrentEnterprise(Context context, string[] items)
        {
            return items.Select(item => GetTextForCurrentEnterprise(context, item)).ToArray();
        }

        /// <summary>
        /// Sets the string resource's text for the current enterprise.
        /// </summary>
        public static void Text(TextView textView, Context context, int resId)
        {
            textView.Text = GetTextForCurrentEnterprise(context, resId);
        }

        /// <summary>
        /// Sets the view's background from the dictionary for the current enterprise.
        /// </summary>
        public static void SetBackgroundResource(View view, Context context, Dictionary<int, int> dict)
        {
            view.SetBackgroundResource(GetResource(context, dict));
        }

        /// <summary>
        /// Sets the image from the dictionary for the current enterprise.
        /// </summary>
        public static void SetImageResource(ImageView imageView, Context context, Dictionary<int, int> dict)
        {
            imageView.SetImageResource(GetResource(context, dict));
        }

        /// <summary>
        /// Sets the toolbar's navigation icon from the dictionary for the current enterprise.
        /// </summary>
        public static void SetNavigationIcon(AndroidX.AppCompat.Widget.Toolbar toolbar, Context context, Dictionary<int, int> dict)
        {
            toolbar.SetNavigationIcon(GetResource(context, dict));
        }

        /// <summary>
        /// The toolbar's back arrow.
        /// </summary>
        public static int GetBackButtonIcon()
        {
            return Resource.Drawable.header_back_icon;
        }

        /// <summary>
        /// The drawable for the current enterprise; an enterprise with no entry (or none yet) gets
        /// the default brand's.
        /// </summary>
        static int GetResource(Context context, Dictionary<int, int> dict)
        {
            if (!dict.TryGetValue((int)GetCurrentEnterprise(context), out int resId))
            {
                dict.TryGetValue((int)Enterprises.Galdarix, out resId);
            }
            return resId;
        }
    }
}
