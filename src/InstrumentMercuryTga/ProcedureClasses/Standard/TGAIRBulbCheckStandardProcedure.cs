/*
 * Builds a fixed, parameterless IR furnace bulb check whose four segments are described by the
 * comments below. Data recording is switched on before the isothermal hold, so the hold is
 * recorded ahead of the check segment. Nothing is configurable, no instrument reaches the base,
 * and no signals are added here.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  // IR Procedure 
  internal class TGAIRBulbCheckStandardProcedure : TGACmdSetProcedureAction
  {
    public TGAIRBulbCheckStandardProcedure()
    {
      // 1. Equilibrate to 250C
      this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = 250 });
      // 2. Data collection on 
      this.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.On });
      // 3. Isothermal for 3 minues
      this.Add(new MercuryIsothermalSegment { IsothermTime = 3 });
      // 4. Run IR Bulb Check
      this.Add(new MercuryIRFurnaceBulbCheckSegment());
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.IRFurnaceCheck; }
    }
  }
}
