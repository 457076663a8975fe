using MonitorEnvioSolmeVik.Domain;
using MonitorEnvioSolmeVik.Repository;
using MonitorEnvioSolmeVik.Resource;
using System;
using System.IO;
using Xunit;

namespace MonitorEnvioSolmeVik.Tests
{
    /// <summary>
    /// Sends to the SOAP stand-in from stubs/ on loopback.
    /// </summary>
    public class EnvioTests : IDisposable
    {
        private readonly ServidorSoapTeste servidor = new ServidorSoapTeste();

        public EnvioTests()
        {
            Ambiente.Limpar();
        }

        public void Dispose()
        {
            servidor.Dispose();
        }

        private static void EnviarCriado(Obj_Configuracao configuracao, string arquivo)
        {
            // Calls the watcher's handler with a null sender, so no FileSystemWatcher is needed,
            // and the callers assert right after it returns.
            Processamento.EnvioWebServiceCriacao(null, new FileSystemEventArgs(WatcherChangeTypes.Created, Path.GetDirectoryName(arquivo), Path.GetFileName(arquivo)), configuracao);
        }

        [Fact]
        public void EnvioAgendadoEnviaEApagaOArquivo()
        {
            Ambiente.GravarConfiguracao();
            var arquivo = Ambiente.CriarArquivo("agendado.xml", Ambiente.DocumentoValido);
            var servico = new ServicoTeste();

            servico.Iniciar();
            try
            {
                // The file's deletion marks a finished send; Aguardar gives up after 30 seconds.
                Assert.True(Ambiente.Aguardar(() => !File.Exists(arquivo)));
                Assert.Contains("- Arquivo: " + arquivo, Ambiente.LerLogs("Log/Sucesso"));
            }
            finally
            {
                servico.Parar();
            }
        }

        [Fact]
        public void MonitoramentoEnviaOArquivoMovidoParaAEntrada()
        {
            Ambiente.GravarConfiguracao();
            var origem = Path.Combine(Ambiente.Base, "Log", "monitorado.xml");
            File.WriteAllText(origem, Ambiente.DocumentoValido);
            var arquivo = Path.Combine(Ambiente.Base, "Entrada", "monitorado.xml");
            var servico = new ServicoTeste();

            servico.Iniciar();
            try
            {
                // The scheduled run at start must have found Entrada empty before the file comes.
                Assert.True(Ambiente.Aguardar(() => Ambiente.LerLogs("Log/Sucesso").Contains("Não há arquivo")));
                // Moved from Log, under the same base folder, so the file appears in Entrada whole
                // instead of being written there in place.
                File.Move(origem, arquivo);

                Assert.True(Ambiente.Aguardar(() => !File.Exists(arquivo)));
                Assert.Contains("- Arquivo: " + arquivo, Ambiente.LerLogs("Log/Sucesso"));
            }
            finally
            {
                servico.Parar();
            }
        }

        [Fact]
        public void ArquivoRejeitadoFicaNaEntradaAteTerUmDia()
        {
            var configuracao = Ambiente.GravarConfiguracao();
            var recente = Ambiente.CriarArquivo("recente.xml", Ambiente.DocumentoValido + "<nota>");
            var antigo = Ambiente.CriarArquivo("antigo.xml", Ambiente.DocumentoValido + "<nota>");
            // Two days old, past the one-day age that the test name sets for moving a rejected
            // file to Erro.
            File.SetLastWriteTime(antigo, DateTime.Now.AddDays(-2));

            EnviarCriado(configuracao, recente);
            EnviarCriado(configuracao, antigo);

            Assert.Contains("- Arquivo: " + recente, Ambiente.LerLogs("Log/Falha"));
            Assert.True(File.Exists(recente));
            // A rejected old file goes into a subfolder of Diretorio_Erro named for today's date
            // in yyyyMMdd form.
            Assert.True(File.Exists(Path.Combine(configuracao.Diretorio_Erro, DateTime.Now.ToString("yyyyMMdd"), "antigo.xml")));
            Assert.False(File.Exists(antigo));
        }

        [Fact]
        public void ArquivoDeAte1024BytesNaoEEnviado()
        {
            var configuracao = Ambiente.GravarConfiguracao();
            // This content is 15 bytes, within the 1024-byte limit, so the service must leave it
            // unsent and unlogged.
            var pequeno = Ambiente.CriarArquivo("pequeno.xml", "<nota>ok</nota>");

            EnviarCriado(configuracao, pequeno);

            Assert.True(File.Exists(pequeno));
            Assert.DoesNotContain("pequeno.xml", Ambiente.LerLogs("Log/Sucesso") + Ambiente.LerLogs("Log/Falha"));
        }

        [Fact]
        public void UrlEmBrancoFalhaSemChamarOServico()
        {
            // An empty URL must give an error result with the missing-configuration message,
            // without any request being made.
            var retorno = new ConsumoWebService().EnviarEnvelopeSoap("", "http://tempuri.org/Receber", "<a/>");

            Assert.True(retorno.SOAP_Erro);
            Assert.Equal(Mensagem.ConsumoWebService__EnviarEnvelopeSoap__FaltaConfiguracao, retorno.SOAP_Result);
        }
    }
}
