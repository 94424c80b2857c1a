using System.Threading.Tasks;
using Xamarin.Forms;

namespace evletro.Buttons
{
    /// <summary>
    /// Interface containing a method for applying
    /// an animation to a VisualElement.
    /// </summary>
    public interface IAnimation
    {
        /// <summary>
        /// The element type is generic so callers keep their concrete VisualElement type.
        /// </summary>
        Task<bool> AnimateAsync<T>(T sender) where T : VisualElement;
    }
}
