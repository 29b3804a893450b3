/*
 * Item model for one large gallery image. It holds the image and a command that opens the offline
 * info screen through the navigation service given to the constructor.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Models;
using BriteRen.Common.ViewModels.Offline;

namespace BriteRen.Common.ViewModels.Shoots
{
	public class ShootEventGalleryLargeItemViewModel : BaseItemViewModel
	{
		#region properties

		private IMvxNavigationService _navigationService;

		private Image _image;

		public Image Image
		{
			get { return _image; }
			set { SetProperty(ref _image, value); }
		}
		#endregion

		#region bingings
		/// <summary>
		/// A new command is built on each read, and the navigation it starts is not awaited.
		/// </summary>
		public IMvxCommand OfflineInfoCommand => new MvxCommand(() => _navigationService.Navigate<OfflineInfoScreenViewModel>());

		#endregion

		#region constructor

		public ShootEventGalleryLargeItemViewModel(IMvxNavigationService navigationService, Image image)
		{
			_navigationService = navigationService;
			Image = image;
		}
		#endregion
	}
}
