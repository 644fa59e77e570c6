/*
 * Builds a fixed calibration procedure: the constructor takes only the instrument, passes it to
 * the base, and queues nine segments and two signals. Recording is off while the furnace jumps and
 * settles, on for one isothermal hold after equilibrating at 500, then off again before a final
 * jump and short hold.
 */
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
  /// <summary>
  /// This class contains the TGA Magnet procedure 
  /// </summary>
  internal class TGACalibrationMagnetProcedure : TGACmdSetProcedureAction
  {
    public TGACalibrationMagnetProcedure(IMercuryInstrument instrument) : base(instrument)
    {
      this.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.Off });
      this.Add(new MercuryJumpSegment() { JumpTemperature = 0 });
      this.Add(new MercuryIsothermalSegment { IsothermTime = 60 });
      this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = 500 });
      // Only the 60 hold between this On and the next Off is recorded, and the two effective-power
      // signals added below are what that hold captures.
      this.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.On });
      this.Add(new MercuryIsothermalSegment { IsothermTime = 60 });
      this.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.Off });
      this.Add(new MercuryJumpSegment() { JumpTemperature = 0 });
      this.Add(new MercuryIsothermalSegment { IsothermTime = 10 });

      this.SignalSection.Add((int)TGASigMap.SIGNAL_EFFECTIVEPOWER);
      this.SignalSection.Add((int)TGASigMap.SIGNAL_EFFECTIVEPOWERREFERENCE);
    }

    public override bool IsCalibration
    {
      get { return true; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.CalibrationMagnet; }
    }
  }
}
