/*
 * Widget list reply: Items holds MidoriItem cards with text, status, scores and an intent name,
 * and each card's intent_params carries the arguments for that intent as an IntentParams object.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class GetMidoriWidgetList
    {
        public List<MidoriItem> Items { get; set; }
    }

    public class MidoriItem
    {
        public string activityInfo { get; set; }
        /// <summary>
        /// consumption and scoreValue are doubles while status is an int, which reads as 0 when
        /// absent.
        /// </summary>
        public double consumption { get; set; }
        public string cta { get; set; }
        public string energyLevelStatus { get; set; }
        public string intent_name { get; set; }
        public IntentParams intent_params { get; set; }
        public string reference { get; set; }
        public double scoreValue { get; set; }
        public int status { get; set; }
        public string subtitle { get; set; }
        public string text { get; set; }
        public string title { get; set; }
        public string widgetType { get; set; }
    }

    public class IntentParams
    {
        public string owner_id { get; set; }
        public int house_id { get; set; }
        public int id_dispositivo { get; set; }
        /// <summary>
        /// The int fields here default to 0, so an absent key and a real 0 look the same.
        /// </summary>
        public int dato { get; set; }
        public int stato { get; set; }
        public int num_giorni { get; set; }
        public double percentuale { get; set; }
        public string fasce_giornata { get; set; }
        public string nr_punti_efficienza { get; set; }
        public int device { get; set; }
        public string elettrodomestico { get; set; }
        /// <summary>
        /// A string, while percentuale and percentuale_attivita are doubles, so comparing these
        /// percentages needs parsing first.
        /// </summary>
        public string percentuale_elettrodomestico { get; set; }
        public string attivita { get; set; }
        public double percentuale_attivita { get; set; }
        /// <summary>
        /// An int, not a bool, so checks must compare against a number.
        /// </summary>
        public int is_alerts { get; set; }
        public string url_plot { get; set; }
        public string titolo_energy_coaching { get; set; }
        public string descrizione_energy_coaching { get; set; }
    }
}
