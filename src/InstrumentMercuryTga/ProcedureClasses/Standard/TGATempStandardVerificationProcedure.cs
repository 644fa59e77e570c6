/*
 * Builds a temperature verification run: equilibrate at the lower temperature, switch the
 * electromagnet on at 50 percent, then ramp to the upper temperature, with defaults 20, 55 and
 * 255. Unlike the Curie-point procedure, it takes no instrument, so there is no PCU to check and
 * the magnet segment is always added.
 */
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
  // Non DSC/MDSC mode 
  // Use when DSC mode is off
  internal class TGATempStandardVerificationProcedure : TGACmdSetProcedureAction
  {
    public TGATempStandardVerificationProcedure()
      : this(20f, 55f, 255f)
    {
    }

    public TGATempStandardVerificationProcedure(float rampRate, float lowerTemperature, float upperTemperature)
    {
      // 1. Equilibrate to defined setpoint
      this.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });

      // 2. Turn on Magnet 
      this.Add(new MercuryElectroMagnetSegment() { OnOff = OnOffEnum.On, Percent = 50 });

      // 3. Ramp to upper limit 
      this.Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
    }

    public override bool IsCalibration
    {
      get { return false; }
    }

    public override MercuryProcedureType TemplateType
    {
      get { return MercuryProcedureType.TemperatureVerification; }
    }
  }
}
