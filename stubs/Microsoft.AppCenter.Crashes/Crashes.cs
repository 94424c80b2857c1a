// Stand-in for the Microsoft.AppCenter.Crashes package: the crash-report service, named to
// AppCenter.Start as typeof(Crashes). It reports nothing.
namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// The crash-report service; here only a type to pass to AppCenter.Start.
    /// </summary>
    public static class Crashes
    {
    }
}
