/*
 * Sends files from configured input folders to a SOAP web service, then deletes or moves each file
 * depending on the reply. A Quartz job enters through Execute, which passes the job's "ID" to
 * Start. For the scheduled id, every configuration from Configuracao.ConfiguracaoJSON is processed
 * in turn by EnvioWebService, while EnvioWebServiceCriacao hands it a single path for one
 * configuration. EnvioWebService lists the files, sends them in parallel, reads each reply's XML
 * and passes the file to ManipularArquivo. ManipularArquivo deletes accepted files and moves old
 * rejected ones to a dated error folder, and every step logs through Configuracao.GravacaoLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using MonitorEnvioSolmeVik.Domain;
using MonitorEnvioSolmeVik.Resource;
using Quartz;

namespace MonitorEnvioSolmeVik.Repository
{
    /// <summary>
    /// Quartz job whose only instance state is the disposal flag; the sending methods are static,
    /// so EnvioWebServiceCriacao can be called without a job instance.
    /// </summary>
    public class Processamento : IJob, IDisposable
    {
        #region " Objetos "

        /// <summary>
        /// Variavel que indica se o objeto já foi descartado
        /// </summary>
        private bool disposed = false;

        #endregion


        #region " Metodos "

        /// <summary>
        /// Método para enviar os arquivos para web service
        /// </summary>
        private void EnvioWebServiceAgendado()
        {
            Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__InicioProcesso, "Processamento Agendado"));

            List<Obj_Configuracao> retornoConfig = Configuracao.ConfiguracaoJSON();

            // A null list and an empty list are treated the same way: nothing is sent and the
            // configuration failure message is logged.
            if (retornoConfig?.Count > 0)
            {
                foreach (var itemRetornoConfiguracao in retornoConfig)
                {
                    // Configurations run one after another; only the files within a single
                    // configuration are sent in parallel.
                    EnvioWebService(itemRetornoConfiguracao);
                }
            }
            else
            {
                Configuracao.GravacaoLog(null, Mensagem.Aplicacao__InicioProcesso__ConfiguracaoFalha);
            }

            Configuracao.GravacaoLog(null, Mensagem.Aplicacao__SeparadorLog);
        }

        /// <summary>
        /// Método para enviar os arquivos para web service
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="itemRetornoConfiguracao"></param>
        public static void EnvioWebServiceCriacao(object sender, FileSystemEventArgs e, Obj_Configuracao itemRetornoConfiguracao)
        {
            try
            {
                // Only a non-blank path is sent. The one-item list makes EnvioWebService skip the
                // directory listing, so this file is processed whatever its extension.
                if (e != null && !string.IsNullOrWhiteSpace(e.FullPath))
                {
                    EnvioWebService(itemRetornoConfiguracao, new List<string>() { e.FullPath });
                }
            }
            catch (Exception exi)
            {
                // Anything thrown while sending is written to the configuration's log folder with
                // the path, the message and the inner message, with line breaks flattened to
                // spaces.
                Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__BuscarArquivo__Falha,
                    !string.IsNullOrWhiteSpace(e.FullPath) ? e.FullPath : "",
                    string.Format("Ex: {0} / Inner: {1}", exi.Message.Replace("\r\n", " "),
                    exi.InnerException != null && !string.IsNullOrWhiteSpace(exi.InnerException.Message) ? exi.InnerException.Message.Replace("\r\n", " ") : "---")),
                    itemRetornoConfiguracao.Diretorio_Log, "Falha");
            }

            Configuracao.GravacaoLog(null, Mensagem.Aplicacao__SeparadorLog);
        }

        /// <summary>
        /// Método para enviar os arquivos para web service
        /// </summary>
        /// <param name="itemRetornoConfiguracao"></param>
        protected static void EnvioWebService(Obj_Configuracao itemRetornoConfiguracao, List<string> arquivoEspecifico = null)
        {
            // One id per call, passed to every log entry of this run so its lines can be grouped
            // even though files are handled in parallel.
            string guidProcesso = Guid.NewGuid().ToString("N");

            // These flags are set inside the parallel loop and read only after it, because
            // Parallel.ForEach returns once all iterations finish; they are only ever set to true.
            // Only the two reply-content paths set houveFalha; an unparsable reply, a SOAP error,
            // a small file or an exception leave it unchanged.
            bool houveSucesso = false;
            bool houveFalha = false;

            Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__InicioProcesso__ConfiguracaoSucesso, itemRetornoConfiguracao.Descricao), null, null, guidProcesso);
            Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__BuscarArquivo, itemRetornoConfiguracao.Diretorio_Entrada, itemRetornoConfiguracao.Diretorio_Extensao), null, null, guidProcesso);

            // A non-empty specific list is used as given. Otherwise only the top level of
            // Diretorio_Entrada is searched, with Diretorio_Extensao as the search pattern, for
            // example "*.xml". If that folder is missing, GetFiles throws and the exception leaves
            // this method.
            var retornoArquivos = arquivoEspecifico?.Count > 0 ? arquivoEspecifico.ToArray() : Directory.GetFiles(itemRetornoConfiguracao.Diretorio_Entrada, itemRetornoConfiguracao.Diretorio_Extensao, SearchOption.TopDirectoryOnly);

            if (retornoArquivos != null && retornoArquivos.Length > 0)
            {
                Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__BuscarArquivo__TotalLocalizado, itemRetornoConfiguracao.Diretorio_Entrada, retornoArquivos.Length, itemRetornoConfiguracao.Diretorio_Extensao),
                    null, null, guidProcesso);

                // A single client instance is used by all the parallel iterations of this run.
                ConsumoWebService consumoWebService = new ConsumoWebService();

                // Iterations may run at the same time and in any order, so the log lines of
                // different files can interleave.
                Parallel.ForEach(retornoArquivos, (itemCaminhoArquivo) =>
                {
                    FileInfo informacaoArquivo = new FileInfo(itemCaminhoArquivo);
                    // A file that another process holds open is skipped with no log entry and
                    // stays in the input folder for a later run.
                    if (!IsFileLocked(informacaoArquivo))
                    {
                        try
                        {
                            // Files of 1024 bytes or less are never sent and go straight to
                            // failure handling: a 1024-byte file is not sent, while a 1025-byte
                            // file is.
                            if (informacaoArquivo.Length > 1024)
                            {
                                // The file text is placed into argument {0} of the envelope
                                // template by string.Format, so any literal brace in the template
                                // must be doubled. Otherwise a FormatException reaches the outer
                                // catch and the file stays where it is.
                                var retornoWebService = consumoWebService.EnviarEnvelopeSoap(itemRetornoConfiguracao.WebService_URL, itemRetornoConfiguracao.WebService_Metodo,
                                    string.Format(itemRetornoConfiguracao.WebService_Envelope, File.ReadAllText(itemCaminhoArquivo)));

                                if (retornoWebService != null && retornoWebService.SOAP_Erro == false)
                                {
                                    try
                                    {
                                        XmlDocument xmlRetorno = new XmlDocument();
                                        // LoadXml throws on a reply that is not well-formed XML;
                                        // the catch below logs that case and handles the file as
                                        // rejected.
                                        xmlRetorno.LoadXml(retornoWebService.SOAP_Result);

                                        if (xmlRetorno != null && !string.IsNullOrWhiteSpace(xmlRetorno.OuterXml))
                                        {
                                            // Elements are matched by the literal qualified name
                                            // "a:XML", so the reply must use that prefix; the same
                                            // element under another prefix is not found.
                                            if (xmlRetorno.GetElementsByTagName("a:XML")?.Count > 0)
                                            {
                                                for (int iXML = 0; iXML < xmlRetorno.GetElementsByTagName("a:XML").Count; iXML++)
                                                {
                                                    // This test reads the whole reply, not the current
                                                    // element, so every element gets the same verdict.
                                                    // With several elements, each one is logged and the
                                                    // file is handled once per element. Once the file
                                                    // has been deleted or moved, later calls do nothing,
                                                    // because IsFileLocked treats the missing file as
                                                    // locked (FileNotFoundException is an IOException).
                                                    if (xmlRetorno.OuterXml.IndexOf("FLERRO=\"S\"") >= 0)
                                                    {
                                                        Configuracao.GravacaoLog(string.Format(Mensagem.Aplicacao__BuscarArquivo__Arquivo, itemCaminhoArquivo), string.Format(Mensagem.Aplicacao__RetornoProcesso__Falha, xmlRetorno.GetElementsByTagName("a:XML").Item(iXML).InnerText.Replace("\r\n", " ")),
                                                            itemRetornoConfiguracao.Diretorio_Log, "Falha", guidProcesso);

                                                        houveFalha = true;

                                                        ManipularArquivo(itemRetornoConfiguracao, false, guidProcesso, itemCaminhoArquivo);
                                                    }
                                                    else
                                                    {
                                                        Configuracao.GravacaoLog(string.Format(Mensagem.Aplicacao__BuscarArquivo__Arquivo, itemCaminhoArquivo), string.Format(Mensagem.Aplicacao__RetornoProcesso__Sucesso, xmlRetorno.GetElementsByTagName("a:XML").Item(iXML).InnerText.Replace("\r\n", " ")),
                                                            itemRetornoConfiguracao.Diretorio_Log, "Sucesso", guidProcesso);

                                                        houveSucesso = true;

                                                        ManipularArquivo(itemRetornoConfiguracao, true, guidProcesso, itemCaminhoArquivo);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A reply with no such element counts as rejected,
                                                // and the whole reply is logged in its place.
                                                Configuracao.GravacaoLog(string.Format(Mensagem.Aplicacao__BuscarArquivo__Arquivo, itemCaminhoArquivo), string.Format(Mensagem.Aplicacao__RetornoProcesso__Falha, xmlRetorno.OuterXml.Replace("\r\n", " ")),
                                                    itemRetornoConfiguracao.Diretorio_Log, "Falha", guidProcesso);

                                                houveFalha = true;

                                                ManipularArquivo(itemRetornoConfiguracao, false, guidProcesso, itemCaminhoArquivo);
                                            }
                                        }
                                    }
                                    catch (Exception exiXml)
                                    {
                                        Configuracao.GravacaoLog(string.Format(Mensagem.Aplicacao__BuscarArquivo__Arquivo, itemCaminhoArquivo), string.Format(Mensagem.Aplicacao__RetornoProcesso__Falha,
                                        string.Format("Ex: {0} / Inner: {1}", exiXml.Message.Replace("\r\n", " "), exiXml.InnerException != null && !string.IsNullOrWhiteSpace(exiXml.InnerException.Message) ? exiXml.InnerException.Message.Replace("\r\n", " ") : "---")), itemRetornoConfiguracao.Diretorio_Log, "Falha", guidProcesso);

                                        ManipularArquivo(itemRetornoConfiguracao, false, guidProcesso, itemCaminhoArquivo);
                                    }
                                }
                                else
                                {
                                    // This branch is also reached when the reply object is null,
                                    // which is logged with an empty reply.
                                    Configuracao.GravacaoLog(string.Format(Mensagem.Aplicacao__BuscarArquivo__Arquivo, itemCaminhoArquivo), string.Format(Mensagem.ConsumoWebService__EnviarEnvelopeSoap__FalhaSOAP, itemRetornoConfiguracao.WebService_URL, itemRetornoConfiguracao.WebService_Metodo, retornoWebService?.SOAP_Result), itemRetornoConfiguracao.Diretorio_Log, "Falha", guidProcesso);

                                    ManipularArquivo(itemRetornoConfiguracao, false, guidProcesso, itemCaminhoArquivo);
                                }
                            }
                            else
                            {
                                // Small files are neither sent nor logged here; ManipularArquivo
                                // moves them only once they are more than a day old.
                                ManipularArquivo(itemRetornoConfiguracao, false, guidProcesso, itemCaminhoArquivo);
                            }
                        }
                        catch (Exception exif)
                        {
                            // This catch does not call ManipularArquivo, so a file whose
                            // processing threw is left where it is.
                            Configuracao.GravacaoLog(string.Format(Mensagem.Aplicacao__BuscarArquivo__Arquivo, itemCaminhoArquivo), string.Format(Mensagem.Aplicacao__RetornoProcesso__Falha,
                                string.Format("Ex: {0} / Inner: {1}", exif.Message.Replace("\r\n", " "), exif.InnerException != null && !string.IsNullOrWhiteSpace(exif.InnerException.Message) ? exif.InnerException.Message.Replace("\r\n", " ") : "---")), itemRetornoConfiguracao.Diretorio_Log, "Falha", guidProcesso);
                        }
                    }
                });

                // Both closing lines are written when some files succeeded and others failed in
                // the same run.
                if (houveSucesso)
                {
                    Configuracao.GravacaoLog(null, Mensagem.Aplicacao__SeparadorLog, itemRetornoConfiguracao.Diretorio_Log, "Sucesso", guidProcesso);
                }

                if (houveFalha)
                {
                    Configuracao.GravacaoLog(null, Mensagem.Aplicacao__SeparadorLog, itemRetornoConfiguracao.Diretorio_Log, "Falha", guidProcesso);
                }
            }
            else
            {
                // An empty input folder is still recorded in the success log, followed by its
                // separator.
                Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__BuscarArquivo__SemArquivo, itemRetornoConfiguracao.Diretorio_Entrada, itemRetornoConfiguracao.Diretorio_Extensao), itemRetornoConfiguracao.Diretorio_Log, "Sucesso", guidProcesso);
                Configuracao.GravacaoLog(null, Mensagem.Aplicacao__SeparadorLog, itemRetornoConfiguracao.Diretorio_Log, "Sucesso", guidProcesso);
            }

            // The closing separator goes to the general log with no folder, matching the opening
            // lines of this run.
            Configuracao.GravacaoLog(null, Mensagem.Aplicacao__SeparadorLog, null, null, guidProcesso);
        }

        /// <summary>
        /// Verifica se o arquivo está bloqueado
        /// </summary>
        /// <param name="informacaoArquivo"></param>
        protected static bool IsFileLocked(FileInfo informacaoArquivo)
        {
            // Locking is detected by trying to open the file for reading with FileShare.None; the
            // open fails if any other handle is open on it.
            FileStream stream = null;

            try
            {
                stream = informacaoArquivo.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                // A missing file also raises an IOException subtype, so it counts as locked. Other
                // failures, such as UnauthorizedAccessException, are not caught and reach the
                // caller.
                return true;
            }
            finally
            {
                // The probe handle is closed at once, so the check itself does not lock the file
                // for the send, delete or move that follows.
                stream?.Close();
            }
            return false;
        }

        /// <summary>
        /// Manipular arquivos
        /// </summary>
        /// <param name="itemRetornoConfiguracao"></param>
        /// <param name="processoSucesso"></param>
        /// <param name="caminhoArquivo"></param>
        protected static void ManipularArquivo(Obj_Configuracao itemRetornoConfiguracao, bool processoSucesso, string guidProcesso, string caminhoArquivo)
        {
            try
            {
                // A null configuration or a blank path leaves the file untouched.
                if (itemRetornoConfiguracao != null && !string.IsNullOrWhiteSpace(caminhoArquivo))
                {
                    // The folder name is year, month, then day: 5 March 2024 gives "20240305".
                    string dataPasta = DateTime.Now.ToString("yyyyMMdd");

                    FileInfo informacaoArquivo = new FileInfo(caminhoArquivo);
                    // The lock is checked again because time passes after the first check; a file
                    // that is open now is neither deleted nor moved and is handled on a later run.
                    if (informacaoArquivo != null && !IsFileLocked(informacaoArquivo))
                    {
                        if (processoSucesso)
                        {
                            // A failed delete is logged by the catch below; the accepted file
                            // stays and is sent again on the next run.
                            File.Delete(caminhoArquivo);
                        }
                        else
                        {
                            // Only rejected files last written more than a day ago are moved;
                            // newer ones stay in the input folder and are retried on each run
                            // until then.
                            if (informacaoArquivo.LastWriteTimeUtc <= DateTime.UtcNow.AddDays(-1))
                            {
                                //Criar a pasta
                                if (!Directory.Exists(Path.Combine(itemRetornoConfiguracao.Diretorio_Erro, dataPasta)))
                                {
                                    // The dated folder is created under Diretorio_Erro the first
                                    // time a file is moved there on that day.
                                    Directory.CreateDirectory(Path.Combine(itemRetornoConfiguracao.Diretorio_Erro, dataPasta));
                                }

                                //Mover o arquivo para pasta ERRO
                                File.Move(caminhoArquivo, Path.Combine(itemRetornoConfiguracao.Diretorio_Erro, dataPasta, informacaoArquivo.Name));
                            }
                        }
                    }
                }
            }
            catch (Exception exi)
            {
                // File.Move throws if a file with the same name is already in today's error
                // folder. That error, or a failed delete, is logged here to the configuration's
                // log folder, and the file stays in place.
                Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__BuscarArquivo__Falha, caminhoArquivo, string.Format("Ex: {0} / Inner: {1}", exi.Message.Replace("\r\n", " "),
                    exi.InnerException != null && !string.IsNullOrWhiteSpace(exi.InnerException.Message) ? exi.InnerException.Message.Replace("\r\n", " ") : "---")), itemRetornoConfiguracao.Diretorio_Log, "Falha", guidProcesso);
            }
        }

        #endregion


        #region " Quartz "

        /// <summary>
        /// The method is async but never awaits, so the whole job runs synchronously before the
        /// returned task completes. The job's id is read from its data map under the key "ID".
        /// </summary>
        public async Task Execute(IJobExecutionContext context)
        {
            try
            {
                string idJob = context.JobDetail.JobDataMap.GetString("ID");
                Start(idJob);
            }
            catch (Exception exi)
            {
                // Errors are logged rather than rethrown, so they do not fault the returned task.
                Configuracao.GravacaoLog(null, string.Format("Ex: {0} / Inner: {1}", exi.Message.Replace("\r\n", " "), exi.InnerException != null && !string.IsNullOrWhiteSpace(exi.InnerException.Message) ? exi.InnerException.Message.Replace("\r\n", " ") : "---"));
            }
        }

        /// <summary>
        /// Indica o start da aplicação
        /// </summary>
        /// <param name="idJob"></param>
        private void Start(string idJob)
        {
            try
            {
                if (idJob != null)
                {
                    // Only "EnvioWebServiceAgendado" does any work; a null or any other id returns
                    // without a log entry.
                    switch (idJob)
                    {
                        case "EnvioWebServiceAgendado":
                            EnvioWebServiceAgendado();
                            break;
                    }
                }
            }
            catch (Exception exi)
            {
                Configuracao.GravacaoLog(null, string.Format("Ex: {0} / Inner: {1}", exi.Message.Replace("\r\n", " "), exi.InnerException != null && !string.IsNullOrWhiteSpace(exi.InnerException.Message) ? exi.InnerException.Message.Replace("\r\n", " ") : "---"));
            }
        }

        #endregion


        #region " Disposed "

        /// <summary>
        /// Indica o dispose do objeto
        /// </summary>
        public void Dispose()
        {
            // Disposing releases nothing and only sets the flag; suppressing finalization means
            // the finalizer will not repeat that work.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose do objeto
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Repeated calls have no further effect, because the flag is set only once and nothing
            // else is released.
            if (!disposed)
            {
                disposed = true;
            }
        }

        /// <summary>
        /// << Finalize >>
        /// </summary>
        ~Processamento()
        {
            // Runs only when Dispose was never called, and does the same flag-only work.
            Dispose(false);
        }

        #endregion
    }
}
