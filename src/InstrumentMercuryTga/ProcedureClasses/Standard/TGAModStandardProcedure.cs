/*
 * Builds a modulated standard procedure: a modulation segment with amplitude and period, then a
 * plain linear ramp to the final temperature, with defaults 5, 200, 2 and 600. It differs from the
 * modulated hi-res procedure only in using a ramp segment in place of the hi-res segment, so it
 * has no resolution argument.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.MTGA
{
  // Mod Standard Procedure 
  internal class TGAModStandardProcedure : TGACmdSetProcedureAction
  {
    public TGAModStandardProcedure()
      : this(5, 200, 2, 600)
    { }

    public TGAModStandardProcedure(float amplitude, float period, float rampRate, float finalTemperature)
    {
      this.Add(new MercuryModulateTemperatureSegment { ModulationAmplitude = amplitude, ModulationPeriod = period });
      this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = finalTemperature });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.ModulatedTGAStandard; }

    }
  }
}
