/*
 * Contract for a pre-weigh tray location: fixed tray number, plus settable, change-notifying
 * availability, selection and weight.
 */
using System.ComponentModel;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public interface IPreWeighPan : INotifyPropertyChanged
    {
        int TrayNumber { get; }
        bool Available { get; set; }
        bool IsSelected { get; set; }
        float MeasuredWeightMg { get; set; }
    }
}
