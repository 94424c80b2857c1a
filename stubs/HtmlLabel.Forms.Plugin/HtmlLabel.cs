// Stand-in for the HtmlLabel.Forms.Plugin package: HtmlLabel, a Label that renders HTML text.
// Off a phone it is a plain Xamarin.Forms Label holding the HTML as its text.
namespace LabelHtml.Forms.Plugin.Abstractions
{
    /// <summary>
    /// A label for HTML text; here a plain <see cref="Xamarin.Forms.Label"/>.
    /// </summary>
    public class HtmlLabel : Xamarin.Forms.Label
    {
    }
}
