// Stand-in for the Microsoft.AppCenter package: the App Center SDK's start. Off a phone it is a
// crash-report service that accepts its start and sends nothing.
using System;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Starts App Center services; here it accepts the start and sends nothing.
    /// </summary>
    public static class AppCenter
    {
        /// <summary>Starts <paramref name="services"/> with <paramref name="appSecret"/>; sends nothing.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
