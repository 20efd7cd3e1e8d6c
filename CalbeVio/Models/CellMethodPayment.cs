/*
 * A payment method row holding icon, title, value, deadline and supply ID. It raises
 * PropertyChanged only for isChecked, so a bound check mark follows the selection.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalbeVio.Models
{
    public class CellMethodPayment : INotifyPropertyChanged
    {
        public string icon { get; set; }
        public string title { get; set; }
        public string value { get; set; }
        public string dateDeadline { get; set; }
        public string supplyID { get; set; }

        /// <summary>
        /// Marks the final row. It sends no change notification, so changing it after binding is
        /// not seen by the view.
        /// </summary>
        public bool isLast { get; set; }

        private bool _isChecked;
        public bool isChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
