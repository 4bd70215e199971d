/*
 * The local cache of the composites' images: an image is downloaded once from the URI that the
 * composite names for the verb, kept as a file, and read from there. The downloads run in the
 * background; their end always gives an ImageCacheState, whose image is the error image when the
 * composite has no URI for the verb or the download fails.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Ixdario.Business;

namespace Ixdario.Workflow.LocalStorage
{
    public class ImageCacheState
    {
        private readonly string fileName;
        private readonly Image image;

        public ImageCacheState(string fileName, Image image)
        {
            this.fileName = fileName;
            this.image = image;
        }

        /// <summary>The cached file, or null when nothing could be cached.</summary>
        public string FileName
        {
            get { return fileName; }
        }

        public Image Image
        {
            get { return image; }
        }
    }

    public static class FileCache
    {
        private static readonly object sync = new object();

        public static string CacheFolder
        {
            get { return Path.Combine(Path.Combine(Path.GetTempPath(), "Ixdario"), "FileCache"); }
        }

        public static IAsyncResult BeginDownloadObjectImage(Composite composite, RawVerb verb, AsyncCallback callback, object state)
        {
            return Begin(() => Load(composite, verb, Size.Empty, PixelFormat.Format32bppArgb), callback, state);
        }

        /// <summary>As BeginDownloadObjectImage, with the image made to fit the size, in that pixel format.</summary>
        public static IAsyncResult BeginDownloadAndSizeObjectImage(Composite composite, RawVerb verb, Size size, PixelFormat format, AsyncCallback callback, object state)
        {
            return Begin(() => Load(composite, verb, size, format), callback, state);
        }

        public static ImageCacheState EndDownloadObjectImage(IAsyncResult result)
        {
            return ((Task<ImageCacheState>)result).Result;
        }

        private static IAsyncResult Begin(Func<ImageCacheState> load, AsyncCallback callback, object state)
        {
            Task<ImageCacheState> task = Task.Factory.StartNew(s => load(), state);
            if (callback != null)
                task.ContinueWith(t => callback(t));
            return task;
        }

        private static ImageCacheState Load(Composite composite, RawVerb verb, Size size, PixelFormat format)
        {
            try
            {
                Uri uri = composite.Uris[verb];
                if (uri == null)
                    return new ImageCacheState(null, Ixdario.Windows.Properties.Resources.LoadingErrorImage);

                string file = Path.Combine(CacheFolder, string.Format("{0}.{1}{2}", composite.Uid, verb, Path.GetExtension(uri.AbsolutePath)));
                lock (sync)
                {
                    if (!File.Exists(file))
                    {
                        Directory.CreateDirectory(CacheFolder);
                        using (WebClient client = new WebClient())
                            client.DownloadFile(uri, file + ".part");
                        File.Move(file + ".part", file);
                    }
                }

                Image image;
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(file)))
                    image = Image.FromStream(stream);
                if (size.Width > 0 && size.Height > 0)
                    image = Fit(image, size, format);
                return new ImageCacheState(file, image);
            }
            catch (Exception ex)
            {
                IxdarioContext.TraceError(ex, "Unexpected exception while downloading an image.");
                return new ImageCacheState(null, Ixdario.Windows.Properties.Resources.LoadingErrorImage);
            }
        }

        /// <summary>The image at its size when it fits, else scaled down to fit, keeping its proportions.</summary>
        private static Image Fit(Image image, Size size, PixelFormat format)
        {
            float scale = Math.Min(1f, Math.Min((float)size.Width / image.Width, (float)size.Height / image.Height));
            Bitmap result = new Bitmap(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)), format);
            using (Graphics graphics = Graphics.FromImage(result))
                graphics.DrawImage(image, new Rectangle(Point.Empty, result.Size));
            image.Dispose();
            return result;
        }
    }
}
