// Stand-in for the Java library behind TelmelorBalloonLib (com.telmelor.balloon): the balloon's content view, made
// from the builder's values: a row with the icon (when one is set) and the text view
// "tvBalloonText" (the library's layout id, merged into the app's Resource.Id).
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.StandIn.Balloon
{
    public sealed partial class JavaBalloon
    {
        private Android.Views.View CreateContentView()
        {
            var layout = new LinearLayout(Context);
            layout.SetPadding(Builder.Get<int>("paddingLeft"), Builder.Get<int>("paddingTop"), Builder.Get<int>("paddingRight"), Builder.Get<int>("paddingBottom"));
            if (Builder.Fields.ContainsKey("backgroundColor"))
            {
                layout.SetBackgroundColor(new Color(Builder.Get<int>("backgroundColor")));
            }

            var icon = Builder.Get<Drawable>("iconDrawable");
            if (icon != null)
            {
                var image = new ImageView(Context);
                image.SetImageDrawable(icon);
                layout.AddView(image);
            }

            var text = new TextView(Context)
            {
                Id = AppResources.GetId("id", "tvBalloonText"),
                Text = Builder.Get<string>("text") ?? string.Empty,
            };
            if (Builder.Fields.ContainsKey("textColor"))
            {
                text.SetTextColor(new Color(Builder.Get<int>("textColor")));
            }

            if (Builder.Fields.ContainsKey("textSize"))
            {
                text.TextSize = Builder.Get<float>("textSize");
            }

            text.Typeface = Builder.Get<Typeface>("textTypefaceObject") ?? text.Typeface;
            layout.AddView(text);
            return layout;
        }
    }
}
