/*
 * Builds a stepwise isothermal loop of five segments: a weight-change abort condition, a ramp to
 * the upper temperature, a second weight-change condition with the opposite comparison, a 1000
 * isothermal hold, and a repeat segment bounded by the upper temperature. The defaults are rate
 * 20, upper 1000, entry threshold 1 and exit threshold 0.05.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  // Step Wise Iso Procedure 
  internal class TGAStepwiseIsoStandardProcedure : TGACmdSetProcedureAction
  {
    public TGAStepwiseIsoStandardProcedure()
      : this(20, 1000, 1f, 0.05f)
    { }

    public TGAStepwiseIsoStandardProcedure(float upperLimit)
      : this(20, upperLimit, 1f, 0.05f)
    {
    }

    public TGAStepwiseIsoStandardProcedure(float heatingRate, float upperTemp, float enterIsoWeightChange, float exitIsoWeightChange)
    {
      this.Add(new MercuryAbortSegment() { SignalToMonitor = (uint)TGASigMap.SIGNAL_WEIGHTCHANGE, AbortWhenLessThan = true, Threshold = enterIsoWeightChange });
      this.Add(new MercuryRampSegment() { DegreesPerMinute = heatingRate, FinalTemperature = upperTemp });
      this.Add(new MercuryAbortSegment() { SignalToMonitor = (uint)TGASigMap.SIGNAL_WEIGHTCHANGE, AbortWhenLessThan = false, Threshold = exitIsoWeightChange });
      this.Add(new MercuryIsothermalSegment() { IsothermTime = 1000 });
      // RepeatIndex 0 is the position of the first abort segment in this list, so adding a segment
      // in front of it would change which segment that index names.
      this.Add(new MercuryRepeatUntilSegment() { RepeatIndex = 0, ThresholdTemperature = upperTemp });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.StepwiseISOStandard; }
    }
  }
}
