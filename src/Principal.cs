/*
 * Runs as a Windows service that sets up two independent ways of sending files when it starts. The
 * first is a Quartz job of type Repository.Processamento, fired on a fixed interval. The second,
 * when enabled in app settings, is one FileSystemWatcher per configuration entry; its Created
 * event hands the new file and that entry to Repository.Processamento.EnvioWebServiceCriacao.
 * OnStart runs scheduling first and watching second, each in its own try block, so a failure in
 * one is logged and the other still runs. The watcher list and the default Quartz scheduler are
 * the state OnStop later tears down.
 */
using MonitorEnvioSolmeVik.Resource;
using Quartz;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace MonitorEnvioSolmeVik
{
    public class Principal : ServiceBase
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Keeps every watcher built by VerificarDiretorioCriacao referenced while it runs, so
        /// OnStop can disable and dispose it.
        /// </summary>
        List<FileSystemWatcher> listFileSystemWatcher = new List<FileSystemWatcher>();

        public Principal()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            Repository.Configuracao.GravacaoLog(null, Mensagem.Aplicacao__ServicoIniciado);

            try
            {
                // OnStart is synchronous, so it blocks until the async scheduling step finishes;
                // that method catches and logs its own exceptions, leaving this catch as a
                // fallback.
                VerificaDiretorioAgendado().GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // Each error entry reads "Ex: <message> / Inner: <inner message>", with "---" when
                // the inner exception is absent or blank, and CRLF pairs become spaces so the
                // entry stays on one log line.
                Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
            }

            try
            {
                bool ativar_Monitoramento_Entrada = false;
                // A missing or unparsable value makes TryParse return false, so watching stays off
                // unless the setting parses as true; the parse ignores case, so "True" and "true"
                // both enable it.
                if (bool.TryParse(ConfigurationManager.AppSettings["AtivarMonitoramentoDiretorio"], out ativar_Monitoramento_Entrada) && ativar_Monitoramento_Entrada)
                {
                    VerificarDiretorioCriacao();
                }
            }
            catch (Exception ex)
            {
                Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
            }
        }

        /// <summary>
        /// Turns off events before each Dispose so no new Created handler starts while the list is
        /// being torn down, then shuts the scheduler down once a running send has ended.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                if (listFileSystemWatcher?.Count > 0)
                {
                    foreach (var item in listFileSystemWatcher)
                    {
                        item.EnableRaisingEvents = false;
                        item.Dispose();
                    }
                    listFileSystemWatcher.Clear();
                }

                // The next start gets a new scheduler from the factory and schedules the job again.
                new Quartz.Impl.StdSchedulerFactory().GetScheduler().GetAwaiter().GetResult().Shutdown(true).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
            }

            // Written outside the try, so the stop is logged even when disposing watchers or
            // shutting the scheduler down failed.
            Repository.Configuracao.GravacaoLog(null, Mensagem.Aplicacao__ServicoParado);
        }

        /// <summary>
        /// StdSchedulerFactory hands back the scheduler already registered under the default name,
        /// so the separate factory instances here and in OnStop reach the same scheduler.
        /// </summary>
        private static async Task VerificaDiretorioAgendado()
        {
            try
            {
                int intervaloEnvioWebServiceAgendado = 0;

                var schedFact = new Quartz.Impl.StdSchedulerFactory();
                var sched = await schedFact.GetScheduler();

                // Only a positive interval registers the job: "300" gives a trigger that fires
                // every 300 seconds with no end. A missing, zero, negative or non-numeric value
                // skips scheduling, but the scheduler is still started below.
                if (int.TryParse(ConfigurationManager.AppSettings["IntervaloEnvioWebServiceAgendado"], out intervaloEnvioWebServiceAgendado) && intervaloEnvioWebServiceAgendado > 0)
                {
                    var jobIdEnvioWebServiceAgendado = Quartz.JobKey.Create("jobEnvioWebServiceAgendado", "grpEnvioWebServiceAgendado");

                    var tkeyEnvioWebServiceAgendado = new Quartz.TriggerKey("triggerEnvioWebServiceAgendado", "grpEnvioWebServiceAgendado");
                    // The job carries the string "EnvioWebServiceAgendado" under the key "ID" in
                    // its JobDataMap, readable by the job instance when it runs.
                    var jobEnvioWebServiceAgendado = Quartz.JobBuilder.Create<Repository.Processamento>()
                            .WithIdentity(jobIdEnvioWebServiceAgendado)
                            .UsingJobData("ID", "EnvioWebServiceAgendado")
                            .Build();

                    // Quartz throws when a job or trigger key is scheduled twice, so the pair is
                    // registered only when this trigger key is not yet known to the scheduler.
                    if (!await sched.CheckExists(tkeyEnvioWebServiceAgendado).ConfigureAwait(false))
                    {
                        var triggerEnvioWebServiceAgendado = Quartz.TriggerBuilder.Create()
                               .WithIdentity(tkeyEnvioWebServiceAgendado)
                               .WithSimpleSchedule(x =>
                               {
                                   x.WithIntervalInSeconds(intervaloEnvioWebServiceAgendado)
                                     .RepeatForever();
                               })
                               .Build();

                        await sched.ScheduleJob(jobEnvioWebServiceAgendado, triggerEnvioWebServiceAgendado);
                    }
                }

                if (!sched.IsStarted)
                {
                    await sched.Start();
                }
            }
            catch (Quartz.SchedulerException ex)
            {
                // SchedulerException has its own branch but is logged exactly like any other
                // exception.
                Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
            }
            catch (Exception ex)
            {
                Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
            }
        }

        private void VerificarDiretorioCriacao()
        {
            Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicacao__InicioProcesso, "Processamento na Criação do Arquivo"));

            // The loader returns entries with blank directories already filled in and created;
            // null or an empty list sends control to the else branch.
            var retornoListaConfiguracao = Repository.Configuracao.ConfiguracaoJSON();
            if (retornoListaConfiguracao?.Count > 0)
            {
                try
                {
                    this.listFileSystemWatcher = new List<FileSystemWatcher>();
                    foreach (var itemRetornoConfiguracao in retornoListaConfiguracao)
                    {
                        // This per-entry try lets one bad entry, such as a path the watcher
                        // rejects, be logged and skipped while the other entries still get
                        // watchers.
                        try
                        {
                            FileSystemWatcher fw = new FileSystemWatcher();
                            fw.Path = itemRetornoConfiguracao.Diretorio_Entrada;
                            // The filter is the entry's own pattern, such as "*.xml" in the
                            // default configuration, so only matching names raise events.
                            fw.Filter = itemRetornoConfiguracao.Diretorio_Extensao;
                            fw.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
                            // A foreach variable is fresh on each iteration, so each lambda
                            // captures its own configuration entry rather than the last one.
                            fw.Created += (senderObj, fileSysArgs) => Repository.Processamento.EnvioWebServiceCriacao(senderObj, fileSysArgs, itemRetornoConfiguracao);
                            // Events are enabled only after the handler is attached, so no
                            // creation is raised before the watcher can route it.
                            fw.EnableRaisingEvents = true;
                            this.listFileSystemWatcher.Add(fw);
                        }
                        catch (Exception ex)
                        {
                            Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Repository.Configuracao.GravacaoLog(null, string.Format(Mensagem.Aplicativo__FalhaInterna, string.Format("Ex: {0} / Inner: {1}", ex.Message.Replace("\r\n", " "), ex.InnerException != null && !string.IsNullOrWhiteSpace(ex.InnerException.Message) ? ex.InnerException.Message.Replace("\r\n", " ") : "---")));
                }
            }
            else
            {
                // Reached when the loader gave back null or no entries; no watcher is created
                // then.
                Repository.Configuracao.GravacaoLog(null, Mensagem.Aplicacao__InicioProcesso__ConfiguracaoFalha);
            }

            Repository.Configuracao.GravacaoLog(null, Mensagem.Aplicacao__SeparadorLog);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the watchers and the scheduler are
            // released in OnStop.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

    }
}
