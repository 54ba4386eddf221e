// Stand-in for the Java library behind 005 (com.telmelor.balloon): the balloon's content view.
namespace Android.StandIn.Balloon
{
    public sealed partial class JavaBalloon
    {
        private Android.Views.View CreateContentView()
        {
            return null;
        }
    }
}
