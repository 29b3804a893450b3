/*
 * Represents one thumbnail in a small image gallery, keeping its position and raw URL and exposing
 * a Cloudinary-transformed URL built from the options given at construction.
 */
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
  public class SmallGalleryItemViewModel : BaseItemViewModel
  {
    private CloudinaryOptions _options;
    private string _imageUrl;
    private int _selectedIndex;

    public string ImageUrl
    {
      get => _imageUrl;
      set
      {
        SetProperty(ref _imageUrl, value);
        RaisePropertyChanged(() => CloudinaryModifiedImageUrl);
      }
    }

    public int SelectedIndex
    {
      get => _selectedIndex;
      set => SetProperty(ref _selectedIndex, value);
    }
    
    public string CloudinaryModifiedImageUrl => ImageUrl.ToCloudinaryUrl(_options);

    public SmallGalleryItemViewModel(int selectedIndex, string imageUrl, CloudinaryOptions options)
    {
      _options = options;
      SelectedIndex = selectedIndex;
      // Options are stored first because setting ImageUrl raises a notice for
      // CloudinaryModifiedImageUrl, which reads them.
      ImageUrl = imageUrl;
    }
  }
}
