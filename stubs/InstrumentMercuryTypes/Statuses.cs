// Stand-in for the host framework (CalroVex.InstrumentMercuryTypes.Statuses): generic statuses and the base nodes' own messages.
using System.Collections.Generic;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypes.Statuses
{
    public enum MercuryMotionStatuses { Passive, Active }

    public enum TGAAutoSamplerOption { None, AutoLoad, AutoMaterialView }

    public class MercuryPCUAutoMotionStatus : MercuryStatusBase
    {
        public MercuryPCUAutoMotionStatus() : base(0x03023006) { }
        public MercuryMotionStatuses MotionStatus { get; set; }
        public float PunchSensorForce { get; set; }
        public float PunchSensorVoltage { get; set; }
    }

    /// <summary>Real-time signal values, indexed by signal id.</summary>
    public class MercuryRealTimeSignalsStatus : MercuryStatusBase
    {
        public MercuryRealTimeSignalsStatus() : base(0x02020001) { }
        public List<float> SignalList { get; set; } = new List<float>();
    }

    public class MercuryProgressModeStatus : MercuryStatusBase
    {
        public MercuryProgressModeStatus() : base(0x02020003) { }
        public MercuryProgressMode ProgressMode { get; set; }
    }

    /// <summary>Active errors of one board; the instrument object hands it to the node of that role.</summary>
    public class MercuryErrorStatus : MercuryStatusBase
    {
        public MercuryErrorStatus() : base(0x00020002) { }
        public MercuryNodeRole Role { get; set; }
        public bool MajorErrorActive { get; set; }
        public bool CriticalErrorActive { get; set; }
    }

    public class MercuryGetAuthorizedOptionsCommand : MercuryCommand
    {
        public MercuryGetAuthorizedOptionsCommand() : base(0x0200000B) { }
    }

    public class MercuryGetAuthorizedOptionsResponse : MercuryResponse
    {
        public MercuryGetAuthorizedOptionsResponse() : base(0x0200000B) { }
        public bool ModulationEnabled { get; set; }
    }

    public class MercuryPCUGetIdleTemperatureCommand : MercuryCommand
    {
        public MercuryPCUGetIdleTemperatureCommand() : base(0x03003007) { }
    }

    public class MercuryPCUGetIdleTemperatureResponse : MercuryResponse
    {
        public MercuryPCUGetIdleTemperatureResponse() : base(0x03003007) { }
        public float Temperature { get; set; }
    }
}
