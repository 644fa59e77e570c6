/*
 * Extends the Mercury transducer with a settable Gas1Type, read-only sample and balance gas types,
 * and the states of three solenoids.
 */
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga
{
    public interface ITGAGDM : IMercuryTransducer
    {
        MercurySourceTwoGasType Gas1Type { get; set; }
        MercurySourceTwoGasType SampleGasType { get; }
        MercurySourceTwoGasType BalanceGasType { get; }
        MercurySolenoidState Gas1BridgeSolenoidState { get; }
        MercurySolenoidState Gas2DriveSolenoidState { get; }
        MercurySolenoidState VacuumDriveSolenoidState { get; }
    }
}
