namespace ADFastReporter.Models
{
    /// <summary>
    /// Classe que guarda a inflormação de uma versão da aplicação.
    /// </summary>
    public class NewVersionInfo
    {
        /// <summary>
        /// Versão da aplicação.
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Registo das alterações feitas a aplicação.
        /// </summary>
        public string[] Changelog { get; set; }
        /// <summary>
        /// Se existe algum código de desconto associado a esta versão.
        /// </summary>
        public bool HaveSpecialDeal { get; set; }
        /// <summary>
        /// Mensagem do Deal
        /// </summary>
        public string SpecialDealMessage { get; set; }
        /// <summary>
        /// URL Text do deal.
        /// </summary>
        public string SpecialDealUrlText { get; set; }
        /// <summary>
        /// URL do deal.
        /// </summary>
        public string SpecialDealURL { get; set; }
        /// <summary>
        /// Data em que a versão foi assembled
        /// </summary>
        public string BuildDate { get; set; }
    }
}
