/*
 * Gives lazily created, process-wide access to the manifest resources embedded in the assembly
 * that defines Resources, either by name or as a list of names.
 */
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace QUATETIA
{
    public class Resources // implement singleton
    {
        private Resources() { }

        private Assembly Assembly
        {
            get
            {
                if (this._assembly == null)
                    this._assembly = typeof(Resources).GetTypeInfo().Assembly;
                return this._assembly;
            }
        }

        private static volatile Resources _current;

        private static readonly object _lockObject = new object();

        /// <summary>
        /// Double-checked locking: the volatile field lets later reads skip the lock, and the
        /// second check inside the lock keeps two racing threads from each creating an instance.
        /// </summary>
        public static Resources Current
        {
            get
            {
                if (_current == null)
                {
                    lock (_lockObject)
                    {
                        if (_current == null)
                            _current = new Resources();
                    }
                }

                return _current;
            }
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing; ReadXmlObject.FromResource turns
        /// that null into a FileNotFoundException.
        /// </summary>
        public Stream GetResourceStream(string resourceName)
        {
            return this.Assembly.GetManifestResourceStream(resourceName);
        }

        public List<string> GetResourceNames()
        {
            return new List<string>(this.Assembly.GetManifestResourceNames());
        }

        private Assembly _assembly;
        
    }
}
