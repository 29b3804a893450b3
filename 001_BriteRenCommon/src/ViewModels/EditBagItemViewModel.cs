using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// One quarry row of the edit-bag screen; the count is typed as text.
    /// </summary>
    public class EditBagItemViewModel : BaseItemViewModel
    {
        private string _quarryCount;

        public Quarry Quarry { get; }

        public string QuarryCount
        {
            get => _quarryCount;
            set => SetProperty(ref _quarryCount, value);
        }

        public EditBagItemViewModel(Quarry quarry)
        {
            Quarry = quarry;
            Caption = quarry.Name;
            QuarryCount = quarry.ActualCount > 0 ? quarry.ActualCount.ToString() : string.Empty;
        }
    }
}
