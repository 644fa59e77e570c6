/*
 * Builds a one-segment hi-res procedure from resolution, sensitivity, ramp rate and final
 * temperature, with the shorter constructors chaining to the four-argument one. It differs from
 * the constant-rate variant only in its defaults (resolution 4, ramp 50, final 1000) and its
 * template type.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.HighRes
{
  // Hi-Res Dynamic Procedure 
  internal class TGAHiResDynamicStandardProcedure : TGACmdSetProcedureAction
  {
    public TGAHiResDynamicStandardProcedure()
      : this(4f, 1f, 50, 1000)
    { }

    /// <summary>
    /// Keeps the 4, 1 and 50 defaults and replaces only the final temperature.
    /// </summary>
    public TGAHiResDynamicStandardProcedure(float upperTemperature)
      : this(4f, 1f, 50, upperTemperature)
    {
    }

    public TGAHiResDynamicStandardProcedure(float resolution, float sensitivity, float rampRate, float finalTemperature)
    {
      this.Add(new MercuryHiResSegment { Resolution = resolution, Sensitivity = sensitivity, RampRate = rampRate, FinalTemperature = finalTemperature });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.HiResDynamicStandard; }
    }
  }
}
