// Stand-in for the host framework (CalroVex.InstrumentMercuryTypes.Segments): procedure segments, ids 0x000300II.
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypes.Segments
{
    public enum OnOffEnum { Off, On }

    public class MercuryRampSegment : InstrumentItemSegment
    {
        public MercuryRampSegment() : base(0x00030001) { }
        public float DegreesPerMinute { get; set; }
        public float FinalTemperature { get; set; }
    }

    public class MercuryIsothermalSegment : InstrumentItemSegment
    {
        public MercuryIsothermalSegment() : base(0x00030002) { }
        public float IsothermTime { get; set; }
    }

    public class MercuryEquilibrateSegment : InstrumentItemSegment
    {
        public MercuryEquilibrateSegment() : base(0x00030003) { }
        public float EquilibrateTemperature { get; set; }
    }

    public class MercuryJumpSegment : InstrumentItemSegment
    {
        public MercuryJumpSegment() : base(0x00030004) { }
        public float JumpTemperature { get; set; }
    }

    public class MercuryDataOnOffSegment : InstrumentItemSegment
    {
        public MercuryDataOnOffSegment() : base(0x00030005) { }
        public OnOffEnum OnOff { get; set; }
    }

    public class MercuryAbortSegment : InstrumentItemSegment
    {
        public MercuryAbortSegment() : base(0x00030006) { }
        public uint SignalToMonitor { get; set; }
        public bool AbortWhenLessThan { get; set; }
        public float Threshold { get; set; }
    }

    public class MercuryRepeatUntilSegment : InstrumentItemSegment
    {
        public MercuryRepeatUntilSegment() : base(0x00030007) { }
        public int RepeatIndex { get; set; }
        public float ThresholdTemperature { get; set; }
    }

    public class MercuryHiResSegment : InstrumentItemSegment
    {
        public MercuryHiResSegment() : base(0x00030008) { }
        public float Resolution { get; set; }
        public float Sensitivity { get; set; }
        public float RampRate { get; set; }
        public float FinalTemperature { get; set; }
    }

    public class MercuryModulateTemperatureSegment : InstrumentItemSegment
    {
        public MercuryModulateTemperatureSegment() : base(0x00030009) { }
        public float ModulationAmplitude { get; set; }
        public float ModulationPeriod { get; set; }
    }

    public class MercuryElectroMagnetSegment : InstrumentItemSegment
    {
        public MercuryElectroMagnetSegment() : base(0x0003000A) { }
        public OnOffEnum OnOff { get; set; }
        public float Percent { get; set; }
    }

    public class MercuryIRFurnaceBulbCheckSegment : InstrumentItemSegment
    {
        public MercuryIRFurnaceBulbCheckSegment() : base(0x0003000B) { }
    }
}
