/*
 * Loads SkiaSharp bitmaps from a local file, an embedded resource or a web address. All three
 * routes end in one decoder that takes ownership of the stream and disposes it.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;

namespace QUATETIA.ContentViews
{
   public class SKBitmapLoader
   {
      /// <summary>
      /// One client is shared by all web loads and is created once by the static constructor.
      /// </summary>
      static HttpClient _client;
      static SKBitmapLoader()
      {
         _client = new HttpClient();
      }

      public static SKBitmap LoadLocalFileBitmap(string filePath)
      {
         using (FileStream stream = File.OpenRead(filePath))
         {
            return SKBitmapFromStream(stream);
         }
      }

      public static SKBitmap LoadResourceBitmap(string resourceName)
      {
         Assembly assembly = typeof(SKBitmapLoader).GetTypeInfo().Assembly;
         // The name must match the full embedded-resource name, as the IO constants build it.
         Stream stream = assembly.GetManifestResourceStream(resourceName);
         return SKBitmapFromStream(stream);
      }

      /// <summary>
      /// The request is cancelled after Web.WebRequestTimeOut milliseconds. A non-success status
      /// throws with the status code as its message.
      /// </summary>
      public static async Task<SKBitmap> LoadWebBitmap(string pathtoBitmap)
      {
         var cancellationTokenSource = new CancellationTokenSource(millisecondsDelay: Constants.Web.WebRequestTimeOut);
         // The response is disposed when the method returns, after the stream has already been
         // decoded.
         using var response = await _client.GetAsync(pathtoBitmap, cancellationTokenSource.Token);
         if (response.IsSuccessStatusCode)
         {
            Stream stream = await response.Content.ReadAsStreamAsync();
            return SKBitmapFromStream(stream);
         }
         else
         {
            throw new Exception(response.StatusCode.ToString());
         }

      }

      /// can only read the stream once!!!!
      static SKBitmap SKBitmapFromStream(Stream stream)
      {
         // Disposing here means the caller's stream cannot be read again after decoding.
         using (stream)
         {
            using (SKManagedStream skStream = new SKManagedStream(stream))
            {
               return SKBitmap.Decode(skStream);
            }
         }
      }
   }
}
