// Stand-in for the host framework (CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU): PCU and autosampler messages.
// Gets are 0x030030II, sets and actions 0x030130II.
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    public enum TgaFurnaceTypes { TgaCurieMagnetFurnace, Ss1000, Hi1750, Super1200, UltraFast }

    public class TGAPCUMotionControlCommand : MercuryCommand { public TGAPCUMotionControlCommand() : base(0x03013010) { } }
    public class TGAPCUStopMotionCommand : MercuryCommand { public TGAPCUStopMotionCommand() : base(0x03013013) { } }
}

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUGetFurnaceTypeCommand : MercuryCommand { public TGAPCUGetFurnaceTypeCommand() : base(0x03003001) { } }

    public class TGAPCUGetFurnaceTypeResponse : MercuryResponse
    {
        public TGAPCUGetFurnaceTypeResponse() : base(0x03003001) { }
        public TgaFurnaceTypes FurnaceType { get; set; }
    }

    public class TGAPCUGetAutoSamplerOption : MercuryCommand { public TGAPCUGetAutoSamplerOption() : base(0x03003002) { } }

    public class TGAPCUGetAutoSamplerOptionResponse : MercuryResponse
    {
        public TGAPCUGetAutoSamplerOptionResponse() : base(0x03003002) { }
        public TGAAutoSamplerOption Selection { get; set; }
    }

    public class TGAPCUSetAutoSamplerOption : MercuryCommand
    {
        public TGAPCUSetAutoSamplerOption() : base(0x03013002) { }
        public TGAAutoSamplerOption Selection { get; set; }
    }

    public class TGAPCUGetPanPunchAvailableCommand : MercuryCommand { public TGAPCUGetPanPunchAvailableCommand() : base(0x03003003) { } }

    public class TGAPCUGetPanPunchAvailableResponse : MercuryResponse
    {
        public TGAPCUGetPanPunchAvailableResponse() : base(0x03003003) { }
        public bool IsAvailable { get; set; }
    }

    public class TGAPCUSetPanPunchAvailableCommand : MercuryCommand
    {
        public TGAPCUSetPanPunchAvailableCommand() : base(0x03013003) { }
        public bool IsAvailable { get; set; }
    }

    public class TGAPCUGetAuxiliaryHeaterEnableCommand : MercuryCommand { public TGAPCUGetAuxiliaryHeaterEnableCommand() : base(0x03003004) { } }

    public class TGAPCUGetAuxiliaryHeaterEnableResponse : MercuryResponse
    {
        public TGAPCUGetAuxiliaryHeaterEnableResponse() : base(0x03003004) { }
        public bool Enabled { get; set; }
    }

    public class TGAPCUSetAuxiliaryHeaterEnableCommand : MercuryCommand
    {
        public TGAPCUSetAuxiliaryHeaterEnableCommand() : base(0x03013004) { }
        public bool Enabled { get; set; }
    }

    public class TGAPCUGetPanPunchCalCommand : MercuryCommand { public TGAPCUGetPanPunchCalCommand() : base(0x03003005) { } }
    public class TGAPCUGetPanPunchCalResponse : MercuryResponse { public TGAPCUGetPanPunchCalResponse() : base(0x03003005) { } }
    public class TGAPCUSetPanPunchCalCommand : MercuryCommand { public TGAPCUSetPanPunchCalCommand() : base(0x03013005) { } }

    public class TGAPCUPanMoveStatusResponse : MercuryResponse
    {
        public TGAPCUPanMoveStatusResponse() : base(0x0300300C) { }
        public TGAPCUPanMoveStatus MovePanStatus { get; set; }
    }

    public class TGAPCUOpenFurnaceCommand : MercuryCommand { public TGAPCUOpenFurnaceCommand() : base(0x03013011) { } }
    public class TGAPCUCloseFurnaceCommand : MercuryCommand { public TGAPCUCloseFurnaceCommand() : base(0x03013012) { } }

    public class TGAPCUSetPanToFrontCommand : MercuryCommand
    {
        public TGAPCUSetPanToFrontCommand() : base(0x03013014) { }
        public int PanNumber { get; set; }
    }

    public class TGAPCUSetLoadPanCommand : MercuryCommand
    {
        public TGAPCUSetLoadPanCommand() : base(0x03013015) { }
        public int PanNumber { get; set; }
    }

    public class TGAPCUSetUnloadPanCommand : MercuryCommand { public TGAPCUSetUnloadPanCommand() : base(0x03013016) { } }

    public class TGAPCUSetPunchPanCommand : MercuryCommand
    {
        public TGAPCUSetPunchPanCommand() : base(0x03013017) { }
        public int PanNumber { get; set; }
    }
}
