/*
 * Declares two read-write settings: an OpenFurnaceEndSequence flag and a GdmInstrumentTypes value.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    public interface ITGACortex
    {
        bool OpenFurnaceEndSequence
        {
            get;
            set;
        }

        GdmInstrumentTypes GdmInstrumentType
        {
            get;
            set;
        }
    }
}
