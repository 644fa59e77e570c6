using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  /// <summary>
  /// This procedure is used when DSC/MDSC mode is on
  /// </summary>
  public class TGADTAStandardVerificationProcedure : TGACmdSetProcedureAction
  {
    /// <summary>
    /// Defaults: equilibrate at 25 C, then ramp at 20 C/min to 1000 C.
    /// </summary>
    public TGADTAStandardVerificationProcedure (IMercuryInstrument instrument)
        : base(instrument)
    {
      // Initialize default values
      float rampRate = 20f;
      float lowerTemperature = 25;
      float upperTemperature = 1000;

      SetupProcedure(rampRate, lowerTemperature, upperTemperature);
    }

    public TGADTAStandardVerificationProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature)
      : base(instrument)
    {
      SetupProcedure(rampRate, lowerTemperature, upperTemperature);
    }

    public override bool IsCalibration
    {
      get { return false; }
    }
    
    /// <summary>
    /// This procedure is consistent with the CORTEX test procedure
    /// </summary>
    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.TgaStandardTempVerification; }
    }

    /// <summary>
    /// Unlike the DTA calibration procedure, this starts with an equilibrate at the lower
    /// temperature and adds no signal list. Both constructors come through here, so the segment
    /// order is the same for each.
    /// </summary>
    void SetupProcedure (float rampRate, float lowerTemperature, float upperTemperature)
    {
      // 1. Equilibrate to defined setpoint
      this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });

      // 2. Ramp to upper limit 
      this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
    }
  }
}
