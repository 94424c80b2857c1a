// Stand-in for the Lottie.Forms package: AnimationView, which plays a Lottie (JSON) animation.
// Off a phone it is a plain view that keeps its settings and plays nothing.
namespace Lottie.Forms
{
    /// <summary>
    /// A Lottie animation view; here a plain <see cref="Xamarin.Forms.View"/>.
    /// </summary>
    public class AnimationView : Xamarin.Forms.View
    {
        /// <summary>The animation's file name.</summary>
        public string Animation { get; set; }

        /// <summary>Whether the animation starts by itself.</summary>
        public bool AutoPlay { get; set; }

        /// <summary>Whether the animation repeats.</summary>
        public bool Loop { get; set; }
    }
}
