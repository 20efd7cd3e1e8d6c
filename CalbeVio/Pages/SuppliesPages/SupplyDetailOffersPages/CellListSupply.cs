/*
 * Holds the display data for one supply row and raises PropertyChanged only when the row's checked
 * state changes, so listeners such as data bindings can update.
 */
using System.ComponentModel;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    public class CellListSupply : INotifyPropertyChanged
    {
        bool _isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// These auto-properties raise no change event, so later edits to them are not announced.
        /// </summary>
        public string name { get; set; }
        public string address { get; set; }
        public string idSupply { get; set; }
        public string podPDR { get; set; }
        public bool isEnabled { get; set; }
        public string icon { get; set; }
        public string type { get; set; }
        public string statusAsset { get; set; }
        public string meterType { get; set; }

        public bool isChecked
        {
            get => _isChecked;
            set
            {
                // Skips the event when the value is unchanged, so setting true twice notifies
                // once.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    NotifyPropertyChanged();
                }
            }
        }


        /// <summary>
        /// CallerMemberName fills in the calling property, so the isChecked setter reports
        /// "isChecked" without naming it.
        /// </summary>
        protected virtual void NotifyPropertyChanged( [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
