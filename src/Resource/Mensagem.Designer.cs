namespace MonitorEnvioSolmeVik.Resource {
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Mensagem {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Mensagem() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MonitorEnvioSolmeVik.Resource.Mensagem", typeof(Mensagem).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam esta classe de recurso fortemente tipado.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Arquivo: {0}.
        /// </summary>
        public static string Aplicacao__BuscarArquivo {
            get {
                return ResourceManager.GetString("Aplicacao__BuscarArquivo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a - Arquivo: {0}.
        /// </summary>
        public static string Aplicacao__BuscarArquivo__Arquivo {
            get {
                return ResourceManager.GetString("Aplicacao__BuscarArquivo__Arquivo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a | Falha: {0}.
        /// </summary>
        public static string Aplicacao__BuscarArquivo__Falha {
            get {
                return ResourceManager.GetString("Aplicacao__BuscarArquivo__Falha", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Não há arquivo definido na configuração para busca..
        /// </summary>
        public static string Aplicacao__BuscarArquivo__SemArquivo {
            get {
                return ResourceManager.GetString("Aplicacao__BuscarArquivo__SemArquivo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Arquivo: {0} | Total de Arquivos: {1}.
        /// </summary>
        public static string Aplicacao__BuscarArquivo__Sucesso {
            get {
                return ResourceManager.GetString("Aplicacao__BuscarArquivo__Sucesso", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Diretorio: {0} | Total de Arquivos: {1} | Arquivos: {2}.
        /// </summary>
        public static string Aplicacao__BuscarArquivo__TotalLocalizado {
            get {
                return ResourceManager.GetString("Aplicacao__BuscarArquivo__TotalLocalizado", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Inicio do Processo || Tipo: {0}.
        /// </summary>
        public static string Aplicacao__InicioProcesso {
            get {
                return ResourceManager.GetString("Aplicacao__InicioProcesso", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Falha ao buscar configuração..
        /// </summary>
        public static string Aplicacao__InicioProcesso__ConfiguracaoFalha {
            get {
                return ResourceManager.GetString("Aplicacao__InicioProcesso__ConfiguracaoFalha", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Configuração carregada com sucesso..
        /// </summary>
        public static string Aplicacao__InicioProcesso__ConfiguracaoSucesso {
            get {
                return ResourceManager.GetString("Aplicacao__InicioProcesso__ConfiguracaoSucesso", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Finalizado com falha.
        /// </summary>
        public static string Aplicacao__RetornoProcesso__Falha {
            get {
                return ResourceManager.GetString("Aplicacao__RetornoProcesso__Falha", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Processamento || Finalizado com sucesso..
        /// </summary>
        public static string Aplicacao__RetornoProcesso__Sucesso {
            get {
                return ResourceManager.GetString("Aplicacao__RetornoProcesso__Sucesso", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a ======================================================.
        /// </summary>
        public static string Aplicacao__SeparadorLog {
            get {
                return ResourceManager.GetString("Aplicacao__SeparadorLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Serviço || Iniciado com sucesso.
        /// </summary>
        public static string Aplicacao__ServicoIniciado {
            get {
                return ResourceManager.GetString("Aplicacao__ServicoIniciado", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Serviço || Parado.
        /// </summary>
        public static string Aplicacao__ServicoParado {
            get {
                return ResourceManager.GetString("Aplicacao__ServicoParado", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a {0}.
        /// </summary>
        public static string Aplicativo__FalhaInterna {
            get {
                return ResourceManager.GetString("Aplicativo__FalhaInterna", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a SOAP || Falha ao Enviar SOAP..
        /// </summary>
        public static string ConsumoWebService__EnviarEnvelopeSoap__FalhaSOAP {
            get {
                return ResourceManager.GetString("ConsumoWebService__EnviarEnvelopeSoap__FalhaSOAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a SOAP || Falta de informação na configuração..
        /// </summary>
        public static string ConsumoWebService__EnviarEnvelopeSoap__FaltaConfiguracao {
            get {
                return ResourceManager.GetString("ConsumoWebService__EnviarEnvelopeSoap__FaltaConfiguracao", resourceCulture);
            }
        }
    }
}
