// Stand-in for the host framework (CalroVex.InstrumentMercuryTypesTga: Constants.Nodes, Actions.Commands.Transducer[.WeightCal]):
// transducer message ids and messages. Gets are 0x030010II, actions and sets 0x030110II.
using System;
using System.Collections.Generic;
using CalroVex.InstrumentMercury.Constants;
using CalroVex.InstrumentMercury.DataModel;
using CalroVex.InstrumentMercuryTypesTga.Constants.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Constants.Nodes
{
    public static class DeviceRequestKey
    {
        public const uint GetTransducerUserWeightCalState = 0x03001001;
        public const uint GetTransducerUserWeightCalResults = 0x03001002;
        public const uint GetTransducerUserWeightCalStatus = 0x03001006;
        public const uint GetTransducerTareStatus = 0x03001007;
        public const uint GetTransducerTareSequenceState = 0x03001008;
        public const uint GetTransducerPreWeighStatus = 0x0300100A;
        public const uint GetTransducerIdleWeightState = 0x0300100B;
        public const uint GetTransducerUserMaxTemperature = 0x0300100C;
    }

    public static class DeviceActionKey
    {
        public const uint BeginTransducerUserWeightCal = 0x03011000;
        public const uint ContinueTransducerUserWeightCalState = 0x03011001;
        public const uint CancelTransducerUserWeightCal = 0x03011002;
        public const uint TransducerBeginTareSequence = 0x03011003;
        public const uint ResetTransducerUserMaxTemperature = 0x0301100C;
        public const uint PreweighStart = 0x0301101B;
        public const uint PreweighCancel = 0x0301101C;
    }
}

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGACmdGetFurnaceLifespanResponse : MercuryResponse
    {
        public TGACmdGetFurnaceLifespanResponse() : base(DeviceRequestKey.GetTransducerUserMaxTemperature) { }
        public float Hours { get; set; }
    }

    public class TGATransducerGetIdleWeightStateResponse : MercuryResponse
    {
        public TGATransducerGetIdleWeightStateResponse() : base(DeviceRequestKey.GetTransducerIdleWeightState) { }
        public BalanceStates BalanceState { get; set; }
    }

    public class TGATransducerGetPreWeighStatusResponse : MercuryResponse
    {
        public TGATransducerGetPreWeighStatusResponse() : base(DeviceRequestKey.GetTransducerPreWeighStatus) { }
        public TGATransducerPreWeighStatus PreWeighStatus { get; set; }
    }

    public class TGATransducerGetTareSequenceStateResponse : MercuryResponse
    {
        public TGATransducerGetTareSequenceStateResponse() : base(DeviceRequestKey.GetTransducerTareSequenceState) { }
        public uint TareCyclesRemaining { get; set; }
        public List<MercuryTareStatusItem> TareItems { get; set; } = new List<MercuryTareStatusItem>();
        public TareSequenceStates TareSequenceState { get; set; }
    }

    public class TGATransducerGetTareStatusResponse : MercuryResponse
    {
        public TGATransducerGetTareStatusResponse() : base(DeviceRequestKey.GetTransducerTareStatus) { }
        public TGATransducerTareStatus TareStatus { get; set; }
    }

    public class TGATransducerSetPanListForTareCommand : MercuryCommand
    {
        public TGATransducerSetPanListForTareCommand() : base(0x03011004) { }
        public int NumberOfPans { get; set; }
        public List<uint> TrayLocations { get; set; } = new List<uint>();
    }

    public class TGATransducerSetPanListForPreWeighCommand : MercuryCommand
    {
        public TGATransducerSetPanListForPreWeighCommand() : base(0x0301101A) { }
        public int NumberOfPans { get; set; }
        public List<int> TrayLocations { get; set; } = new List<int>();
    }

    public class TGATransducerGetMagnetCalCommand : MercuryCommand
    {
        public TGATransducerGetMagnetCalCommand() : base(0x0300100D) { }
        public List<uint> IgnoreList { get; set; } = new List<uint>();
    }

    public class TGATransducerGetMagnetCalResponse : MercuryResponse { public TGATransducerGetMagnetCalResponse() : base(0x0300100D) { } }
    public class TGATransducerSetMagnetCalCommand : MercuryCommand { public TGATransducerSetMagnetCalCommand() : base(0x0301100D) { } }
}

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal
{
    public enum WeightCalibrationModes { Auto, Manual }

    public enum WeightCalibrationPoint { EmptyWeight, LowerWeight, UpperWeight }

    /// <summary>The reference weights a weight calibration uses, and (read back) the calibration applied.</summary>
    public class TGATransducerGetWeightCalResponse : MercuryResponse
    {
        public TGATransducerGetWeightCalResponse() : base(DeviceRequestKey.GetTransducerUserWeightCalState) { }
        public Guid GUID { get; set; }
        public WeightCalibrationModes CalType { get; set; }
        public uint AutoEmptyLocation { get; set; }
        public double AutoEmptyWeight { get; set; }
        public uint AutoLowLocation { get; set; }
        public double AutoLowWeight { get; set; }
        public uint AutoHighLocation { get; set; }
        public double AutoHighWeight { get; set; }
        public double ManualEmptyWeight { get; set; }
        public double ManualLowWeight { get; set; }
        public double ManualHighWeight { get; set; }
        public float ValidationCriteria { get; set; }
    }

    public class TGATransducerGetWeightCalResultsResponse : MercuryResponse
    {
        public TGATransducerGetWeightCalResultsResponse() : base(DeviceRequestKey.GetTransducerUserWeightCalResults) { }
    }

    public class TGATransducerGetWeightCalStatusResponse : MercuryResponse
    {
        public TGATransducerGetWeightCalStatusResponse() : base(DeviceRequestKey.GetTransducerUserWeightCalStatus) { }
        public WeightCalibrationModes CalibrationType { get; set; }
        public WeightCalibrationPoint CalibrationPoint { get; set; }
        public WeightCalibrationPoint CalibrationWeightRange { get; set; }
        public CalroVex.InstrumentSupport.WeightCalibrationStates CalibrationState { get; set; }
    }

    public class TGATransducerSetReferenceWeightsCommand : MercuryCommand
    {
        public TGATransducerSetReferenceWeightsCommand() : base(0x03011005) { }
        public Guid GUID { get; set; }
        public uint AutoEmptyLocation { get; set; }
        public double AutoEmptyWeight { get; set; }
        public uint AutoLowLocation { get; set; }
        public double AutoLowWeight { get; set; }
        public uint AutoHighLocation { get; set; }
        public double AutoHighWeight { get; set; }
        public double ManualEmptyWeight { get; set; }
        public double ManualLowWeight { get; set; }
        public double ManualHighWeight { get; set; }
        public float ValidationCriteria { get; set; }
        public DateTime TimeApplied { get; set; }
    }

    /// <summary>Starts a weight calibration; it travels under the BeginTransducerUserWeightCal action id.</summary>
    public class TGATransducerStartWeightCalCommand : MercuryCommand
    {
        public TGATransducerStartWeightCalCommand() : base(DeviceActionKey.BeginTransducerUserWeightCal) { }
        public WeightCalibrationModes CalMode { get; set; }
    }
}
