using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
  // Curie Point Procedure 
  internal class TGACalibrationCurieProcedure : TGACmdSetProcedureAction
  {
    /// <summary>
    /// Defaults: ramp at 20 C/min from 55 C up to 255 C.
    /// </summary>
    public TGACalibrationCurieProcedure(IMercuryInstrument instrument)
      : this(instrument, 20f /* # C/min */, 55f /* C */, 255f /* C */ )
    {
    }

    /// <summary>
    /// Segments are added in the order equilibrate, optional magnet, ramp. The magnet segment sits
    /// between the other two, so moving it changes what the command sequence does before the ramp.
    /// </summary>
    public TGACalibrationCurieProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature) : base (instrument)
    {
      // 1. Equilibrate to defined setpoint
      this.Add(new MercuryEquilibrateSegment() {EquilibrateTemperature = lowerTemperature});

      // 2. Turn on Magnet if option exists
      if (Instrument.PCU.HasCurieMagnet)
      {
        // Half power. Added only when the PCU reports a Curie magnet, so the segment count differs
        // between instruments.
        this.Add(new MercuryElectroMagnetSegment() { OnOff = OnOffEnum.On, Percent = 50 });
      }
      
      // 3. Ramp to upper limit 
      this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });

      //4. Add TGA Calibration signal section to the command string
      this.SignalSection.AddList(TgaSignalLists.CalibrationSignals);
    }

    public override bool IsCalibration{get{return true;}}

    public override MercuryProcedureType TemplateType{get{return MercuryProcedureType.TgaCurieCalibration;}}
  }
}
