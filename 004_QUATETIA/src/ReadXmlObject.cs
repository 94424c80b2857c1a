/*
 * Loads XML-serialized objects of a caller-chosen type from a file on disk, from a resource
 * embedded in the assembly, or from a server through WebServices. LocalOrDefault uses the file
 * when it exists and otherwise the embedded copy. Both synchronous readers turn any
 * deserialization failure into an InvalidDataException whose message is the path or resource name.
 */
using QUATETIA.i18n;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace QUATETIA
{
    public static class ReadXmlObject
    {
        public static T LocalOrDefault<T>(string localPath, string defaultResourceName)
        {
            // File.Exists is false for a missing file and also for a null or empty path, so those
            // cases fall back to the resource as well.
            if (!File.Exists(localPath))
                return ReadXmlObject.FromResource<T>(defaultResourceName);
            return ReadXmlObject.FromLocalFileSystem<T>(localPath);
        }

        public static T FromLocalFileSystem<T>(string localPath)
        {
            // File.OpenRead throws on its own for a missing or unreadable file; that happens
            // outside the try, so such errors pass through unwrapped.
            using (FileStream? fileStream = File.OpenRead(localPath))
            {
                if (fileStream == null)
                    throw new FileNotFoundException(localPath);
                try
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(fileStream);
                }
                catch
                {
                    throw new InvalidDataException(localPath);
                }
            }
        }

        public static async Task<T> FromServer<T>(Uri uri)
        {
            return await WebServices.GetRemoteDataAsync<T>(uri);
        }

        public static T FromResource<T>(string resourceName)
        {
            using (Stream? resourceStream = Resources.Current.GetResourceStream(resourceName))
            {
                if (resourceStream == null)
                    throw new FileNotFoundException(resourceName);
                try
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(resourceStream);
                }
                catch
                {
                    throw new InvalidDataException(resourceName);
                }
            }
        }
    }
}
