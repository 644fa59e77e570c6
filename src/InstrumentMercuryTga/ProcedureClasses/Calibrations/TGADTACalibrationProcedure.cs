using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
  /// <summary>
  /// This class provides the procedure for both regular and hi-res DSC TGA calibration.  
  /// </summary>
  public class TGADTACalibrationProcedure : TGACmdSetProcedureAction
  {
    /// <summary>
    /// Defaults: a single ramp at 20 C/min to 1000 C. No equilibrate segment comes before the ramp.
    /// </summary>
    public TGADTACalibrationProcedure(IMercuryInstrument instrument)
        : base(instrument)
    {
      // Initialize default values
      float rampRate = 20f;
      float upperTemperature = 1000;

      SetupProcedure(rampRate, upperTemperature);
    }

    public TGADTACalibrationProcedure(IMercuryInstrument instrument, float rampRate, float upperTemperature) : base(instrument)
    {
      SetupProcedure(rampRate, upperTemperature);
    }

    public override bool IsCalibration
    {
      get { return true; }
    }
    
    /// <summary>
    /// This procedure is consistent with the CORTEX test procedure
    /// </summary>
    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.TgaStandardTempCalibration; }
    }

    /// <summary>
    /// Both constructors go through here, so the default and explicit variants get the same segment
    /// and signal layout. The calibration signal list is added after the ramp segment.
    /// </summary>
    void SetupProcedure(float rampRate, float upperTemperature)
    {
      // 1. Ramp to upper limit 
      this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });

      //2. Add TGA Calibration signal section to the command string
      this.SignalSection.AddList(TgaSignalLists.CalibrationSignals);
    }
  }
}
