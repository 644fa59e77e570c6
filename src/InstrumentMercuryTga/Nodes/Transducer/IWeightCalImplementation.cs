/*
 * Declares the weight-calibration workflow: start in a chosen mode, continue, or stop, each
 * returning a bool. It exposes the current mode and calibration point, the manual and auto input
 * objects, and the applied calibration. Three update methods copy values in from a get-calibration
 * response, a get-status response or a pushed status.
 */
using System.ComponentModel;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentMercuryTypesTga.Statuses;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public interface IWeightCalImplementation : INotifyPropertyChanged
    {
        bool StartWeightCal(WeightCalibrationModes calMode);
        bool ContinueWeightCal();
        bool StopWeightCal();

        WeightCalibrationModes CurrentCalMode { get;}
        WeightCalStep CurrentCalibrationPoint { get;}
        IManualWeightCalInput ManualWeightInput { get; }
        IAutoWeightCalInput AutoWeightParameters { get; }
        TGATransducerGetWeightCalResponse AppliedCalibration { get; set; }
        void UpdateParametersFromCalGet(TGATransducerGetWeightCalResponse response);
        void UpdateStatesFromGetStatus(TGATransducerGetWeightCalStatusResponse response);
        void UpdateStatesFromStatus(TGATransducerWeightCalStatus status);
        
    }
}
