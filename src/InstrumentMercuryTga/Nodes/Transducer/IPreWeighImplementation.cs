/*
 * Declares pre-weigh control: starting or stopping a run, or weighing one pan by location. It also
 * exposes the pan list, current pan, active flag, remaining cycles and state, which can be filled
 * from a TGATransducerPreWeighStatus.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.InstrumentMercuryTypesTga.Statuses;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public interface IPreWeighImplementation : INotifyPropertyChanged
    {

        bool StartPreWeigh();
        bool StopPreWeigh();
        void PreWeighOnePan(int location);

        List<IPreWeighPan> PreWeighPans { get; set; }
        int CurrentPanPreWeighing { get; }
        bool PreWeighActive { get; }
        int CyclesRemaining { get; }
        PreWeightState PreWeighState { get; }
        void PopulatePropertiesFromStatus(TGATransducerPreWeighStatus status);
    }
}
