using System.Threading.Tasks;
using Xamarin.Forms;

namespace evletro.Buttons
{
    /// <summary>
    /// Base class for animations
    /// </summary>
    public abstract class kpAnimation : BindableObject, IAnimation
    {
        /// <summary>
        /// Subclasses must implement the animation; deriving from BindableObject lets its settings
        /// take part in binding.
        /// </summary>
        public abstract Task<bool> AnimateAsync<T>(T sender) where T : VisualElement;
    }
}
