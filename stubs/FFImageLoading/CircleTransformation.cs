// Stand-in for Xamarin.FFImageLoading's ITransformation and CircleTransformation (the image is drawn on the device only).
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
    }
}
