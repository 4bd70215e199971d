/*
 * STAND-IN for the add-on's web service, which is not in these files and can't be had.
 * A small SOAP server on 127.0.0.1: every request is the one operation Invoke (document/literal,
 * wrapped, namespace http://schemas.ixdario.com/service/) carrying a ServiceMethod; the server
 * reads it with the Business types, runs it through ServiceMethod.Invoke() (the invoker that the
 * request class names, in Ixdario.Business.Server.Services) and writes the result back.
 * Plain GETs serve the files under files/ and the content uploaded through it.
 * State lives in memory (Store), seeded from data.xml.
 * Usage: mono Ixdario.Business.Server.exe <port>
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Ixdario.Business.Services.Methods;

namespace Ixdario.Business.Server
{
    public class Program
    {
        const string ServiceNamespace = "http://schemas.ixdario.com/service/";
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        static readonly XmlSerializer requestSerializer;
        static readonly XmlSerializer responseSerializer;

        static Program()
        {
            XmlReflectionImporter importer = new XmlReflectionImporter(ServiceNamespace);
            XmlReflectionMember request = new XmlReflectionMember { MemberName = "method", MemberType = typeof(ServiceMethod) };
            XmlReflectionMember response = new XmlReflectionMember { MemberName = "InvokeResult", MemberType = typeof(object) };
            XmlSerializer[] serializers = XmlSerializer.FromMappings(new XmlMapping[]
            {
                importer.ImportMembersMapping("Invoke", ServiceNamespace, new[] { request }, true),
                importer.ImportMembersMapping("InvokeResponse", ServiceNamespace, new[] { response }, true),
            });
            requestSerializer = serializers[0];
            responseSerializer = serializers[1];
        }

        public static void Main(string[] args)
        {
            HttpListener listener = Start(int.Parse(args[0]));
            Console.WriteLine("Stand-in service listening on {0}", Store.BaseUrl);
            while (listener.IsListening)
                Thread.Sleep(1000);
        }

        /// <summary>Seeds the store and starts serving on 127.0.0.1:port in the background.</summary>
        public static HttpListener Start(int port)
        {
            string baseUrl = string.Format("http://127.0.0.1:{0}/", port);
            Store.Load(baseUrl, Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "data.xml"));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Handle(HttpListenerContext context)
        {
            try
            {
                if (context.Request.HttpMethod == "POST")
                    HandleSoap(context);
                else
                    HandleGet(context);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        static void HandleGet(HttpListenerContext context)
        {
            byte[] data = Store.GetFile(context.Request.Url.AbsolutePath.TrimStart('/'));
            if (data == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        static void HandleSoap(HttpListenerContext context)
        {
            object result = null;
            Exception fault = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(context.Request.InputStream))
                {
                    reader.ReadToFollowing("Body", SoapNamespace);
                    reader.ReadStartElement("Body", SoapNamespace);
                    reader.MoveToContent();
                    ServiceMethod method = (ServiceMethod)((object[])requestSerializer.Deserialize(reader))[0];
                    Console.WriteLine("Invoke {0}", method.GetType().Name);
                    result = method.Invoke();
                }
            }
            catch (Exception ex)
            {
                fault = ex.InnerException ?? ex;
                Console.Error.WriteLine(fault);
            }

            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.StatusCode = fault == null ? 200 : 500;
            using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteStartElement("Body", SoapNamespace);
                if (fault == null)
                    responseSerializer.Serialize(writer, new object[] { result });
                else
                {
                    writer.WriteStartElement("Fault", SoapNamespace);
                    writer.WriteElementString("faultcode", "soap:Server");
                    writer.WriteElementString("faultstring", fault.Message);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
