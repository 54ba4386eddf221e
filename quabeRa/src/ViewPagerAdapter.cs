/*
 * Supplies coach-mark pages to a ViewPager2 through FragmentStateAdapter, which reads ItemCount
 * and calls CreateFragment for each position it needs.
 */
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;
using quabeRa.Fragments;

namespace quabeRa
{
    public class ViewPagerAdapter : FragmentStateAdapter
    {
        /// <summary>
        /// Public and static, so one value is shared by every adapter. Raising it above 3 makes the
        /// extra positions fall to the default case and show plain empty fragments.
        /// </summary>
        public static int _totalPage = 3;

        public ViewPagerAdapter(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
        {
        }

        public override int ItemCount => _totalPage;

        public override AndroidX.Fragment.App.Fragment CreateFragment(int pos)
        {
            AndroidX.Fragment.App.Fragment frag = new AndroidX.Fragment.App.Fragment();

            // Position 1 shows CoachMarksFragment3 and position 2 shows CoachMarksFragment2, so
            // the page order differs from the class-number order.
            switch (pos)
            {
                case 0:
                    frag = new CoachMarksFragment1();
                    break;

                case 1:
                    frag = new CoachMarksFragment3();
                    break;

                case 2:
                    frag = new CoachMarksFragment2();
                    break;
                default:
                    break;
            }

            return frag;
        }
    }
}
