/*
 * Describes an ad provider held in an external assembly and turns that description into a live
 * AdProviderBase instance. CreateAdProvider downloads the assembly from AssemblyUri to a local
 * file when that file is absent or empty, loads it, resolves AdProviderType inside it and
 * instantiates that type. The resolved Type is cached on the instance, so later calls skip
 * downloading and loading. Each provider created this way gets a back-reference to the
 * AdProviderInfo that described it.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;

namespace Ixdario.Business
{
    public class AdProviderInfo : Composite
    {
        /// <summary>
        /// Type resolved by the first successful load; once it is set, the assemblyFileInfo
        /// argument of CreateAdProvider is no longer read.
        /// </summary>
        Type resultType;

        string assemblyName;

        public string AssemblyName
        {
            get { return assemblyName; }
            set { assemblyName = value; }
        }

        string assemblyVersion;

        public string AssemblyVersion
        {
            get { return assemblyVersion; }
            set { assemblyVersion = value; }
        }

        string assemblyUri;

        public string AssemblyUri
        {
            get { return assemblyUri; }
            set { assemblyUri = value; }
        }

        string adProviderType;

        public string AdProviderType
        {
            get { return adProviderType; }
            set { adProviderType = value; }
        }

        public AdProviderInfo()
            : base(ObjectType.AdProviderInfo)
        {

        }

        /// <summary>
        /// Any exception yields null, whether from the download, the load, the cast or the
        /// provider's constructor. A type name not found in the assembly also yields null.
        /// </summary>
        public AdProviderBase CreateAdProvider(FileInfo assemblyFileInfo)
        {
            try
            {
                if (resultType == null)
                {
                    if (!assemblyFileInfo.Exists || assemblyFileInfo.Length <= 0)
                    {
                        if (!assemblyFileInfo.Directory.Exists)
                            assemblyFileInfo.Directory.Create();

                        using (System.Net.WebClient wc = new System.Net.WebClient())
                            wc.DownloadFile(AssemblyUri, assemblyFileInfo.FullName);

                        // Refresh is needed because FileInfo caches Exists and Length; without it
                        // the check below would still see the file as missing.
                        assemblyFileInfo.Refresh();
                    }

                    if (assemblyFileInfo.Exists)
                    {
                        Assembly adProviderAssembly = Assembly.LoadFrom(assemblyFileInfo.FullName);
                        resultType = adProviderAssembly.GetType(AdProviderType);
                    }
                }

                if (resultType != null)
                {
                    AdProviderBase adProvider = (AdProviderBase)Activator.CreateInstance(resultType);
                    adProvider.Infos = this;

                    return adProvider;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public abstract class AdProviderBase
    {
        AdProviderInfo infos;

        public AdProviderInfo Infos
        {
            get { return infos; }
            internal set { infos = value; }
        }

        public abstract AdResults GetResults(string query);
    }
}
