// Stand-in for the Java library behind TelmelorBalloonLib (com.telmelor.balloon, a tooltip "balloon"): its Balloon
// class. A balloon makes its content view from the builder's values when it is created; showing it
// records it in HostState.Balloons (the host console prints its view there) until it is dismissed.
using System;

namespace Android.StandIn.Balloon
{
    /// <summary>
    /// The Java class com/telmelor/balloon/Balloon.
    /// </summary>
    public sealed class JavaBalloonClass : JavaClass
    {
        /// <summary>
        /// The class.
        /// </summary>
        public JavaBalloonClass()
            : base(JavaBalloon.ClassName)
        {
        }

        /// <summary>
        /// new Balloon(Context, Builder).
        /// </summary>
        public override object NewObject(string signature, object[] args)
        {
            switch (signature)
            {
                case "(Landroid/content/Context;Lcom/telmelor/balloon/Balloon$Builder;)V":
                    return new JavaBalloon((Android.Content.Context)args[0], (BalloonBuilder)args[1]);
                default:
                    return base.NewObject(signature, args);
            }
        }
    }

    /// <summary>
    /// A balloon: a small view shown next to an anchor view.
    /// </summary>
    public sealed partial class JavaBalloon : JavaObject
    {
        /// <summary>
        /// The JNI name of the class.
        /// </summary>
        public const string ClassName = "com/telmelor/balloon/Balloon";

        /// <summary>
        /// A balloon made from the builder's current values.
        /// </summary>
        public JavaBalloon(Android.Content.Context context, BalloonBuilder builder)
        {
            Context = context;
            Builder = builder;
            ContentView = CreateContentView();
        }

        /// <summary>
        /// The JNI name of the class.
        /// </summary>
        public override string JavaClassName
        {
            get { return ClassName; }
        }

        /// <summary>
        /// The context the balloon was made in.
        /// </summary>
        public Android.Content.Context Context { get; }

        /// <summary>
        /// The builder it was made from.
        /// </summary>
        public BalloonBuilder Builder { get; }

        /// <summary>
        /// The balloon's view (its text and icon).
        /// </summary>
        public Android.Views.View ContentView { get; }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Text
        {
            get { return Builder.Get<string>("text"); }
        }

        /// <summary>
        /// The view the balloon is shown at, while it is shown.
        /// </summary>
        public Android.Views.View Anchor { get; private set; }

        /// <summary>
        /// Whether the balloon is shown.
        /// </summary>
        public bool IsShowing { get; private set; }

        /// <summary>
        /// Shows the balloon below <paramref name="anchor"/>.
        /// </summary>
        public void ShowAlignBottom(Android.Views.View anchor)
        {
            if (IsShowing)
            {
                return;
            }

            Anchor = anchor;
            IsShowing = true;
            lock (HostState.Balloons)
            {
                HostState.Balloons.Add(this);
            }
        }

        /// <summary>
        /// Hides the balloon.
        /// </summary>
        public void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }

            IsShowing = false;
            Anchor = null;
            lock (HostState.Balloons)
            {
                HostState.Balloons.Remove(this);
            }

            var listener = Builder.Get<object>("onBalloonDismissListener");
            if (listener != null)
            {
                JavaVM.CallManaged(listener, "onBalloonDismiss", "()V");
            }
        }

        /// <summary>
        /// A touch on <paramref name="target"/>: as the library's popup does, each shown balloon
        /// set to dismiss when clicked (a touch on its view) or when touched outside (a touch
        /// elsewhere, the library's default) is dismissed; the touch still goes on.
        /// </summary>
        public static void Touched(Android.Views.View target)
        {
            JavaBalloon[] shown;
            lock (HostState.Balloons)
            {
                shown = HostState.Balloons.ToArray();
            }

            foreach (var balloon in shown)
            {
                bool onBalloon = false;
                for (var v = target; v != null; v = v.Parent as Android.Views.View)
                {
                    onBalloon |= v == balloon.ContentView;
                }

                if (onBalloon ? balloon.Builder.Get("dismissWhenClicked", false) : balloon.Builder.Get("dismissWhenTouchOutside", true))
                {
                    balloon.Dismiss();
                }
            }
        }

        /// <summary>
        /// getContentView, isShowing, showAlignBottom, dismiss and the listeners (kept with the
        /// builder's values).
        /// </summary>
        public override object Invoke(string id, object[] args)
        {
            switch (id)
            {
                case "getOnBalloonClickListener.()Lcom/telmelor/balloon/OnBalloonClickListener;":
                    return Builder.Get<object>("onBalloonClickListener");
                case "setOnBalloonClickListener.(Lcom/telmelor/balloon/OnBalloonClickListener;)V":
                    Builder.Fields["onBalloonClickListener"] = args[0];
                    return null;
                case "getOnBalloonDismissListener.()Lcom/telmelor/balloon/OnBalloonDismissListener;":
                    return Builder.Get<object>("onBalloonDismissListener");
                case "setOnBalloonDismissListener.(Lcom/telmelor/balloon/OnBalloonDismissListener;)V":
                    Builder.Fields["onBalloonDismissListener"] = args[0];
                    return null;
                case "getOnBalloonOutsideTouchListener.()Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;":
                    return Builder.Get<object>("onBalloonOutsideTouchListener");
                case "setOnBalloonOutsideTouchListener.(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)V":
                    Builder.Fields["onBalloonOutsideTouchListener"] = args[0];
                    return null;
                case "getContentView.()Landroid/view/View;":
                    return ContentView;
                case "isShowing.()Z":
                    return IsShowing;
                case "showAlignBottom.(Landroid/view/View;)V":
                    ShowAlignBottom((Android.Views.View)args[0]);
                    return null;
                case "dismiss.()V":
                    Dismiss();
                    return null;
                default:
                    return base.Invoke(id, args);
            }
        }
    }
}
