/*
 * Shows the bag editing screen for a shoot. After the base class inflates the layout, it finds the
 * quarry list view and turns on its `Expanded` mode, keeping a reference in a field.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentationAttribute(
        typeof(ShootsContainerViewModel),
        Resource.Id.content_frame,
        true,
        exitAnimation: Resource.Animation.slide_out_to_right,
        popEnterAnimation: Resource.Animation.slide_in_from_left)]
    public class EditBagFragment : BaseFragment<EditBagViewModel>
    {
        private MvxExpandableHeightListView _quarryList;

        protected override int LayoutId => Resource.Layout.EditBagView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _quarryList = view.FindViewById<MvxExpandableHeightListView>(Resource.Id.edit_bag_quarry_list);

            // `Expanded` is a property of the custom list component, set on every view creation.
            _quarryList.Expanded = true;

            return view;
        }
    }
}
