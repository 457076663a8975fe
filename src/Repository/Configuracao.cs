/*
 * Loads the list of folder-to-web-service entries from Configuracao.json beside the executable,
 * and appends timestamped lines to text log files. Both methods lock the same static object, so
 * configuration reads and log writes never overlap across threads. C# locks are re-entrant, so
 * ConfiguracaoJSON can call GravacaoLog from inside its own lock on the same thread. Missing files
 * and folders are created on demand.
 */
using MonitorEnvioSolmeVik.Resource;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MonitorEnvioSolmeVik.Repository
{
    public class Configuracao
    {
        /// <summary>
        /// A single shared lock for both methods; because it is public, other code can lock on it
        /// to serialize with them.
        /// </summary>
        public static Object thisObject = new Object();

        #region [ CONFIGURACOES ]

        public static List<Domain.Obj_Configuracao> ConfiguracaoJSON()
        {
            lock (thisObject)
            {
                List<Domain.Obj_Configuracao> retorno = new List<Domain.Obj_Configuracao>();

                try
                {
                    string arquivoConfiguracaoFisico = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracao.json");
                    // When the file is absent, the embedded default is written first, so a first
                    // run parses that default.
                    if (!File.Exists(arquivoConfiguracaoFisico))
                    {
                        // The default is written as UTF-8 bytes, and read below as UTF-8.
                        File.WriteAllBytes(arquivoConfiguracaoFisico, Encoding.UTF8.GetBytes(Arquivos.ConfiguracaoPadrao_JSON));
                    }

                    var jsonConfiguracao = Encoding.UTF8.GetString(File.ReadAllBytes(arquivoConfiguracaoFisico));
                    // A blank file leaves the initial empty list as the result.
                    if (!string.IsNullOrWhiteSpace(jsonConfiguracao))
                    {
                        // Json.NET returns null for a JSON null literal; Principal's ?.Count test
                        // treats that like an empty list.
                        retorno = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Domain.Obj_Configuracao>>(jsonConfiguracao);
                        if (retorno?.Count > 0)
                        {
                            foreach (var item in retorno)
                            {
                                // Blank directories fall back to Entrada, Erro and Log under the
                                // application folder, and each folder is created if missing.
                                if (string.IsNullOrWhiteSpace(item.Diretorio_Entrada))
                                {
                                    item.Diretorio_Entrada = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Entrada");
                                }

                                if (!Directory.Exists(item.Diretorio_Entrada))
                                {
                                    Directory.CreateDirectory(item.Diretorio_Entrada);
                                }

                                if (string.IsNullOrWhiteSpace(item.Diretorio_Erro))
                                {
                                    item.Diretorio_Erro = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Erro");
                                }

                                if (!Directory.Exists(item.Diretorio_Erro))
                                {
                                    Directory.CreateDirectory(item.Diretorio_Erro);
                                }

                                if (string.IsNullOrWhiteSpace(item.Diretorio_Log))
                                {
                                    item.Diretorio_Log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                                }

                                // Only the Sucesso and Falha subfolders are checked, since
                                // creating them also creates Diretorio_Log.
                                if (!Directory.Exists(Path.Combine(item.Diretorio_Log, "Sucesso")))
                                {
                                    Directory.CreateDirectory(Path.Combine(item.Diretorio_Log, "Sucesso"));
                                }

                                if (!Directory.Exists(Path.Combine(item.Diretorio_Log, "Falha")))
                                {
                                    Directory.CreateDirectory(Path.Combine(item.Diretorio_Log, "Falha"));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The result keeps whatever was assigned before the failure. If
                    // deserialization succeeded but a directory could not be created, the list
                    // still comes back, with later entries' defaults unfilled.
                    GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
                }

                return retorno;
            }
        }

        #endregion

        #region [ GRAVAÇÃO LOG ]

        /// <summary>
        /// Writes to a file in subfolder diretorioNome (default LogGenerico) under diretorioRaiz
        /// (default the application folder).
        /// </summary>
        public static void GravacaoLog(string mensagemTitulo, string mensagemArquivo, string diretorioRaiz = null, string diretorioNome = null, string arquivoNome = null)
        {
            lock (thisObject)
            {
                TextWriter txtItemArquivoExecucao = null;
                try
                {
                    // A blank message writes nothing, even when a title is supplied.
                    if (!string.IsNullOrWhiteSpace(mensagemArquivo))
                    {
                        var diretorioPrincipalExecucao = !string.IsNullOrWhiteSpace(diretorioRaiz) ? diretorioRaiz : AppDomain.CurrentDomain.BaseDirectory;
                        var diretorioItemExecucao = !string.IsNullOrWhiteSpace(diretorioNome) ? Path.Combine(diretorioPrincipalExecucao, diretorioNome) : Path.Combine(diretorioPrincipalExecucao, "LogGenerico");
                        // The name is the current date in yyyyddMM format, two underscores, then
                        // arquivoNome or the current hour. With no name, a call at 14:05 goes to a
                        // file ending in __14.txt, giving one generic file per hour.
                        var arquivoItemExecucao = Path.Combine(diretorioItemExecucao,
                                                                    (!string.IsNullOrWhiteSpace(arquivoNome) ? DateTime.Now.ToString("yyyyddMM") + "__" + arquivoNome :
                                                                                                               DateTime.Now.ToString("yyyyddMM") + "__" + DateTime.Now.ToString("HH")) + ".txt");

                        if (!Directory.Exists(diretorioItemExecucao))
                        {
                            Directory.CreateDirectory(diretorioItemExecucao);
                        }

                        if (!File.Exists(arquivoItemExecucao))
                        {
                            File.Create(arquivoItemExecucao).Close();
                        }

                        txtItemArquivoExecucao = File.AppendText(arquivoItemExecucao);
                        if (!string.IsNullOrWhiteSpace(mensagemTitulo))
                        {
                            // The title, when present, goes on its own line before the message;
                            // both lines start with a dd-MM-yyyy HH:mm:ss timestamp.
                            txtItemArquivoExecucao.WriteLine(DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + " \t| " + mensagemTitulo.Replace("\r\n", " "));
                        }
                        txtItemArquivoExecucao.WriteLine(DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + " \t| " + mensagemArquivo.Replace("\r\n", " "));
                    }
                }
                catch
                {
                }
                finally
                {
                    // Any failure to log is swallowed by the empty catch so logging does not throw
                    // into callers, and the writer is still closed here, flushing what was
                    // written.
                    if (txtItemArquivoExecucao != null)
                    {
                        txtItemArquivoExecucao.Close();
                    }
                }
            }
        }

        #endregion

    }
}
