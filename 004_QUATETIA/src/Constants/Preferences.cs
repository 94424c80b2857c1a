/*
 * Pairs each stored-setting key with its default value. The defaults are typed as bool, int or
 * DateTime. The key strings, not the constant names, identify stored values, so changing a key
 * string stops earlier stored values from being found.
 */
using System;

namespace QUATETIA.Constants
{
   /// <summary>
   /// The System import is needed only for the two DateTime defaults.
   /// </summary>
   public static class Preferences
   {
      // Store key and default value
      public const string AboutPageShowNoMoreKey = "AboutPageShowNoMoreKey";
      public const bool AboutPageShowNoMoreDefault = false;

      public const string MapsCompassEnabledKey = "MapsCompassEnabledKey";
      public const bool MapsCompassEnabledDefault = true;

      /// <summary>
      /// The key string differs from the constant name, since "Rotation" differs from "Rotate", and
      /// the stored value follows the string.
      /// </summary>
      public const string MapsRotateGesturesEnabledKey = "MapsRotationGesturesEnabledKey";
      public const bool MapsRotateGesturesDefault = true;

      public const string MapsScrollGesturesEnabledKey = "MapsScrollGesturesEnabledKey";
      public const bool MapsScrollGesturesEnabledDefault = true;

      public const string MapsTiltGesturesEnabledKey = "MapsTiltGesturesEnabledKey";
      public const bool MapsTiltGesturesEnabledDefault = true;

      public const string MapsZoomGesturesEnabledKey = "MapsZoomGesturesEnabledKey";
      public const bool MapsZoomGesturesEnabledDefault = true;

      public const string MapsZoomControlsEnabledKey = "MapsZoomControlsEnabledKey";
      public const bool MapsZoomControlsEnabledDefault = true;

      /// <summary>
      /// This is another key string that differs from its constant name: the "Is" is dropped.
      /// </summary>
      public const string MapsIsTrafficEnabledKey = "MapsTrafficEnabledKey";
      public const bool MapsIsTrafficEnabledDefault = false;

      public const string MapsMyLocationEnabledKey = "MapsMyLocationEnabledKey";
      public const bool MapsMyLocationEnabledDefault = true;

      public const string MapsMyLocationButtonEnabledKey = "MapsMyLocationButtonEnabledKey";
      public const bool MapsMyLocationButtonEnabledDefault = true;

      public const string MapsMapTypeKey = "MapsMapTypeKey";
      public const int MapsMapTypeDefault = 0;

      public const string VersionedFilesLastUpdateKey = "VersionedFilesLastUpdateKey";
      /// <summary>
      /// DateTime cannot be const, so this default is static readonly. MinValue compares earlier
      /// than any recorded update time.
      /// </summary>
      public static readonly DateTime VersionedFilesLastUpdateDefault = DateTime.MinValue;

      public const string VersionedFilesSuccessfullyInitializedKey = "VersionedFilesSuccessfullyInitializedKey";
      public const bool VersionedFilesSuccessfullyInitializedDefault = false;

      /// <summary>
      /// The three route-length flags all default to true, so every length is shown until a stored
      /// value says otherwise.
      /// </summary>
      public const string ShowShortRouteKey = "ShowShortRouteKey";
      public const bool ShowShortRouteDefault = true;

      public const string ShowMediumRouteKey = "ShowMediumRouteKey";
      public const bool ShowMediumRouteDefault = true;

      public const string ShowLongRouteKey = "ShowLongRouteKey";
      public const bool ShowLongRouteDefault = true;

      /// <summary>
      /// This consent setting defaults to true, while the always-report and asked flags below
      /// default to false.
      /// </summary>
      public const string AllowGoogleMapsKey = "AllowGoogleMapsKey";
      public const bool AllowGoogleMapsDefault = true;

      public const string AllowAlwaysCrashReportingKey = "AllowAlwaysCrashReportingKey";
      public const bool AllowAlwaysCrashReportingDefault = false;

      public const string DidAskUserMapsConsentKey = "DidAskUserMapsConsentKey";
      public const bool DidAskUserMapsConsentDefault = false;

      /// <summary>
      /// The name is used as it stands, and the key string matches it exactly.
      /// </summary>
      public const string LatestedRetrievedMessageKey = "LatestedRetrievedMessageKey";
      public const int LatestedRetrievedMessageDefault = 0;

      /// <summary>
      /// Like the versioned-files timestamp, this uses MinValue because a DateTime cannot be a
      /// constant.
      /// </summary>
      public const string MessagesLastUpdateKey = "MessagesLastUpdateKey";
      public static readonly DateTime MessagesLastUpdateDefault = DateTime.MinValue;
   }
}
