/*
 * A flat payload with one property per response key, named exactly as the keys appear. Most values
 * are strings. Y_AUT_LET_FLAG, Y_LET_COR, Y_LET_COR_FLAG and the three Y_POTF values with their
 * flags are typed object, so they accept any value kind and need a type check before use.
 */
namespace CalbeVio.Models.FenrelioApiResponses
{
    public class Responsejson0050
    {
        public object Y_AUT_LET_FLAG { get; set; }
        public string Y_CIFREATT { get; set; }
        public string Y_CIFRECOR { get; set; }
        public string Y_CIFREMIS { get; set; }
        public string Y_CIFREPOT { get; set; }
        public string Y_CIFREREA { get; set; }
        public string Y_CODERRORE { get; set; }
        public string Y_DATA_MIS { get; set; }
        public string Y_DESCRIZIONE_ERRORE { get; set; }
        /// <summary>
        /// Each of Y_EAF1 to Y_EAF3, Y_EAM and Y_ERF1 to Y_ERF3 has a companion _FLAG property.
        /// Nothing here ties a value to its flag, so either can be set without the other.
        /// </summary>
        public string Y_EAF1 { get; set; }
        public string Y_EAF1_FLAG { get; set; }
        public string Y_EAF2 { get; set; }
        public string Y_EAF2_FLAG { get; set; }
        public string Y_EAF3 { get; set; }
        public string Y_EAF3_FLAG { get; set; }
        public string Y_EAM { get; set; }
        public string Y_EAM_FLAG { get; set; }
        public string Y_ERF1 { get; set; }
        public string Y_ERF1_FLAG { get; set; }
        public string Y_ERF2 { get; set; }
        public string Y_ERF2_FLAG { get; set; }
        public string Y_ERF3 { get; set; }
        public string Y_ERF3_FLAG { get; set; }
        public string Y_ESITO { get; set; }
        public string Y_ID_FLUSSO { get; set; }
        public object Y_LET_COR { get; set; }
        public object Y_LET_COR_FLAG { get; set; }
        public string Y_LET_MIS { get; set; }
        public string Y_LET_MIS_FLAG { get; set; }
        public string Y_MATR_CONV { get; set; }
        public string Y_MATR_MIS { get; set; }
        public string Y_POD { get; set; }
        public object Y_POTF1 { get; set; }
        public object Y_POTF1_FLAG { get; set; }
        public object Y_POTF2 { get; set; }
        public object Y_POTF2_FLAG { get; set; }
        public object Y_POTF3 { get; set; }
        public object Y_POTF3_FLAG { get; set; }
        public string Y_TIPO_LETT { get; set; }
        public string Y_TIPO_SERVIZIO { get; set; }
    }
}
