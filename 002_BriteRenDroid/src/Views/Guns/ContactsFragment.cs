/*
 * Shows the contacts list and draws a letter index over it. OnCreateView gives the list a per-item
 * template selector and a decoration. OnResume asks the view model for its first load. On every
 * draw pass, the decoration reads the scroll position and the current section from the list and
 * paints "#" plus A–Z as a column of labels. The matching label is drawn in bold black.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using BriteRen.Common.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Droid.Views.CustomComponents;
using System;
namespace BriteRen.Droid.Views.Guns
{
    [MvxFragmentPresentation(typeof(GunsContainerViewModel), Resource.Id.content_frame, true)]
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.content_frame, true)]
    [Register("ContactsFragment")]
    public class ContactsFragment : BaseFragment<ContactsViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_contacts;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            // The selector picks a row layout for each bound item. Rows are not forced into a
            // single template.
            recyclerView.ItemTemplateSelector = new ContactsItemSelector();
            var itemDecoration = new FastScrollRecyclerViewItemDecoration(view.Context);
            recyclerView.AddItemDecoration(itemDecoration);
            return view;
        }

        /// <summary>
        /// This runs on every resume, not only after creation, so InitialLoad is awaited each time
        /// the fragment comes back to the foreground. It is awaited after base.OnResume, so the
        /// lifecycle call has already completed.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            await ViewModel.InitialLoad();
        }
    }

    public class FastScrollRecyclerViewItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly Android.Content.Context _context;

        public FastScrollRecyclerViewItemDecoration(Android.Content.Context context)
        {
            _context = context;
        }

        public override void OnDrawOver(Canvas canvas, RecyclerView parent, RecyclerView.State state)
        {
            base.OnDrawOver(canvas, parent, state);
            // The parent must be a FastScrollRecyclerView. Any other RecyclerView makes this cast
            // throw InvalidCastException.
            FastScrollRecyclerView fastScrollRecyclerView = (FastScrollRecyclerView)parent;
            var textSize = fastScrollRecyclerView.ScaledWidth;
            var sx = fastScrollRecyclerView.Sx;
            var sy = fastScrollRecyclerView.Sy;
            // There are 27 slots: index 0 holds "#" and indexes 1–26 hold the letters.
            var possibleSections = new string[27];
            var currentSection = fastScrollRecyclerView.Section;
            var showSection = fastScrollRecyclerView.ShowLetter;
            possibleSections[0] = "#";
            Paint paint;
            // '[' is the character right after 'Z', so i runs from 'A' to 'Z' inclusive and fills
            // slots 1 through 26.
            for (int i = 'A', indexOfItems = 1; i < '[';)
            {
                var character = (char)i;
                possibleSections[indexOfItems] = character.ToString().ToUpper();
                i++;
                indexOfItems++;
            }
            paint = new Paint
            {
                AntiAlias = true
            };
            paint.SetStyle(Paint.Style.Fill);
            for (var currentIndex = 0; currentIndex < possibleSections.Length; currentIndex++)
            {
                // A label is highlighted only when ShowLetter is true, Section is non-null and
                // non-empty, and Section equals the label ignoring case. If any of these fails,
                // every label goes to the gray branch.
                if (showSection & currentSection != null && !currentSection.Equals("") && currentSection != null
                    && possibleSections[currentIndex].ToUpper().Equals(currentSection.ToUpper()))
                {
                    paint.Color = Color.Black;
                    paint.Alpha = 255;
                    paint.FakeBoldText = true;
                    paint.TextSize = textSize / 2;
                    // Labels are stacked by slot index, using half of ScaledWidth as the step.
                    // With ScaledWidth 40, the step is 20. "#" (index 0) sits at sy + PaddingTop +
                    // 20, "A" at +40, and "Z" (index 26) at +540, each drawn at x = sx + 20.
                    canvas.DrawText(possibleSections[currentIndex].ToUpper(), sx + paint.TextSize, sy + parent.PaddingTop
                        + paint.TextSize * (currentIndex + 1), paint);
                    paint.TextSize = textSize;
                }
                else
                {
                    // Labels that are not highlighted use the app's gray resource at alpha 200, in
                    // regular weight.
                    paint.Color = new Android.Graphics.Color(ContextCompat.GetColor(_context, Resource.Color.gray));
                    paint.Alpha = 200;
                    paint.FakeBoldText = false;
                    paint.TextSize = textSize / 2;
                    canvas.DrawText(possibleSections[currentIndex].ToUpper(), sx + paint.TextSize, sy + parent.PaddingTop
                        + paint.TextSize * (currentIndex + 1), paint);
                }

            }
        }
    }
}
