/*
 * Supplies the three onboarding slides to a `ViewPager`. Each page is inflated from one layout,
 * given the drawable at its position, and added to the container. The inflated view itself is the
 * key object, which `IsViewFromObject` and `DestroyItem` match against.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using JavaObject = Java.Lang.Object;

namespace BriteRen.Droid.Views.SignIn.Adapter
{
    public class OnBoardViewPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private Context _context;
        private LayoutInflater _layoutInflater;
        /// <summary>
        /// The order of this array is the slide order, and its length is the page count.
        /// </summary>
        int[] resources = { Resource.Drawable.onBoarding_Slide_01, Resource.Drawable.onBoarding_Slide_02, Resource.Drawable.onBoarding_Slide_03 };

        public OnBoardViewPagerAdapter(Context context, LayoutInflater layoutInflater)
        {
            _context = context;
            _layoutInflater = layoutInflater;
        }
    

        public override int Count
        {
            get { return resources.Length; }
        }

        public override bool IsViewFromObject(View view, JavaObject @object)
        {
            // A reference comparison: the page key is the very view that `InstantiateItem`
            // returned. The cast requires the item layout's root to be a `RelativeLayout`.
            return view == (RelativeLayout)@object;
        }

        public override JavaObject InstantiateItem(ViewGroup container, int position)
        {
            // Inflating with attachToRoot set to `false` and then calling `AddView` adds the page
            // exactly once, while still using the container's layout params.
            View view = _layoutInflater.Inflate(Resource.Layout.Pager_OnboardingItem, container, false);

            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.onboarding_imageView);
            // The pager keeps `position` within 0..`Count`-1, which indexes this array directly.
            imageView.SetImageResource(resources[position]);

            container.AddView(view);
 
            return view;
         }

        public override void DestroyItem(ViewGroup container, int position, JavaObject @object)
        {
            // Removes the same view that `InstantiateItem` added. The cast fails if the layout
            // root is not a `RelativeLayout`.
            container.RemoveView((RelativeLayout)@object);
        }
    }
}
