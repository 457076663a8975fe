/*
 * Checks how Repository.Configuracao.ConfiguracaoJSON loads Configuracao.json. With no file, it
 * must write a default with one entry and create the default folders. With a file that names its
 * own input folder, it must use and create that folder instead of Entrada.
 */
using System.IO;
using Xunit;

namespace MonitorEnvioSolmeVik.Tests
{
    public class ConfiguracaoTests
    {
        [Fact]
        public void PrimeiraExecucaoGravaOPadraoECriaAsPastas()
        {
            Ambiente.Limpar();

            var item = Assert.Single(Repository.Configuracao.ConfiguracaoJSON());

            Assert.Equal("*.xml", item.Diretorio_Extensao);
            Assert.Contains("\"WebService_Envelope\"", File.ReadAllText(Path.Combine(Ambiente.Base, "Configuracao.json")));
            foreach (var pasta in new[] { "Entrada", "Erro", "Log/Sucesso", "Log/Falha" })
            {
                Assert.True(Directory.Exists(Path.Combine(Ambiente.Base, pasta)), pasta);
            }
        }

        [Fact]
        public void PastaInformadaNoArquivoEUsadaECriada()
        {
            Ambiente.Limpar();
            // Placed under Log so that Ambiente.Limpar deletes it along with that folder before
            // the next test.
            var entrada = Path.Combine(Ambiente.Base, "Log", "OutraEntradaAção");
            // Backslashes are doubled so that a Windows path stays a valid JSON string.
            File.WriteAllText(Path.Combine(Ambiente.Base, "Configuracao.json"), "[{\"Diretorio_Entrada\": \"" + entrada.Replace("\\", "\\\\") + "\", \"Diretorio_Extensao\": \"*.xml\"}]");

            var item = Assert.Single(Repository.Configuracao.ConfiguracaoJSON());

            Assert.Equal(entrada, item.Diretorio_Entrada);
            Assert.True(Directory.Exists(entrada));
            Assert.False(Directory.Exists(Path.Combine(Ambiente.Base, "Entrada")));
        }
    }
}
