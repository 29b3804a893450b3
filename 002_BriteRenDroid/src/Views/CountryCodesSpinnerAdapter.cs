/*
 * Supplies spinner rows that show each country code's number, reading items straight from the
 * bound observable collection by position. The closed spinner and its drop-down list share one row
 * builder. That builder reuses recycled rows and records every row it hands out, so disposing the
 * adapter also disposes those views.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Models;
using System.Linq;

namespace BriteRen.Droid.Views
{
    public class CountryCodesSpinnerAdapter : BaseAdapter
    {
        private readonly MvxObservableCollection<CountryCode> _collectionViewModel;
        private readonly Context _context;
        private readonly IList<View> _views = new List<View>();

        public CountryCodesSpinnerAdapter(Context context, MvxObservableCollection<CountryCode> data)
        {
            _context = context;
            _collectionViewModel = data;
        }

        /// <summary>
        /// Callers get the typed item here, because GetItem always returns null. ElementAt throws
        /// if the position is outside the collection.
        /// </summary>
        public CountryCode GetItemAtPosition(int position)
        {
            return _collectionViewModel.ElementAt(position);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// A null collection counts as zero rows.
        /// </summary>
        public override int Count => _collectionViewModel?.Count() ?? 0;

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent,true);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent, false);
        }

        private View GetCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
        {
            var data = _collectionViewModel.ElementAt(position);
            // Inflates a layout for each new row
            LayoutInflater inflater = LayoutInflater.From(_context);
            // A recycled convertView is reused, so only new rows are inflated; each is kept in the
            // list so it can be disposed later.
            View spinnerRow = convertView ?? inflater.Inflate(Resource.Layout.spinner_countrycode, parent, false);

            // Display text item
            TextView text = spinnerRow.FindViewById<TextView>(Resource.Id.textview_countrycode);
            text.Text = data.CountryCodeNumber;

            // Register views
            if (!_views.Contains(spinnerRow))
            {
                _views.Add(spinnerRow);
            }
            
            
            return spinnerRow;
        }

        private void ClearViews()
        {

            foreach (var view in _views)
            {
                view.Dispose();
            }

            _views.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // Tracked views are disposed before the base disposal. Clearing the list means a
            // second Dispose call has nothing left to dispose again.
            ClearViews();
            base.Dispose(disposing);
        }
    }
}
