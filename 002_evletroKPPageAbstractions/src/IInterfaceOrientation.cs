namespace evletro.KPPage.Abstractions
{
    /// <summary>
    /// Platform service resolved through DependencyService. Every call in KPPage assumes an
    /// implementation is registered.
    /// </summary>
    public interface IInterfaceOrientation
    {
        /// <summary>
        /// True when the native safe-area setting is available. KPPage then uses it instead of
        /// adding padding itself.
        /// </summary>
        bool CanSetUseSafeArea();

        void SetToLandscape();
        void SetToLandscapeLeft();
        void SetToLandscapeRight();
        void SetToPortrait();
        void SetToPortraitUpsideDown();
        void SetToAny();
        InterfaceOrientation Get();
        InterfaceOrientation[] DefaultAppInterfaceOrientations
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Several values overlap. KPPage reduces each value to portrait, landscape or both.
    /// </summary>
    public enum InterfaceOrientation
    {
        /// <summary>
        ///     Portrait (normal and upside down) and Landscape (Left and Right)
        /// </summary>
        All,

        /// <summary>
        ///     All except upside down
        /// </summary>
        AllButUpsideDown,

        /// <summary>
        ///     Landscape Left and Right
        /// </summary>
        Landscape,

        /// <summary>
        ///     Portrait
        /// </summary>
        Portrait,

        /// <summary>
        ///     Portrait Upside Down
        /// </summary>
        PortraitUpsideDown,

        /// <summary>
        ///     Landscape Left
        /// </summary>
        LandscapeLeft,

        /// <summary>
        ///     Landscape Right
        /// </summary>
        LandscapeRight,

        /// <summary>
        /// Ignored when KPPage picks an orientation.
        /// </summary>
        Undefined
    }
}
