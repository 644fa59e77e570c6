/*
 * Lists the three calibration points, Empty, Lower and Upper, that WeightCalImplementation
 * reports.
 */
namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public enum WeightCalStep
    {
        Empty,
        Lower,
        Upper
    }
}
