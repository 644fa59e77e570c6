/*
 * Declares the three manual calibration weights as settable properties that announce changes
 * through INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public interface IManualWeightCalInput : INotifyPropertyChanged
    {
        double ManualEmptyWeight { get; set; }
        double ManualLowWeight { get; set; }
        double ManualHighWeight { get; set; }
    }
}
