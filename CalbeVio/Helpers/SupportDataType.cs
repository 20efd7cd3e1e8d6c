/*
 * String constants naming support data categories. If passed to GetDataByType, they must equal
 * SupportType exactly, including spaces and case.
 */
namespace CalbeVio.Helpers
{
    public class SupportDataType
    {
        public static string TipologiaInformazioni { get { return "Tipologia Informazioni"; } }
        public static string ArgomentoInteresse { get { return "Argomento Interesse"; } }
        public static string SceltaSINO { get { return "Scelta SI NO"; } }
        public static string SpostamentoGruppoMisura { get { return "Spostamento Gruppo Misura"; } }
        public static string LivelloTensione { get { return "Livello Tensione"; } }
        public static string ValorePotenza { get { return "Valore Potenza"; } }
        public static string CambioUsoGas { get { return "Cambio Uso Gas"; } }
        public static string ClassePrelievo { get { return "Classe Prelievo"; } }

    }
}
