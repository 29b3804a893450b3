/*
 * Shows the in-common list in a RecyclerView and can be presented in the guns container or the
 * explore-details container, both using slide animations. Each view creation gives the list a new
 * InCommonTemplateSelector built from two layouts, one for user items and one for gun items.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views.Guns
{
    [MvxFragmentPresentation(
       typeof(GunsContainerViewModel),
       Resource.Id.content_frame, true,
       Resource.Animation.slide_in_from_right,
       Resource.Animation.slide_out_to_right,
       Resource.Animation.slide_in_from_left,
       Resource.Animation.slide_out_to_left)
       ]
    [MvxFragmentPresentation(
       typeof(ExploreDetailsContainerViewModel),
       Resource.Id.content_frame, true,
       Resource.Animation.slide_in_from_right,
       Resource.Animation.slide_out_to_right,
       Resource.Animation.slide_in_from_left,
       Resource.Animation.slide_out_to_left)
       ]
    [Register("InCommonListFragment")]
    public class InCommonListFragment : BaseFragment<InCommonListViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_in_common_list;

        public override View OnCreateView(LayoutInflater inflater,
                                          ViewGroup container,
                                          Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            MvxRecyclerView mvxRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.inCommonList_RecyclerView);

            // The selector is set on every OnCreateView because each call produces a new view with
            // a new list.
            mvxRecyclerView.ItemTemplateSelector = new InCommonTemplateSelector(Resource.Layout.list_item_user_in_common,
                                                                                Resource.Layout.list_item_gun_in_common);
            return view;
        }
    }
}
