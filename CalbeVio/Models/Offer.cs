/*
 * One offer: key, titles, monthly price and billing as text, an ActivationStatus, an activation
 * date, and a CanBeActivatedFor value. It also holds the SupplyID it belongs to, which may be
 * null, and serializes through the base model.
 */
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Utils;
using System;

namespace CalbeVio.Models
{
    public class Offer : BaseBindingModel
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string SubtitleFull { get; set; }
        public string PricePerMonth { get; set; }
        public string Billing { get; set; }
        public ActivationStatus Status { get; set; }
        public Guid? SupplyID { get; set; }
        public string ActivationDate { get; set; }
        public CanBeActivatedFor Activatable { get; set; }
    }
}
