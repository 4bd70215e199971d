/*
 * STAND-IN state of the add-on's web service: the composites read from data.xml (with {base}
 * replaced by this server's address), the upload buffers and the uploaded files, all in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Ixdario.Business.Server
{
    public static class Store
    {
        public class Buffer
        {
            public readonly MemoryStream Data = new MemoryStream();
            public string Mime;
            public string Extension;
        }

        static readonly object sync = new object();
        static readonly Dictionary<Guid, Composite> objects = new Dictionary<Guid, Composite>();
        static readonly Dictionary<Guid, Buffer> buffers = new Dictionary<Guid, Buffer>();
        static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        static string filesFolder;

        public static string BaseUrl { get; private set; }

        public static object Sync { get { return sync; } }

        public static void Load(string baseUrl, string dataFile)
        {
            lock (sync)
            {
                BaseUrl = baseUrl;
                filesFolder = Path.Combine(Path.GetDirectoryName(dataFile), "files");
                objects.Clear();
                string xml = File.ReadAllText(dataFile).Replace("{base}", baseUrl);
                List<Composite> roots = (List<Composite>)new XmlSerializer(typeof(List<Composite>)).Deserialize(new StringReader(xml));
                foreach (Composite root in roots)
                    Index(root);
            }
        }

        static void Index(Composite composite)
        {
            objects[composite.Uid] = composite;
            foreach (Composite child in composite.Children)
                Index(child);
        }

        public static Composite Get(Guid uid)
        {
            Composite result;
            objects.TryGetValue(uid, out result);
            return result;
        }

        public static IEnumerable<T> All<T>() where T : Composite
        {
            foreach (Composite c in objects.Values)
                if (c is T)
                    yield return (T)c;
        }

        public static void Add(Composite composite)
        {
            Index(composite);
        }

        /// <summary>The buffer of that uid, made when the uid is null.</summary>
        public static KeyValuePair<Guid, Buffer> GetBuffer(Guid? uid)
        {
            Guid key = uid ?? Guid.NewGuid();
            Buffer buffer;
            if (!buffers.TryGetValue(key, out buffer))
            {
                if (uid.HasValue)
                    throw new ArgumentException("No buffer " + uid);
                buffers.Add(key, buffer = new Buffer());
            }
            return new KeyValuePair<Guid, Buffer>(key, buffer);
        }

        public static void ReleaseBuffer(Guid uid)
        {
            buffers.Remove(uid);
        }

        /// <summary>Keeps the bytes as a file this server serves, and answers its address.</summary>
        public static string PutFile(string path, byte[] data)
        {
            lock (sync)
                files[path] = data;
            return BaseUrl + path;
        }

        public static byte[] GetFile(string path)
        {
            lock (sync)
            {
                byte[] data;
                if (files.TryGetValue(path, out data))
                    return data;
            }
            string full = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(filesFolder), path));
            if (path.StartsWith("files/") && full.StartsWith(filesFolder) && File.Exists(full))
                return File.ReadAllBytes(full);
            return null;
        }
    }
}
