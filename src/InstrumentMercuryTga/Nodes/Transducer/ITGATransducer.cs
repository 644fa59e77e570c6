/*
 * Extends the Mercury transducer with weight-calibration and pre-weigh helpers, an Hours value,
 * and calls that reset furnace lifespan and refresh furnace hours.
 */
#region

using CalroVex.InstrumentSupport;

#endregion

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public interface ITGATransducer : IMercuryTransducer
    {
        WeightCalImplementation WeightCal { get; }
        PreWeighImplementation PreWeigh { get; }
        float Hours { get; }
        void ResetFurnaceLifespan();
        bool RefreshFurnaceHours();
    }
}
