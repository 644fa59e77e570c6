/*
 * Builds a modulated hi-res procedure. A modulation segment first sets amplitude and period, then
 * a hi-res segment ramps to the final temperature. The defaults are amplitude 5, period 200, ramp
 * 5, final 600 and resolution 6.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.MTGA
{
  // Mod High Res Procedure 
  internal class TGAModHiResProcedure : TGACmdSetProcedureAction
  {
    public TGAModHiResProcedure()
      : this(5f, 200, 5, 600, 6)
    { }

    public TGAModHiResProcedure(float amplitude, float period, float rampRate, float finalTemperature, float resolution)
    {
      this.Add(new MercuryModulateTemperatureSegment { ModulationAmplitude = amplitude, ModulationPeriod = period });
      // Sensitivity is fixed at 1 here and cannot be set through either constructor.
      this.Add(new MercuryHiResSegment() {  Resolution = resolution, Sensitivity = 1f, RampRate = rampRate, FinalTemperature = finalTemperature });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.ModulatedHighResTGA; }

    }
  }
}
