using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evletro.Buttons
{
    /// <summary>
    /// RotateFadeAnimation animates the element by rotating and increasing the opacity.
    /// </summary>
    public class RotateFadeAnimation : kpAnimation
    {
        /// <summary>
        /// The fade to property.
        /// </summary>
        public static readonly BindableProperty FadeToProperty =
            BindableProperty.Create(nameof(FadeTo), typeof(double), typeof(RotateFadeAnimation), 0.15);

        /// <summary>
        /// The property duration.
        /// </summary>
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(int), typeof(RotateFadeAnimation), 500);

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
            var originalRotation = sender.Rotation;
            var originalOpacity = sender.Opacity;

            try
            {
                // Each half gets (uint)Duration / 2 milliseconds, e.g. 500 gives 250 ms, and 501
                // also gives 250. The first half turns by 180 degrees relative to the current
                // angle while fading to FadeTo.
                var r1 = await Task.WhenAll(sender.RelRotateTo(180, (uint)Duration / 2), sender.FadeTo(FadeTo, (uint)Duration / 2));
                // The second 180-degree turn completes a full 360 while fading back to the opacity
                // saved before the first half.
                var r2 = await Task.WhenAll(sender.RelRotateTo(180, (uint)Duration / 2), sender.FadeTo(originalOpacity, (uint)Duration / 2));
                // After two relative turns the angle is 360 degrees past the start, e.g. 30
                // becomes 390. Resetting it looks the same but keeps the angle from growing on
                // each press.
                sender.Rotation = originalRotation;
                // True when any of the four animations reports cancellation.
                return r1[0] || r1[1] || r2[0] || r2[1];
            }
            catch (Exception)
            {
                sender.Rotation = originalRotation;
                sender.Opacity = originalOpacity;
                return true;
            }
        }
    }
}
