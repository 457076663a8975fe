namespace MonitorEnvioSolmeVik.Domain
{
    /// <summary>
    /// One monitored folder and its target service; the scheduled job processes every entry in
    /// turn.
    /// </summary>
    public class Obj_Configuracao
    {
        /// <summary>
        /// Descricao
        /// </summary>
        public string Descricao { get; set; }

        /// <summary>
        /// Diretorio_Entrada
        /// </summary>
        public string Diretorio_Entrada { get; set; }

        /// <summary>
        /// Diretorio_Erro
        /// </summary>
        public string Diretorio_Erro { get; set; }

        /// <summary>
        /// Diretorio_Log
        /// </summary>
        public string Diretorio_Log { get; set; }

        /// <summary>
        /// Diretorio_Extensao
        /// </summary>
        public string Diretorio_Extensao { get; set; }

        /// <summary>
        /// WebService_URL
        /// </summary>
        public string WebService_URL { get; set; }

        /// <summary>
        /// WebService_Metodo
        /// </summary>
        public string WebService_Metodo { get; set; }

        /// <summary>
        /// WebService_Envelope
        /// </summary>
        public string WebService_Envelope { get; set; }
    }
}
