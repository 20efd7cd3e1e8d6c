/*
 * Display data for a bill card: type, price and expiry date as text, plus the card width and
 * padding for layout.
 */
using System;
using Xamarin.Forms;

namespace CalbeVio.Models
{
    public class Bill
    {
        public string Type { get; set; }

        public string price { get; set; }
        public double CardWidth { get; set; }
        public string dateExpired { get; set; }
        public Thickness pad { get; set; }
    }
}
