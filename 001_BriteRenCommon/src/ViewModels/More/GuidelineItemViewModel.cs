/*
 * Wraps one Guidelines model for a list row. It copies the title into Caption and exposes the
 * image and description, each falling back to an empty string when there is no model.
 */
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels.More
{
	public class GuidelineItemViewModel : BaseItemViewModel
	{
		private Guidelines _guidelines;
		public Guidelines Guidelines
		{
			get { return _guidelines; }
			set
			{
				SetProperty(ref _guidelines, value);
				Caption = _guidelines.Title;
				// Image and Description read through Guidelines, so their bindings must be told
				// when it changes.
				RaisePropertyChanged(() => Image);
				RaisePropertyChanged(() => Description);
			}
		}

		public string Image
		{
			get { return Guidelines?.Image ?? string.Empty; }
		}

		public string Description
		{
			get { return Guidelines?.Description ?? string.Empty; }
		}

		public GuidelineItemViewModel(Guidelines guidelines)
		{
			Guidelines = guidelines;
		}
	}
}
