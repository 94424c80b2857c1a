using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUATETIA.i18n
{
    /// <summary>
    /// The markup {i18n:Translate Key} or {i18n:Translate Text=Key}: the string of that key in
    /// the app's resources, in the phone's language; the key itself when there is none.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Text == null ? string.Empty : AppResources.ResourceManager.GetString(Text, AppResources.Culture) ?? Text;
        }
    }
}
