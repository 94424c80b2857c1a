/*
 * Extends the Xamarin.Forms Button with bindable images for pressed and disabled states, an image
 * Aspect, a list of animations and a PressedDown event. The class only stores these values and
 * raises the event on request; nothing here swaps images or runs the animations.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace evletro.Buttons
{
    /// <summary>
    /// Custom implementation of the ImageButton class.
    /// It implements functionality for changing the
    /// button image on a button-down event.
    /// </summary>
    public class ImageButton : Button
    {
        /// <summary>
        /// Raised only through SendPressedDown, which this class never calls itself.
        /// </summary>
        public event EventHandler PressedDown;
        
        /// <summary>
        /// Get-only and created empty in the constructor, so callers add animations to this same
        /// list.
        /// </summary>
        public List<IAnimation> Animations { get; }

        /// <summary>
        /// Reads and writes the inherited Image value; 'new' only hides the base member.
        /// </summary>
        public new FileImageSource Image
        {
            get { return base.Image; }
            set { base.Image = value; }
        }

        public FileImageSource PressedImage
        {
            get { return (FileImageSource)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }

        public FileImageSource DisabledImage
        {
            get { return (FileImageSource)GetValue(DisabledImageProperty); }
            set { SetValue(DisabledImageProperty, value); }
        }

        public Aspect Aspect
        {
            get { return (Aspect)GetValue(AspectProperty); }
            set { SetValue(AspectProperty, value); }
        }

        public ImageButton() : base()
        {
            Animations = new List<IAnimation>();
        }

        public void SendPressedDown()
        {
            PressedDown?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// With no propertyChanged callback, setting this value triggers nothing in this class.
        /// </summary>
        public static readonly BindableProperty PressedImageProperty = BindableProperty.Create(
        propertyName: nameof(PressedImage),
        returnType: typeof(FileImageSource),
        declaringType: typeof(ImageButton),
        propertyChanged: null);

        public static readonly BindableProperty DisabledImageProperty = BindableProperty.Create(
        propertyName: nameof(DisabledImage),
        returnType: typeof(FileImageSource),
        declaringType: typeof(ImageButton),
        propertyChanged: null);

        /// <summary>
        /// With no default value given, Aspect starts as the enum's default.
        /// </summary>
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(
        propertyName: nameof(Aspect),
        returnType: typeof(Aspect),
        declaringType: typeof(ImageButton));
    }
}
