/*
 * Downloads data over HTTP through one shared HttpClient and can deserialize it as XML. Both
 * methods let an exact OperationCanceledException through and replace every other failure with an
 * Exception carrying the localized could-not-retrieve message.
 */
using QUATETIA.i18n;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace QUATETIA
{
    public static class WebServices
    {
        /// <summary>
        /// Static and reused by every call, so connections are pooled across requests instead of
        /// being opened for each one.
        /// </summary>
        private static HttpClient _client = new HttpClient();

        public static async Task<T> GetRemoteDataAsync<T>(Uri uri)
        {
            try
            {
                Stream stream = await WebServices.GetRemoteDataAsync(uri);
                if (stream == null)
                    throw new Exception();
                return Serializer.Deserialize<T>(stream);
            }
            catch (Exception ex)
            {
                // The check compares the exact type, so subclasses such as TaskCanceledException
                // take the wrapping branch.
                if (ex.GetType() == typeof(OperationCanceledException))
                    throw;
                else
                    throw new Exception(AppResources.CouldNotRetrieveDataException);
            }

        }

        public static async Task<Stream> GetRemoteDataAsync(Uri uri)
        {
            try
            {
                CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromMilliseconds(Constants.Web.WebRequestTimeOut)); // time-out after ten seconds
                // ResponseContentRead makes GetAsync wait for the whole body before it returns, so
                // reading the bytes below does not wait on the network again.
                using (HttpResponseMessage response = await WebServices._client.GetAsync(uri, HttpCompletionOption.ResponseContentRead, cts.Token))
                {
                    // A non-success status throws here, but the catch below replaces that
                    // exception, so the status code never reaches the caller.
                    if (!response.IsSuccessStatusCode)
                        throw new Exception(response.StatusCode.ToString());

                    using (HttpContent content = response.Content)
                    {
                        // Copied out of the content, whose own stream is disposed with it.
                        Stream stream = new MemoryStream(await content.ReadAsByteArrayAsync());

                        if (stream == null)
                            throw new Exception();

                        return stream;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.GetType() == typeof(OperationCanceledException))
                    throw;
                else
                    throw new Exception(AppResources.CouldNotRetrieveDataException);
            }
        }
    }
}
