/*
 * Builds a single linear ramp at the heating rate to the upper temperature. The shorter
 * constructors set the rate to 20 and, when no limit is given, the upper temperature to 1000. No
 * instrument is passed to the base and no signals are added.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  // Ramp Procedure 
  internal class TGARampStandardProcedure : TGACmdSetProcedureAction
  {
    public TGARampStandardProcedure()
      : this(20, 1000)
    { }

    public TGARampStandardProcedure(float upperLimit)
      : this(20, upperLimit)
    {
    }

    public TGARampStandardProcedure(float heatingRate, float upperTemp)
    {
      this.Add(new MercuryRampSegment() { DegreesPerMinute = heatingRate, FinalTemperature = upperTemp });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.DynamicStandard; }
    }
  }
}
