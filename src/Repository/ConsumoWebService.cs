/*
 * Posts a caller-built SOAP envelope to a URL and reports the outcome in an Obj_RetornoSOAP.
 * SOAP_Result holds either the response body with SOAP_Erro false, or an error text with SOAP_Erro
 * true. EnviarEnvelopeSoap first checks its inputs, then sets the certificate callback, parses the
 * XML, builds the POST request, writes the envelope into it and waits for the response. Any
 * exception along the way becomes the logged error result.
 */
using MonitorEnvioSolmeVik.Resource;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace MonitorEnvioSolmeVik.Repository
{
    public class ConsumoWebService
    {
        public Domain.Obj_RetornoSOAP EnviarEnvelopeSoap(string url, string metodo, string xml)
        {
            var retornoMetodo = new Domain.Obj_RetornoSOAP();

            // A null or blank method becomes an empty SOAPAction header value.
            string webService_Method = !string.IsNullOrWhiteSpace(metodo) ? metodo : "";
            if (!string.IsNullOrWhiteSpace(url) &&
                !string.IsNullOrWhiteSpace(xml))
            {
                try
                {
                    // The ServicePointManager callback is process-wide, so setting it here affects
                    // every HTTPS request in the service.
                    IgnoreBadCertificates();

                    // Malformed XML makes LoadXml throw, producing an error result before any
                    // request is created.
                    var soapEnvelopeXml = CreateSoapEnvelope(xml);
                    var webRequest = CreateWebRequest(url, webService_Method);

                    InsertSoapEnvelopeIntoWebRequest(soapEnvelopeXml, webRequest);

                    // The begin call followed by a blocking wait behaves like a synchronous call.
                    // Timeout does not apply to the begin call, so the wait is bounded by it and
                    // the request is aborted when it runs out; EndGetResponse then throws.
                    var asyncResult = webRequest.BeginGetResponse(null, null);

                    // With the 600000 ms Timeout set in CreateWebRequest, this wait lasts at most
                    // ten minutes.
                    if (!asyncResult.AsyncWaitHandle.WaitOne(webRequest.Timeout))
                    {
                        webRequest.Abort();
                    }

                    // HttpWebRequest throws WebException for error status codes, so a server fault
                    // reaches the catch as an exception message rather than a response body.
                    using (WebResponse webResponse = webRequest.EndGetResponse(asyncResult))
                    {
                        using (StreamReader rd = new StreamReader(webResponse.GetResponseStream()))
                        {
                            retornoMetodo.SOAP_Result = rd.ReadToEnd();
                            retornoMetodo.SOAP_Erro = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    retornoMetodo.SOAP_Result = string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---");
                    retornoMetodo.SOAP_Erro = true;
                    Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, retornoMetodo.SOAP_Result));
                }
            }
            else
            {
                retornoMetodo.SOAP_Result = Mensagem.ConsumoWebService__EnviarEnvelopeSoap__FaltaConfiguracao;
                retornoMetodo.SOAP_Erro = true;
            }

            return retornoMetodo;
        }

        private static XmlDocument CreateSoapEnvelope(string xml)
        {
            XmlDocument soapEnvelopeDocument = new XmlDocument();
            soapEnvelopeDocument.LoadXml(xml);
            return soapEnvelopeDocument;
        }

        private static HttpWebRequest CreateWebRequest(string url, string action)
        {
            var webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
            webRequest.Headers.Add("SOAPAction", action);
            webRequest.ContentType = "text/xml;charset=\"utf-8\"";
            webRequest.Accept = "text/xml";
            webRequest.Method = "POST";
            webRequest.Timeout = 600000;
            // ReadWriteTimeout bounds each read or write on the request and response streams to
            // the same ten minutes.
            webRequest.ReadWriteTimeout = 600000;
            return webRequest;
        }

        private static void InsertSoapEnvelopeIntoWebRequest(XmlDocument soapEnvelopeXml, HttpWebRequest webRequest)
        {
            using (Stream stream = webRequest.GetRequestStream())
            {
                // The body sent is the document re-serialized from the parsed DOM, not the
                // original string.
                soapEnvelopeXml.Save(stream);
            }
        }

        public static void IgnoreBadCertificates()
        {
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
        }

        private static bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Returns true only when SslPolicyErrors is None, so a certificate with any chain or
            // name error is rejected.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Returns o.ToString(), or r when o is null; NullIf(null) gives an empty string.
        /// </summary>
        public static string NullIf(object o, string r = "")
        {
            return o != null ? o.ToString() : r;
        }
    }
}
