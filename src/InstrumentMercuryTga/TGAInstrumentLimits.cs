/*
 * Starts TGA temperature limits at 25 to 1500 and, whenever the PCU reports a FurnaceType change,
 * lowers the maximum for known furnace types, sets the service maximum equal to it and raises a
 * change notification.
 */
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;

namespace CalroVex.InstrumentMercuryTga
{
    public class TGAInstrumentLimits : MercuryInstrumentLimits
    {
        /// <summary>
        /// Default constructor for this class
        /// </summary>
        /// <param name="instrument"></param>
        public TGAInstrumentLimits(IMercuryInstrument instrument) : base(instrument)
        {
            MinTemperature = 25f;
            MaxTemperature = 1500f;
            // Subscribes to the PCU read once here, so a PCU replaced later won't update these
            // limits.
            instrument.PCU.PropertyChanged += (sender, args) => {
                if (args.PropertyName == "FurnaceType")
                {
                    var pcu = sender as ITGAPCU;
                    if (pcu != null)
                    {
                        // Unlisted furnace types, or a sender that isn't an ITGAPCU, keep the
                        // current maximum, yet the lines below still run.
                        switch (pcu.FurnaceType)
                        {
                            case TgaFurnaceTypes.Ss1000:
                            case TgaFurnaceTypes.Hi1750:
                            case TgaFurnaceTypes.Super1200:
                                MaxTemperature = 1000;
                                break;
                            case TgaFurnaceTypes.UltraFast:
                                MaxTemperature = 1200;
                                break;
                        }
                    }
                    // Must follow the switch, since the service maximum copies MaxTemperature;
                    // UltraFast yields 1200 for both.
                    MaxServiceTemperature = GetMaxServiceUserTemperature();
                    UpdateLimits();
                }
            };
        }

       
        protected override void UpdateLimits()
        {
            RaisePropertyChanged(null);
        }

        protected override float GetMaxServiceUserTemperature()
        {
            return MaxTemperature;
        }

    }
}
