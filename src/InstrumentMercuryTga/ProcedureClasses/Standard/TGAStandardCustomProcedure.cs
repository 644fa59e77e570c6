/*
 * Adds no segments or signals of its own; it supplies only a non-calibration flag and the custom
 * template type to the base class.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  // Use TGA Standard Custom Procedure 
  internal class TGAStandardCustomProcedure : TGACmdSetProcedureAction
  {
    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.TgaStandardCustom; }
    }
  }
}
