/*
 * Declares the auto calibration inputs as settable properties whose changes are announced through
 * INotifyPropertyChanged: three locations, three weights and a validation criterion.
 */
using System.ComponentModel;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public interface IAutoWeightCalInput : INotifyPropertyChanged
    {
        uint AutoEmptyLocation { get; set; }
        double AutoEmptyWeight { get; set; }
        uint AutoLowLocation { get; set; }
        double AutoLowWeight { get; set; }
        uint AutoHighLocation { get; set; }
        double AutoHighWeight { get; set; }
        float ValidationCriteria { get; set; }
    }
}
