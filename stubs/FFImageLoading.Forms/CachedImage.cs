// Stand-in for the Xamarin.FFImageLoading.Forms package: CachedImage, an Image that caches what
// it loads. Off a phone it is a plain Xamarin.Forms Image.
namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image view; here a plain <see cref="Xamarin.Forms.Image"/>.
    /// </summary>
    public class CachedImage : Xamarin.Forms.Image
    {
    }
}
