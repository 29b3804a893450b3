/*
 * Search result row for a location, built either from a location alone or from a shoot and that
 * shoot's location. The caption follows the location's Title.
 */
using BriteRen.Common.Enum;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    public class LocationSearchItemViewModel : SearchItemViewModel
    {
        private Location _location;
        public Location Location
        {
            get => _location;
            set
            {
                SetProperty(ref _location, value);
                Caption = _location?.Title;
            }
        }
        /// <summary>
        /// Only the shoot constructor sets this, so it stays null for rows built from a location.
        /// </summary>
        public Shoot Shoot { get; set; }

        public override SearchResultType SearchResultType => SearchResultType.Location;

        public LocationSearchItemViewModel(Location location)
        {
            Location = location;
        }

        public LocationSearchItemViewModel(Shoot shoot)
        {
            // shoot must not be null, because its Location is read before anything else is set.
            Location = shoot.Location;
            Shoot = shoot;
        }
    }
}
