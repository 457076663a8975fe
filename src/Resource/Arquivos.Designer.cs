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
    public class Arquivos {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Arquivos() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MonitorEnvioSolmeVik.Resource.Arquivos", typeof(Arquivos).Assembly);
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
        ///   Localiza uma cadeia de caracteres localizada semelhante a [
        ///  {
        ///    &quot;Descricao&quot;: &quot;TABELA_BASICA&quot;,
        ///    &quot;Diretorio_Entrada&quot;: &quot;&quot;,
        ///    &quot;Diretorio_Erro&quot;: &quot;&quot;,
        ///    &quot;Diretorio_Extensao&quot;: &quot;*.xml&quot;,
        ///    &quot;Diretorio_Log&quot;: &quot;&quot;,
        ///    &quot;WebService_URL&quot;: &quot;&quot;,
        ///    &quot;WebService_Metodo&quot;: &quot;&quot;,
        ///    &quot;WebService_Envelope&quot;: &quot;&quot;
        ///  }
        ///].
        /// </summary>
        public static string ConfiguracaoPadrao_JSON {
            get {
                return ResourceManager.GetString("ConfiguracaoPadrao_JSON", resourceCulture);
            }
        }
    }
}
