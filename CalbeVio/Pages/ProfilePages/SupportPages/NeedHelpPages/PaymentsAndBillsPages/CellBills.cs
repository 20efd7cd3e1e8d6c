/*
 * Holds one bill row's display strings and its Data0055 object, plus a check flag that raises
 * PropertyChanged so bound views refresh when the row is selected or cleared. Only isChecked sends
 * notifications; the other properties change silently.
 */
using CalbeVio.Models.FenrelioApiResponses;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    public class CellBills : INotifyPropertyChanged
    {
        private bool _isChecked;
        public event PropertyChangedEventHandler PropertyChanged;

        public string date { get; set; }
        public string price { get; set; }
        public string id { get; set; }
        public string podPdr { get; set; }
        public string typeInstallment { get; set; }
        public string commodityType { get; set; }
        public Data0055 bill { get; set; }

        public bool isChecked
        {
            get => _isChecked;
            set
            {
                // Assigning the same value raises no event.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// When called with no argument from the isChecked setter, CallerMemberName passes
        /// "isChecked".
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
