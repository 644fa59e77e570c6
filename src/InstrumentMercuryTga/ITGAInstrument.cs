/*
 * Defines a Mercury instrument that also exposes its TGABlendingGDM node and its ITGACortex node.
 */
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga
{
    public interface ITGAInstrument : IMercuryInstrument
    {
        TGABlendingGDMNode TGABlendingGDM { get;}
        ITGACortex TGACortex { get; }
    }
}
