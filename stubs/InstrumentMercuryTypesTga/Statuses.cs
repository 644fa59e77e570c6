// Stand-in for the host framework (CalroVex.InstrumentMercuryTypesTga.Statuses): TGA statuses, ids 0x0N02SSII.
using System.Collections.Generic;
using System.Linq;
using CalroVex.InstrumentMercury.Constants;
using CalroVex.InstrumentMercury.DataModel;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public enum PanMoveStatuses { PAN_MOVE_STOPPED, PAN_MOVE_ACCEL, PAN_MOVE_MOYING, PAN_MOVE_DECEL }

    public enum PreWeightState { Idle, Weighing, Complete, Cancelled }

    public class TGAPCortexAccessoryStatus : MercuryStatusBase
    {
        public TGAPCortexAccessoryStatus() : base(0x02020002) { }
        public bool HeatExchangerOn { get; set; }
    }

    public class TGAPCUPanMoveStatus : MercuryStatusBase
    {
        public TGAPCUPanMoveStatus() : base(0x0302300C) { }
        public PanMoveStatuses PanMoveStatus { get; set; }
        public int PanNumber { get; set; }
    }

    public class TGAPCUSampleStatus : MercuryStatusBase
    {
        public TGAPCUSampleStatus() : base(0x0302300A) { }
        public int LoadedPanNumber { get; set; }
        public MercuryPanTypesEnum LoadedPanType { get; set; }
    }

    public class TGAPCUPowerStatus : MercuryStatusBase { public TGAPCUPowerStatus() : base(0x03023001) { } }
    public class TGAPCUBoardParameterStatus : MercuryStatusBase { public TGAPCUBoardParameterStatus() : base(0x03023002) { } }
    public class TGATransducerCriticalSignalStatus : MercuryStatusBase { public TGATransducerCriticalSignalStatus() : base(0x03021009) { } }
    public class TGATransducerBoardMonitorStatus : MercuryStatusBase { public TGATransducerBoardMonitorStatus() : base(0x0302100D) { } }

    public class TGATransducerBalanceStatus : MercuryStatusBase
    {
        public TGATransducerBalanceStatus() : base(0x0302100B) { }
        public BalanceStates BalanceState { get; set; }
    }

    /// <summary>One tray location's pre-weigh data as the instrument reports it.</summary>
    public class PreWeighPanData
    {
        public bool Available { get; set; }
        public float MeasuredWeightMg { get; set; }
        public bool IsSelected { get; set; }
    }

    public class TGATransducerPreWeighStatus : MercuryStatusBase
    {
        public TGATransducerPreWeighStatus() : base(0x0302100A) { }
        public bool SequenceActive { get; set; }
        public PreWeightState PreWeightState { get; set; }
        public int CurrentPanPreWeighing { get; set; }
        public int CyclesRemaining { get; set; }
        public List<PreWeighPanData> PanData { get; set; } = Enumerable.Range(0, 25).Select(i => new PreWeighPanData()).ToList();
    }

    public class TGATransducerTareStatus : MercuryStatusBase
    {
        public TGATransducerTareStatus() : base(0x03021007) { }
        public List<MercuryTareStatusItem> TareItems { get; set; } = new List<MercuryTareStatusItem>();
    }

    public class TGATransducerTareStateChangeStatus : MercuryStatusBase
    {
        public TGATransducerTareStateChangeStatus() : base(0x03021008) { }
        public uint TareCyclesRemaining { get; set; }
        public List<MercuryTareStatusItem> TareItems { get; set; } = new List<MercuryTareStatusItem>();
        public TareSequenceStates TareSequenceState { get; set; }
    }

    public class TGATransducerWeightCalStatus : MercuryStatusBase
    {
        public TGATransducerWeightCalStatus() : base(0x03021006) { }
        public WeightCalibrationModes CalibrationType { get; set; }
        public WeightCalibrationPoint CalibrationPoint { get; set; }
        public WeightCalibrationPoint CalibrationWeightRange { get; set; }
        public WeightCalibrationStates CalibrationState { get; set; }
    }
}
