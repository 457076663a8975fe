using MonitorEnvioSolmeVik.Domain;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonitorEnvioSolmeVik.Tests
{
    /// <summary>
    /// The service works in its base folder, which is the tests' output folder, so each test
    /// starts from a clean one.
    /// </summary>
    public static class Ambiente
    {
        public static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;

        public const string UrlServidor = "http://localhost:18080/";

        /// <summary>
        /// Over 1024 bytes, so the service sends it.
        /// </summary>
        public static readonly string DocumentoValido = "<nota>" + string.Concat(Enumerable.Repeat("<item>abc</item>", 100)) + "</nota>";

        public static void Limpar()
        {
            File.Delete(Path.Combine(Base, "Configuracao.json"));
            foreach (var pasta in new[] { "Entrada", "Erro", "Log", "LogGenerico" }.Select(p => Path.Combine(Base, p)).Where(Directory.Exists))
            {
                Directory.Delete(pasta, true);
            }
        }

        /// <summary>
        /// Writes Configuracao.json with one entry that posts to the stand-in, then loads it as the
        /// service does.
        /// </summary>
        public static Obj_Configuracao GravarConfiguracao()
        {
            File.WriteAllText(Path.Combine(Base, "Configuracao.json"), Newtonsoft.Json.JsonConvert.SerializeObject(new[] { new Obj_Configuracao
            {
                Descricao = "TESTE",
                Diretorio_Extensao = "*.xml",
                WebService_URL = UrlServidor,
                WebService_Metodo = "http://tempuri.org/Receber",
                WebService_Envelope = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Receber><xml><![CDATA[{0}]]></xml></Receber></soap:Body></soap:Envelope>"
            } }));
            return Repository.Configuracao.ConfiguracaoJSON().Single();
        }

        public static string CriarArquivo(string nome, string conteudo)
        {
            var arquivo = Path.Combine(Base, "Entrada", nome);
            File.WriteAllText(arquivo, conteudo);
            return arquivo;
        }

        public static string LerLogs(string pasta)
        {
            var diretorio = Path.Combine(Base, pasta);
            return Directory.Exists(diretorio) ? string.Concat(Directory.GetFiles(diretorio).Select(File.ReadAllText)) : "";
        }

        public static bool Aguardar(Func<bool> condicao)
        {
            var relogio = Stopwatch.StartNew();
            while (!condicao())
            {
                if (relogio.Elapsed > TimeSpan.FromSeconds(30))
                {
                    return false;
                }
                Thread.Sleep(100);
            }
            return true;
        }
    }

    /// <summary>
    /// Starts and stops the service through Principal's own OnStart and OnStop, as the service
    /// host does.
    /// </summary>
    public class ServicoTeste : Principal
    {
        public void Iniciar()
        {
            OnStart(null);
        }

        public void Parar()
        {
            OnStop();
        }
    }

    /// <summary>
    /// Runs the SOAP stand-in from stubs/ in its own process on the tests' prefix, as a user runs
    /// it. Under Mono an HttpListener inside the tests' AppDomain can crash that domain's unload.
    /// </summary>
    public sealed class ServidorSoapTeste : IDisposable
    {
        private readonly Process processo;

        public ServidorSoapTeste()
        {
            var exe = Path.Combine(Ambiente.Base, "SoapServer.exe");
            var mono = Type.GetType("Mono.Runtime") != null;
            var ouvindo = new ManualResetEventSlim();
            processo = new Process { StartInfo = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + Ambiente.UrlServidor) { UseShellExecute = false, RedirectStandardOutput = true } };
            processo.OutputDataReceived += (sender, e) => ouvindo.Set();
            processo.Start();
            processo.BeginOutputReadLine();
            ouvindo.Wait(TimeSpan.FromSeconds(30));
        }

        public void Dispose()
        {
            processo.Kill();
            processo.WaitForExit();
        }
    }
}
