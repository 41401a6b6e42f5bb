// Stand-in for the two servers that PocketCatalogue's Sync tab reaches and that can't be had
// here: the MusicCatalogueSync SOAP web service, answered from catalogue.xml beside this
// program, and the public web site that the connectivity test asks, where any GET gets 200.
// The program reaches it as its HTTP proxy, so every request keeps the address in the code.
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace SyncServer
{
    public class Program
    {
        const string ServiceNamespace = "http://www.catalogue-studio.example/webservices";
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        // SyncServer.exe [port]; the port is 8080 when none is given.
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Start(port);
            Console.WriteLine("Sync server listening on port " + port);
            Thread.Sleep(Timeout.Infinite);
        }

        // Serves on a thread of its own until the returned listener is stopped.
        public static HttpListener Start(int port)
        {
            DataSet catalogue = new DataSet();
            catalogue.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.xml"));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() => Serve(listener, catalogue));
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        static void Serve(HttpListener listener, DataSet catalogue)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                Reply(context, catalogue);
                // Close, not Dispose: Dispose drops the connection that the program keeps for
                // its next call.
                context.Response.Close();
            }
        }

        static void Reply(HttpListenerContext context, DataSet catalogue)
        {
            context.Request.InputStream.CopyTo(Stream.Null);
            if (context.Request.HttpMethod != "POST")
            {
                return;
            }

            // The SOAPAction header names the operation: ".../webservices/GetDiscCount".
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            string operation = action.Substring(action.LastIndexOf('/') + 1);
            object result = Answer(operation, catalogue);
            if (result == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            WriteReply(context.Response.OutputStream, operation, result);
        }

        static object Answer(string operation, DataSet catalogue)
        {
            switch (operation)
            {
                case "GetDiscCount":
                    return catalogue.Tables["Discs"].Rows.Count;
                case "GetAlbumCount":
                    return catalogue.Tables["Albums"].Rows.Count;
                case "GetTrackCount":
                    return catalogue.Tables["Tracks"].Rows.Count;
                case "GetDiscsAndAlbums":
                    DataSet discsAndAlbums = new DataSet("DiscsAndAlbums");
                    discsAndAlbums.Tables.Add(catalogue.Tables["Albums"].Copy());
                    discsAndAlbums.Tables.Add(catalogue.Tables["Discs"].Copy());
                    return discsAndAlbums;
                default:
                    return null;
            }
        }

        // A document/literal reply: <OpResponse><OpResult>...</OpResult></OpResponse> in a SOAP body.
        static void WriteReply(Stream stream, string operation, object result)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                writer.WriteStartElement(operation + "Response", ServiceNamespace);
                XmlRootAttribute root = new XmlRootAttribute(operation + "Result");
                root.Namespace = ServiceNamespace;
                new XmlSerializer(result.GetType(), root).Serialize(writer, result);
                writer.WriteEndDocument();
            }
        }
    }
}
