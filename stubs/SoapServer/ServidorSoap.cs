// Stand-in for the SOAP web service that MonitorEnvioSolmeVik posts its files to, which can't be
// had here. It answers on loopback only and computes its reply from the document it receives.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace SoapServer
{
    /// <summary>
    /// Small SOAP server on HttpListener: for each POST it loads the envelope, loads the document
    /// carried as text by the Body's first element, and replies with an a:XML element holding
    /// FLERRO="N" and the document's root name and size, or FLERRO="S" and the parser's message.
    /// An envelope that is not XML gets HTTP 500.
    /// </summary>
    public static class ServidorSoap
    {
        #region [ METODOS ]

        private static void Responder(HttpListenerContext contexto)
        {
            string corpo;
            using (var leitor = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
            {
                corpo = leitor.ReadToEnd();
            }

            int status = 200;
            string resposta;
            try
            {
                var envelope = new XmlDocument();
                envelope.LoadXml(corpo);
                var conteudo = envelope.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*[1]");
                resposta = MontarResposta(ValidarDocumento(conteudo != null ? conteudo.InnerText : ""));
            }
            catch (XmlException ex)
            {
                status = 500;
                resposta = ex.Message;
            }

            Console.WriteLine("{0:HH:mm:ss} {1} {2} SOAPAction: {3} | {4} bytes | HTTP {5}", DateTime.Now, contexto.Request.HttpMethod, contexto.Request.Url.AbsolutePath, contexto.Request.Headers["SOAPAction"], corpo.Length, status);

            var bytes = Encoding.UTF8.GetBytes(resposta);
            contexto.Response.StatusCode = status;
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.ContentLength64 = bytes.Length;
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        /// <summary>
        /// Loads the carried document and returns the result text of the reply.
        /// </summary>
        private static string ValidarDocumento(string documento)
        {
            try
            {
                var xml = new XmlDocument();
                xml.LoadXml(documento);
                return string.Format("FLERRO=\"N\" | Raiz: {0} | Tamanho: {1}", xml.DocumentElement.Name, Encoding.UTF8.GetByteCount(documento));
            }
            catch (XmlException ex)
            {
                return string.Format("FLERRO=\"S\" | {0}", ex.Message);
            }
        }

        private static string MontarResposta(string resultado)
        {
            var resposta = new XmlDocument();
            resposta.LoadXml("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><Resposta xmlns:a=\"urn:soapserver\"><a:XML /></Resposta></s:Body></s:Envelope>");
            resposta.GetElementsByTagName("a:XML")[0].InnerText = resultado;
            return resposta.OuterXml;
        }

        #endregion

        #region [ INICIO ]

        /// <summary>
        /// Listens on the prefix given as the first argument, http://localhost:8080/ by default,
        /// until the process is killed.
        /// </summary>
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://localhost:8080/");
            listener.Start();
            Console.WriteLine("SoapServer || Ouvindo em {0}", listener.Prefixes.First());
            while (true)
            {
                var contexto = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Responder(contexto));
            }
        }

        #endregion
    }
}
