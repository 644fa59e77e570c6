/*
 * Builds a one-segment hi-res procedure whose resolution, sensitivity, ramp rate and final
 * temperature are all set by the caller; the parameterless constructor supplies -4, 1, 5 and 600.
 * It takes no instrument, adds no signals here, and reports itself as not a calibration.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.HighRes
{
  // Hi-Res Constant Rate Procedure 
  internal class TGAHiResConstantStandardProcedure : TGACmdSetProcedureAction
  {
    public TGAHiResConstantStandardProcedure()
      : this(-4f, 1f, 5f, 600f)
    { }

    public TGAHiResConstantStandardProcedure(float resolution, float sensitivity, float rampRate, float finalTemperature)
    {
      this.Add(new MercuryHiResSegment { Resolution = resolution, Sensitivity = sensitivity, RampRate = rampRate, FinalTemperature = finalTemperature });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.HiResConstantRateStandard; }
    }
  }
}
