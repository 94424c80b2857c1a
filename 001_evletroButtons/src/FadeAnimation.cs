using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evletro.Buttons
{
    /// <summary>
    /// FadeAnimation animates the element by decreasing the opacity.
    /// </summary>
    public class FadeAnimation : kpAnimation
    {
        /// <summary>
        /// The fade to property.
        /// </summary>
        public static readonly BindableProperty FadeToProperty =
            BindableProperty.Create(nameof(FadeTo), typeof(double), typeof(FadeAnimation), 0.15);

        /// <summary>
        /// The duration property.
        /// </summary>
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(int), typeof(FadeAnimation), 200);

        /// <summary>
        /// Gets the value to fade to.
        /// </summary>
        public double FadeTo
        {
            get { return (double)GetValue(FadeToProperty); }
            set { SetValue(FadeToProperty, value); }
        }

        /// <summary>
        /// Gets the duration of the animation.
        /// </summary>
        public int Duration
        {
            get { return (int)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Animates the sender, generic, it can be any VisualElement.
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="sender">Sender.</param>
        /// <typeparam name="T">The type of the sender. Must be inherited from VisualElement.</typeparam>
        public override async Task<bool> AnimateAsync<T>(T sender)
        {
            var originalOpacity = sender.Opacity;
            try
            {
                // The opacity jumps to FadeTo at once with no transition, so the press shows
                // immediately. Only the return to the original opacity is animated.
                sender.Opacity = FadeTo;
                // The whole Duration goes to fading back with CubicIn easing, e.g. 200 ms by
                // default. The result follows Xamarin.Forms: true when the animation was
                // cancelled, false when it finished.
                return await sender.FadeTo(originalOpacity, (uint)Duration, Easing.CubicIn);
            }
            catch (Exception)
            {
                // Restores the look saved before the jump and reports true, the same value a
                // cancelled animation returns.
                sender.Opacity = originalOpacity;
                return true;
            }
        }
    }
}
