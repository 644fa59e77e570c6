/*
 * Holds the state of one pre-weigh tray location and tells bound listeners when it changes. The
 * constructor writes the backing fields directly, so the initial values raise no PropertyChanged.
 * Each setter then stores its value and raises PropertyChanged under its own property name, even
 * when the new value equals the old one. TrayNumber is fixed at construction.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    /// <summary>
    /// One tray location of the pre-weigh sequence.
    /// </summary>
    public class PreWeighPan : IPreWeighPan
    {
        private bool _available;
        private bool _isSelected;
        private float _measuredWeightMg;

        public PreWeighPan(bool available, bool isSelected, float measuredWeightMg, int trayNumber)
        {
            _available = available;
            _isSelected = isSelected;
            _measuredWeightMg = measuredWeightMg;
            TrayNumber = trayNumber;
        }

        /// <summary>
        /// Read-only after construction, so it never raises a change notification.
        /// </summary>
        public int TrayNumber { get; }

        public bool Available
        {
            get { return _available; }
            set
            {
                _available = value;
                RaisePropertyChanged();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged();
            }
        }

        public float MeasuredWeightMg
        {
            get { return _measuredWeightMg; }
            set
            {
                _measuredWeightMg = value;
                RaisePropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's name, such as
        /// "IsSelected"; the null-conditional call does nothing when no handler is subscribed.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
