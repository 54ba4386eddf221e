// Stand-in for Mono.Android's Android.Resource: Android's own resource ids that the app names,
// with built-in meaning where it has one (simple_list_item_1 is a TextView with id text1).
namespace Android
{
    /// <summary>
    /// Android's own resources.
    /// </summary>
    public sealed partial class Resource
    {
        private Resource()
        {
        }

        /// <summary>
        /// Android's view ids.
        /// </summary>
        public sealed partial class Id
        {
            private Id()
            {
            }

            /// <summary>The content view of a window.</summary>
            public const int Content = 16908290;

            /// <summary>The home (up) button of the action bar.</summary>
            public const int Home = 16908332;

            /// <summary>The first text view of the simple list items.</summary>
            public const int Text1 = 16908308;

            /// <summary>The second text view of the simple list items.</summary>
            public const int Text2 = 16908309;

            /// <summary>The time picker of a TimePickerDialog (Android's own, not public).</summary>
            public const int TimePicker = 16909380;
        }

        /// <summary>
        /// Android's colours.
        /// </summary>
        public sealed partial class Color
        {
            private Color()
            {
            }

            /// <summary>Black.</summary>
            public const int Black = 17170444;

            /// <summary>White.</summary>
            public const int White = 17170443;

            /// <summary>Transparent.</summary>
            public const int Transparent = 17170445;
        }

        /// <summary>
        /// Android's drawables.
        /// </summary>
        public sealed partial class Drawable
        {
            private Drawable()
            {
            }

            /// <summary>The "close/clear/cancel" menu icon.</summary>
            public const int IcMenuCloseClearCancel = 17301560;
        }
    }
}
