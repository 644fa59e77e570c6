/*
 * Builds a Curie-point run for the given instrument with defaults of 20 per minute from 55 to 255.
 * Its segments are the same as the Curie calibration procedure's, but it adds no signal list and
 * reports itself as not a calibration.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  // Curie Point Procedure 
  internal class TGACuriePointStandardProcedure : TGACmdSetProcedureAction
  {
    public TGACuriePointStandardProcedure(IMercuryInstrument instrument)
      : this(instrument, 20f /* # C/min */, 55f /* C */, 255f /* C */)
    {
    }

    public TGACuriePointStandardProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature)
      : base(instrument)
    {
      // 1. Equilibrate to defined setpoint
      this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });

      // 2. Turn on Magnet if option exists
      if (Instrument.PCU.HasCurieMagnet)
      {
        // This segment is added only when the PCU reports a Curie magnet, so on other instruments
        // the ramp follows equilibration directly and the list has two segments instead of three.
        this.Add(new MercuryElectroMagnetSegment() { OnOff = OnOffEnum.On, Percent = 50 });
      }
      
      // 3. Ramp to upper limit 
      this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
    }

    public override bool IsCalibration { get { return false; } }

    public override MercuryProcedureType TemplateType { get { return MercuryProcedureType.CurieStandard; } }
  }
}
