/*
 * Extends the Mercury PCU with a settable AuxiliaryHeaterEnabled flag and read-only values: punch
 * sensor voltage and force, furnace type, pan move status and the current moving pan.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTga.Nodes
{
    public interface ITGAPCU : IMercuryPCU
    {
        float PunchSensorVoltage { get; }
        float PunchSensorForce { get;}
        bool AuxiliaryHeaterEnabled { get; set; }
        TgaFurnaceTypes FurnaceType { get; }
        PanMoveStatuses PanMoveStatus { get; }
        int CurrentMovingPan { get; }
    }
}
