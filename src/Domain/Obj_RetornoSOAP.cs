namespace MonitorEnvioSolmeVik.Domain
{
    /// <summary>
    /// Reply of a SOAP call; SOAP_Result is read even when SOAP_Erro is true, to log the error
    /// text.
    /// </summary>
    public class Obj_RetornoSOAP
    {
        /// <summary>
        /// Texto do resultado do SOAP
        /// </summary>
        public string SOAP_Result { get; set; }

        /// <summary>
        /// Indicador de erro no SOAP
        /// </summary>
        public bool SOAP_Erro { get; set; }
    }
}
