/*
 * Models a postal address and the supply points found at it. It keeps InfoPunto lists under
 * GasSupplies and LightSupplies, plus one InfoPunto of each kind. The address serializes through
 * the base model. It raises PropertyChanged only for isChecked, so a bound view refreshes when the
 * selection changes but not when other fields are set.
 */
using CalbeVio.Model;
using CalbeVio.Models.FenrelioApiResponses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalbeVio.Models
{

        public class Address : BaseBindingModel, INotifyPropertyChanged
        {
            public Guid ID { get; set; }
            public string Street { get; set; }
            public string Number { get; set; }
            public string City { get; set; }
            public string Province { get; set; }
            public string ZipCode { get; set; }
            public bool IsHomeAddress { get; set; }

            public string Toponimy { get; set; }
            public string Nation { get; set; }




            public string Staircase { get; set; }
            public object Floor { get; set; }
            public string FlatNumber { get; set; }

            /// <summary>
            /// Both lists start empty, so code can add to a newly created Address without a null
            /// check.
            /// </summary>
            public List<InfoPunto> GasSupplies { get; set; } = new List<InfoPunto>();
            public InfoPunto GasSupply { get; set; }
            public List<InfoPunto> LightSupplies { get; set; } = new List<InfoPunto>();
            public InfoPunto LightSupply { get; set; }


            private bool _isChecked;
            public bool isChecked
            {
                get { return _isChecked; }
                set
                {
                    // Raising the event only on a real change avoids extra notifications, for
                    // example when a binding writes back the same value.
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
