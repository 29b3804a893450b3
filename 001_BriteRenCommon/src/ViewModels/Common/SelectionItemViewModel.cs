/*
 * Selectable list entry carrying an ItemId, published along with the selection screen's items.
 */
namespace BriteRen.Common.ViewModels.Common
{
	public class SelectionItemViewModel : BaseItemViewModel
	{
		string _itemId;
		public string ItemId
		{
			get => _itemId;
			set => SetProperty(ref _itemId, value);
		}

		public SelectionItemViewModel()
		{
		}
	}
}
