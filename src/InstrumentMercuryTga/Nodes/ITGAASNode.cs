/*
 * Extends the Mercury autosampler with a selectable option and with pan-to-front and punch-pan
 * requests by location, which return a bool and take an optional completion callback. It also
 * exposes the loaded pan types, punch availability and a punch-calibration read.
 */
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    public interface ITGAASNode : IMercuryAutoSampler
    {
        TGAAutoSamplerOption SelectedAutoSamplerOption { get; set; }

        bool PanToFront(int location, System.Action<bool> onCompletion = null);
        bool PunchPan(int location, System.Action<bool> onCompletion = null);
        MercuryPanTypesEnum LoadedPanTypesEnum { get;}
        bool PanPunchAvailable { get; set; }
        MercuryResponse GetPanPunchCalibration();

    }
}
