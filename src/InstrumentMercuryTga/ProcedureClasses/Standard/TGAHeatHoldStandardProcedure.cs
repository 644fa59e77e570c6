/*
 * Builds a two-segment heat-and-hold procedure: a ramp at the heating rate to the upper
 * temperature, followed by an isothermal hold for the given time. The parameterless constructor
 * uses heating rate 20, upper temperature 200 and hold time 100. No instrument is passed to the
 * base and no signals are added.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  // Heat and Hold Procedure 
  internal class TGAHeatHoldStandardProcedure : TGACmdSetProcedureAction
  {
    public TGAHeatHoldStandardProcedure()
      : this(20, 200, 100)
    { }

    public TGAHeatHoldStandardProcedure(float heatingRate, float upperTemp, float isoTime)
    {
      this.Add(new MercuryRampSegment() { DegreesPerMinute = heatingRate, FinalTemperature = upperTemp });
      this.Add(new MercuryIsothermalSegment() { IsothermTime = isoTime });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.HeatHoldStandard; }
    }
  }
}
