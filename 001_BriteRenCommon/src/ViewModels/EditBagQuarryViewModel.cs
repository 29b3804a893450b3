using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// One quarry count on the game card, either recorded on the shoot or just edited.
    /// </summary>
    public class EditBagQuarryViewModel : BaseItemViewModel
    {
        public Quarry Quarry { get; }

        public string QuarryCount => Quarry.ActualCount.ToString();

        public EditBagQuarryViewModel(Quarry quarry)
        {
            Quarry = quarry;
            Caption = quarry.Name;
        }

        /// <summary>
        /// A count that is not a number becomes 0.
        /// </summary>
        public EditBagQuarryViewModel(EditBagItemViewModel item)
            : this(new Quarry(item.Quarry.Id, item.Quarry.Name, int.TryParse(item.QuarryCount, out var count) ? count : 0))
        {
        }
    }
}
