/*
 * Starts and stops the service through ServicoTeste and checks that each step writes its line to
 * the logs in LogGenerico.
 */
using Xunit;

namespace MonitorEnvioSolmeVik.Tests
{
    public class ServicoTests
    {
        [Fact]
        public void InicioEParadaSaoGravadosNoLogGenerico()
        {
            Ambiente.Limpar();
            var servico = new ServicoTeste();

            servico.Iniciar();
            Assert.Contains("Serviço || Iniciado com sucesso", Ambiente.LerLogs("LogGenerico"));

            servico.Parar();
            Assert.Contains("Serviço || Parado", Ambiente.LerLogs("LogGenerico"));
        }
    }
}
