using System;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace BriteRen.Droid.Views.CustomComponents
{
    /// <summary>
    /// Runs LoadMoreCommand (bound in the layout to the list view model's LoadMoreCommand) when
    /// the user scrolls near the end of the list; when Inverted, near its top instead.
    /// </summary>
    public class EndlessRecyclerView : MvxRecyclerView
    {
        /// <summary>
        /// How many items before the end the next page is asked for.
        /// </summary>
        private const int LoadMoreThreshold = 2;

        private bool _inverted;

        public ICommand LoadMoreCommand { get; set; }

        /// <summary>
        /// The list is stacked from the bottom, newest item last (as a chat); older items are
        /// loaded when scrolling up.
        /// </summary>
        public bool Inverted
        {
            get { return _inverted; }
            set
            {
                _inverted = value;
                if (GetLayoutManager() is LinearLayoutManager layoutManager)
                {
                    layoutManager.StackFromEnd = value;
                }
            }
        }

        public EndlessRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public EndlessRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected EndlessRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnScrolled(int dx, int dy)
        {
            base.OnScrolled(dx, dy);

            if (!(GetLayoutManager() is LinearLayoutManager layoutManager) || LoadMoreCommand == null)
            {
                return;
            }

            var nearEdge = Inverted
                ? dy < 0 && layoutManager.FindFirstVisibleItemPosition() <= LoadMoreThreshold
                : dy > 0 && layoutManager.FindLastVisibleItemPosition() >= layoutManager.ItemCount - 1 - LoadMoreThreshold;

            // The async command cannot run again while a page is still loading.
            if (nearEdge && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }
    }
}
