// Stand-in for the Microsoft.AppCenter package: the App Center SDK's start. Off a phone it is a
// crash-report service that accepts its start and sends nothing.
using System;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Starts App Center services; here it only records that it was started.
    /// </summary>
    public static class AppCenter
    {
        /// <summary>Whether <see cref="Start"/> has been called.</summary>
        public static bool Configured { get; private set; }

        /// <summary>Starts <paramref name="services"/> with <paramref name="appSecret"/>; sends nothing.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
        }
    }
}
