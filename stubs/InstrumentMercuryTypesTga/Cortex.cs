// Stand-in for the host framework (CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX): Cortex messages and procedures.
// Gets are 0x020000II, sets 0x020100II; a get and its set share II.
using System.Collections.ObjectModel;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public enum GdmInstrumentTypes { None, Standard, Blending }

    /// <summary>A procedure: its segments, the signals to record, and the instrument it was built for.</summary>
    public class TGACmdSetProcedureAction : Collection<InstrumentItemSegment>, IMercuryProcedure
    {
        public TGACmdSetProcedureAction() : this(0x02010001) { }
        public TGACmdSetProcedureAction(IMercuryInstrument instrument) : this() { Instrument = instrument; }
        protected TGACmdSetProcedureAction(uint id) { Id = id; }
        public uint Id { get; set; }
        public IMercuryInstrument Instrument { get; }
        public MercurySignalSection SignalSection { get; } = new MercurySignalSection();
        public virtual bool IsCalibration => false;
        public virtual MercuryProcedureType TemplateType => MercuryProcedureType.CustomProcedure;
    }

    public class TGACmdGetProcedureAction : TGACmdSetProcedureAction
    {
        public TGACmdGetProcedureAction() : base(0x02000001) { }
    }

    public class TGACmdModifyProcedureCommand : TGACmdSetProcedureAction
    {
        public TGACmdModifyProcedureCommand() : base(0x02010002) { }
    }

    public class TGACmdGetInitialWeightCommand : MercuryCommand { public TGACmdGetInitialWeightCommand() : base(0x02000003) { } }
    public class TGACmdGetInitialWeightResponse : MercuryResponse { public TGACmdGetInitialWeightResponse() : base(0x02000003) { } }
    public class TGACmdGetTemperatureCalibrationCommand : MercuryCommand { public TGACmdGetTemperatureCalibrationCommand() : base(0x02000004) { } }
    public class TGACmdGetTemperatureCalibrationResponse : MercuryResponse { public TGACmdGetTemperatureCalibrationResponse() : base(0x02000004) { } }
    public class TGACmdSetTemperatureCalibrationCommand : MercuryCommand { public TGACmdSetTemperatureCalibrationCommand() : base(0x02010004) { } }
    public class TGACmdGetDtaCalibrationCommand : MercuryCommand { public TGACmdGetDtaCalibrationCommand() : base(0x02000005) { } }
    public class TGACmdGetDtaCalibrationResponse : MercuryResponse { public TGACmdGetDtaCalibrationResponse() : base(0x02000005) { } }
    public class TGACmdSetDtaCalibrationCommand : MercuryCommand { public TGACmdSetDtaCalibrationCommand() : base(0x02010005) { } }
    public class TGACmdGetRoomTemperatureCommand : MercuryCommand { public TGACmdGetRoomTemperatureCommand() : base(0x02000006) { } }
    public class TGACmdGetRoomTemperatureResponse : MercuryResponse { public TGACmdGetRoomTemperatureResponse() : base(0x02000006) { } }
    public class TGACmdSetRoomTemperatureCommand : MercuryCommand { public TGACmdSetRoomTemperatureCommand() : base(0x02010006) { } }
    public class TGACmdGetHeatExchangerEnableCommand : MercuryCommand { public TGACmdGetHeatExchangerEnableCommand() : base(0x02000007) { } }

    public class TGACmdGetHeatExchangerEnableCommandResponse : MercuryResponse
    {
        public TGACmdGetHeatExchangerEnableCommandResponse() : base(0x02000007) { }
        public bool IsEnabled { get; set; }
    }

    public class TGACmdSetHeatExchangerEnableCommand : MercuryCommand
    {
        public TGACmdSetHeatExchangerEnableCommand() : base(0x02010007) { }
        public bool IsEnabled { get; set; }
    }

    public class TGACmdIsHiResEnabledCommand : MercuryCommand { public TGACmdIsHiResEnabledCommand() : base(0x02000008) { } }

    public class TGACmdIsHiResEnabledCommandResponse : MercuryResponse
    {
        public TGACmdIsHiResEnabledCommandResponse() : base(0x02000008) { }
        public bool IsEnabled { get; set; }
    }

    public class TGACmdGetExothermDownCommand : MercuryCommand { public TGACmdGetExothermDownCommand() : base(0x02000009) { } }

    public class TGACmdGetExothermDownResponse : MercuryResponse
    {
        public TGACmdGetExothermDownResponse() : base(0x02000009) { }
        public MercuryExothermDirectionEnum ExothermDirection { get; set; }
    }

    public class TGACmdSetExothermDownCommand : MercuryCommand
    {
        public TGACmdSetExothermDownCommand() : base(0x02010009) { }
        public MercuryExothermDirectionEnum ExothermDirection { get; set; }
    }

    public class TGAGDMGetInstrumentType : MercuryCommand { public TGAGDMGetInstrumentType() : base(0x0200000A) { } }

    public class TGAGDMGetInstrumentTypeResponse : MercuryResponse
    {
        public TGAGDMGetInstrumentTypeResponse() : base(0x0200000A) { }
        public GdmInstrumentTypes InstrumentType { get; set; }
    }

    public class TGAGDMSetInstrumentType : MercuryCommand
    {
        public TGAGDMSetInstrumentType() : base(0x0201000A) { }
        public GdmInstrumentTypes InstrumentType { get; set; }
    }
}
