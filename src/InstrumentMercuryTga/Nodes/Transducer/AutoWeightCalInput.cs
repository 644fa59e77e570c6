/*
 * Holds the auto weight-calibration reference values, which are three pan locations, three
 * reference weights and a validation criterion, each with a default set below. Every setter stores
 * the value and then raises PropertyChanged with the property's name, with no check for an
 * unchanged value, so a listener hears about every assignment. WeightCalImplementation subscribes
 * to that event and sends the whole set of reference weights to the instrument each time.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.InstrumentMercury;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public class AutoWeightCalInput : IAutoWeightCalInput
    {

        /// <summary>
        /// Default reference weights for the empty, low and high points; they pair by name with the
        /// default locations below.
        /// </summary>
        private double _autoEmptyWeight = 325;
        private double _autoLowWeight = 425;
        private double _autoHighWeight = 1325;
        /// <summary>
        /// Default validation criterion, sent with the weights as ValidationCriteria.
        /// </summary>
        private float _validationCriteria = 0.1F;
        /// <summary>
        /// Default pan locations 23, 24 and 25 for the empty, low and high points.
        /// </summary>
        private uint _autoEmptyLocation =23;
        private uint _autoLowLocation =24;
        private uint _autoHighLocation =25;




        public uint AutoEmptyLocation
        {
            get { return _autoEmptyLocation; }
            set
            {
                _autoEmptyLocation = value;
                RaisePropertyChanged();
            }
        }

        public double AutoEmptyWeight
        {
            get { return _autoEmptyWeight; }
            set
            {
                _autoEmptyWeight = value;
                RaisePropertyChanged();
            }
        }

        public uint AutoLowLocation
        {
            get { return _autoLowLocation; }
            set
            {
                _autoLowLocation = value;
                RaisePropertyChanged();
            }
        }

        public double AutoLowWeight
        {
            get { return _autoLowWeight; }
            set
            {
                _autoLowWeight = value;
                RaisePropertyChanged();
            }
        }

        public uint AutoHighLocation
        {
            get { return _autoHighLocation; }
            set
            {
                _autoHighLocation = value;
                RaisePropertyChanged();
            }
        }

        public double AutoHighWeight
        {
            get { return _autoHighWeight; }
            set
            {
                _autoHighWeight = value;
                RaisePropertyChanged();
            }
        }

        public float ValidationCriteria
        {
            get { return _validationCriteria; }
            set
            {
                _validationCriteria = value;
                RaisePropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
