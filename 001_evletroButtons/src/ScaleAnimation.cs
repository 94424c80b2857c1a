using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace evletro.Buttons
{
    /// <summary>
    /// ScaleAnimation animates the element by scaling.
    /// </summary>
    public class ScaleAnimation : kpAnimation
    {
        /// <summary>
        /// The scale to property.
        /// </summary>
        public static readonly BindableProperty ScaleToProperty =
            BindableProperty.Create(nameof(ScaleTo), typeof(double), typeof(ScaleAnimation), 0.9);

        /// <summary>
        /// The duration property.
        /// </summary>
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(int), typeof(ScaleAnimation), 300);

        /// <summary>
        /// Gets the value to scale to.
        /// </summary>
        public double ScaleTo
        {
            get { return (double)GetValue(ScaleToProperty); }
            set { SetValue(ScaleToProperty, value); }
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
            var originalScale = sender.Scale;
            try
            {
                // The cast comes before the integer division, so the default 300 gives 150 ms for
                // each direction.
                var r = await sender.ScaleTo(ScaleTo, (uint)Duration / 2);
                // False means the shrink finished. Only then does the element scale back, within
                // the same 150 ms.
                if (!r)
                {
                    r = await sender.ScaleTo(originalScale, (uint)Duration / 2);
                }

                return r;
            }
            catch (Exception)
            {
                // A failure restores the saved scale and reports true, as a cancellation would.
                sender.Scale = originalScale;
                return true;
            }
        }
    }
}
