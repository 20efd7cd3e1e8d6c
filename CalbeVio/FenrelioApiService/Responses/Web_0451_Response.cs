/*
 * Reply whose data block carries a single ResponseJson451 object rather than a list, unlike the
 * other Web replies. That object holds T_OPERAND and T_PROMO tables plus Y_ string fields. Each
 * table's row property is typed object, so its content is not bound to RowOperand or RowPromo.
 * Callers must convert it themselves.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class RowOperand
    {
        public string ANLAGE { get; set; }
        public string OPERAND { get; set; }
        public string AB { get; set; }
        public string BIS { get; set; }
    }

    public class RowPromo
    {
        public string VERTRAG { get; set; }
        public string Z_DATA_INIZIO { get; set; }
        public string Z_DATA_FINE { get; set; }
        public string ZDESCRZIONE { get; set; }
        public string ZPREZZO { get; set; }
    }

    public class TOPERAND
    {
        /// <summary>
        /// Starts as a new object, so row is non-null until a value is assigned.
        /// </summary>
        public object row { get; set; } = new object();
    }

    public class TPROMO
    {
        /// <summary>
        /// Same as TOPERAND: row is an untyped object, non-null until assigned.
        /// </summary>
        public object row { get; set; } = new object();
    }

    public class ResponseJson451
    {
        public TOPERAND T_OPERAND { get; set; }
        public TPROMO T_PROMO { get; set; }
        public string Y_COUNTER { get; set; }
        public string Y_DATA_PROMO { get; set; }
        public string Y_DESCRIZIONE { get; set; }
        public string Y_ESITO { get; set; }
        public string Y_ID_FLUSSO { get; set; }
        public string Y_POD { get; set; }
    }

    public class Data451
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        /// <summary>
        /// A single object here, so code written for a list, as with Data450, will not fit this
        /// shape.
        /// </summary>
        public ResponseJson451 responseJson { get; set; }
    }

    public class Web0451Response
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public Data451 data { get; set; }
    }

}
