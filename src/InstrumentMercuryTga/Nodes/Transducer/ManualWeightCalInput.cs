/*
 * Holds the three reference weights for a manual calibration, with defaults of 0, 100 and 1000.
 * Each setter stores the value and raises PropertyChanged with its own name on every assignment,
 * and WeightCalImplementation listens to that event to resend the reference weights.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public class ManualWeightCalInput : IManualWeightCalInput
    {
        /// <summary>
        /// These defaults match the values that WeightCalImplementation.UpdateParametersFromCalGet
        /// restores when it loads a non-manual calibration.
        /// </summary>
        private double _manualEmptyWeight = 0;
        private double _manualLowWeight = 100;
        private double _manualHighWeight = 1000;




        public double ManualEmptyWeight
        {
            get { return _manualEmptyWeight;
            }
            set
            {
                _manualEmptyWeight = value;
                RaisePropertyChanged();}
        }

        public double ManualLowWeight
        {
            get { return _manualLowWeight;
            }
            set
            {
                _manualLowWeight = value;
                RaisePropertyChanged();}
        }

        public double ManualHighWeight
        {
            get { return _manualHighWeight; }
            set
            {
                _manualHighWeight = value;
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
