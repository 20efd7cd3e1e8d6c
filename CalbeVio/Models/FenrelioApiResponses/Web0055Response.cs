/*
 * Models an invoice list: Web0055Response carries identifiers and a responseJson whose INVOICES
 * list holds Data0055 records. Data0055 keeps the raw coded fields and derives two display labels
 * from them, methodPayment from PYMET and typeBill from ZTIPO_FAT. InvoiceDocList can be built
 * directly from a DocIdList, which turns a supply document entry into the invoice document shape.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CalbeVio.Model;

namespace CalbeVio.Models.FenrelioApiResponses
{
	public class Web0055Response
	{
		public string transactionID { get; set; }

		public string flowCode { get; set; }

		public string serviceCode { get; set; }

		public string SAP_FUNCTION_MODULE { get; set; }

		public string CUSTOMER_CODE { get; set; }

		public ResponseJson0055 responseJson { get; set; }
	}

	public class ResponseJson0055
	{
		public List<Data0055> INVOICES { get; set; }
	}

	public class Data0055
	{
		[JsonProperty("@id")]
		public string id { get; set; }

		public string XBLNR { get; set; }

		public object OPBEL { get; set; }

		public string ZTIPO_FAT { get; set; }

		public string VERTRAG { get; set; }

		public string SPART { get; set; }

		public string EXT_UI { get; set; }

		/// <summary>
		/// BUDAT and FAEDN are non-nullable DateTime values, so they read as DateTime.MinValue when
		/// unset. The amount fields around them are strings and are not parsed here.
		/// </summary>
		public DateTime BUDAT { get; set; }

		public string TOTAL_AMNT { get; set; }

		public string AUGBT { get; set; }

		public string BETRH { get; set; }

		public string ZMOR { get; set; }

		public string ZRAT { get; set; }

		public string ZSOLL { get; set; }

		public DateTime FAEDN { get; set; }

		public string PYMET { get; set; }

		public string ZRATEIZ { get; set; }

		public string ZRATE { get; set; }

		public string ZRATEB { get; set; }

		public string ZCOUNT { get; set; }

		public string ZCOMP { get; set; }

		public string ZAUGBDT { get; set; }

		public List<InvoiceDocList> INVOICE_DOC_LIST { get; set; }
		public string realStatus { get; set; }
		public bool isLast { get; set; }

		/// <summary>
		/// Computed from PYMET on every read. For example, "S" gives "Conto corrente", while an
		/// unknown or null code gives an empty string.
		/// </summary>
		public string methodPayment
		{
			get
			{
				switch (this.PYMET)
				{
					case "B": return "Bonifico";
					case "P": return "Bonifico domiciliato";
					case "S": return "Conto corrente";
					case "C": return "Carta di credito";
					case "R": return "Rimborso da bonifico";
					case "M": return "MAV";
					case "F": return "Satispay";

					default: return "";
				}
			}
		}

		/// <summary>
		/// Follows the same pattern for ZTIPO_FAT. Each of the three known labels ends with a
		/// space, and any other code, null included, gives an empty string.
		/// </summary>
		public string typeBill
		{
			get
			{
				switch (this.ZTIPO_FAT)
				{
					case "01": return "Fattura di ciclo ";
					case "02": return "Fattura di cessazione ";
					case "03": return "Fattura di adeguamenti ";
					default: return "";
				}
			}
		}

		public CMS_Status CMSStatus { get; set; }
	}

	public class InvoiceDocList
	{
		public string DOC_NAME { get; set; }

		public string DOC_ID { get; set; }

		public string DOC_TYPE { get; set; }

		/// <summary>
		/// Keeps a parameterless constructor available beside the converting one, and
		/// Newtonsoft.Json uses it when both exist.
		/// </summary>
		public InvoiceDocList()
		{
		}
		/// <summary>
		/// Copies docId, docTitolo and docType into DOC_ID, DOC_NAME and DOC_TYPE. A null doc
		/// throws a NullReferenceException.
		/// </summary>
		public InvoiceDocList(DocIdList doc)
		{
			DOC_ID = doc.docId;
			DOC_NAME = doc.docTitolo;
			DOC_TYPE = doc.docType;
		}
	}

}
