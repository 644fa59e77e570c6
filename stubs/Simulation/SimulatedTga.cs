// Stand-in for the instrument: a plain simulated Mercury TGA. It keeps its state, answers the driver's commands from it,
// applies each set, and sends the statuses the instrument would. No timing model, no physics.
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.InstrumentMercury.Constants;
using CalroVex.InstrumentMercury.DataModel;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentMercuryTypesTga.Constants.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Simulation
{
    public class SimulatedTga : IMercuryCommsEx
    {
        private const int Pans = 25;
        private readonly object _gate = new object();
        private readonly List<(uint Id, IInstrumentItem Item)> _received = new List<(uint, IInstrumentItem)>();
        private readonly float[] _tareWeights = new float[Pans];
        private readonly float?[] _measuredWeights = new float?[Pans];
        private List<uint> _tareSelection = new List<uint>();
        private List<int> _preWeighSelection = new List<int>();
        private BalanceStates _balanceState = BalanceStates.Closed;
        private MercuryProgressMode _progressMode;
        private int _loadedPan;
        private bool _preWeighActive;
        private int _preWeighPan;
        private int _preWeighCycles;

        public event Action<IMercuryStatus> StatusReceived;

        public bool IsOpen { get; private set; }

        // Cortex
        public MercuryExothermDirectionEnum ExothermDirection { get; set; } = MercuryExothermDirectionEnum.Down;
        public bool HiResOption { get; set; }
        public bool ModulationOption { get; set; }
        public bool HeatExchangerOn { get; set; }
        public GdmInstrumentTypes GdmInstrumentType { get; set; } = GdmInstrumentTypes.Standard;
        public bool BlendingGdmFitted { get; set; }
        public IMercuryProcedure LoadedProcedure { get; private set; }
        public IMercuryProcedure ModifiedProcedure { get; private set; }
        public List<float> Signals { get; set; } = new List<float>(new float[146]);

        // PCU and autosampler
        public TGAAutoSamplerOption AutoSamplerOption { get; set; }
        public bool PanPunchAvailable { get; set; }
        public bool AuxiliaryHeaterEnabled { get; set; }
        public TgaFurnaceTypes FurnaceType { get; set; } = TgaFurnaceTypes.TgaCurieMagnetFurnace;
        public float IdleTemperature { get; set; } = 35f;
        public bool FurnaceOpen { get; private set; }
        public PanMoveStatuses PanMoveStatus { get; set; }
        public int MovingPan { get; set; }
        public float PunchSensorForce { get; set; }
        public float PunchSensorVoltage { get; set; }
        public MercuryPanTypesEnum[] PanTypes { get; } = Enumerable.Repeat(MercuryPanTypesEnum.Platinum, Pans).ToArray();

        // Transducer: pan weights in mg by tray location (index 0 = tray 1)
        public float[] PanWeights { get; } = new float[Pans];
        public float FurnaceHours { get; set; }
        public TGATransducerSetReferenceWeightsCommand ReferenceWeights { get; private set; }
        public TGATransducerGetWeightCalResponse AppliedCalibration { get; set; }
        public TareSequenceStates TareSequenceState { get; set; }
        public uint TareCyclesRemaining { get; set; }
        public PreWeightState PreWeighState { get; set; }
        public WeightCalibrationModes WeightCalMode { get; set; }
        public WeightCalibrationStates WeightCalState { get; set; }

        /// <summary>0 empty, 1 lower, 2 upper weight, 3 done.</summary>
        public int WeightCalStep { get; set; }

        /// <summary>Ids of the commands the instrument refuses.</summary>
        public HashSet<uint> Refused { get; } = new HashSet<uint>();

        /// <summary>Every command received, with the id it carried when it arrived.</summary>
        public IReadOnlyList<(uint Id, IInstrumentItem Item)> Received
        {
            get { lock (_gate) { return _received.ToList(); } }
        }

        public BalanceStates BalanceState
        {
            get => _balanceState;
            set { _balanceState = value; Publish(new TGATransducerBalanceStatus { BalanceState = value }); }
        }

        public MercuryProgressMode ProgressMode
        {
            get => _progressMode;
            set { _progressMode = value; Publish(new MercuryProgressModeStatus { ProgressMode = value }); }
        }

        public bool Open()
        {
            IsOpen = true;
            return true;
        }

        public void Close()
        {
            IsOpen = false;
        }

        public bool HasBoard(MercuryNodeRole role)
        {
            return role != MercuryNodeRole.BlendingGDM || BlendingGdmFitted;
        }

        public InstrumentCommandResult Transact(IInstrumentItem command, IInstrumentItem response)
        {
            var statuses = new List<IMercuryStatus>();
            bool accepted;
            lock (_gate)
            {
                _received.Add((command.Id, command));
                accepted = !Refused.Contains(command.Id) && Handle(command, response, statuses);
            }
            statuses.ForEach(Publish);
            return accepted ? InstrumentCommandResult.Success : InstrumentCommandResult.Refused;
        }

        /// <summary>Sends the current signal values as a real-time signals status.</summary>
        public void PublishRealTimeSignals()
        {
            Publish(new MercuryRealTimeSignalsStatus { SignalList = new List<float>(Signals) });
        }

        /// <summary>The heat exchanger is switched by an action run on the instrument itself.</summary>
        public void RunHeatExchangerAction(bool on)
        {
            HeatExchangerOn = on;
            Publish(new MercuryActionStatus { Command = new TGACmdSetHeatExchangerEnableCommand { IsEnabled = on } });
        }

        /// <summary>The heat exchanger is switched at the accessory.</summary>
        public void SwitchHeatExchangerAtAccessory(bool on)
        {
            HeatExchangerOn = on;
            Publish(new TGAPCortexAccessoryStatus { HeatExchangerOn = on });
        }

        public void SetBoardErrors(MercuryNodeRole role, bool major, bool critical)
        {
            Publish(new MercuryErrorStatus { Role = role, MajorErrorActive = major, CriticalErrorActive = critical });
        }

        private void Publish(IMercuryStatus status)
        {
            if (IsOpen)
            {
                StatusReceived?.Invoke(status);
            }
        }

        private bool Handle(IInstrumentItem command, IInstrumentItem response, List<IMercuryStatus> statuses)
        {
            if (command is MercuryGenericGet || command is MercuryGenericAction || command is IMercuryProcedure)
            {
                return HandleById(command, response, statuses);
            }
            switch (command)
            {
                case TGACmdGetExothermDownCommand _:
                    ((TGACmdGetExothermDownResponse)response).ExothermDirection = ExothermDirection;
                    return true;
                case TGACmdSetExothermDownCommand set:
                    ExothermDirection = set.ExothermDirection;
                    return true;
                case TGACmdIsHiResEnabledCommand _:
                    ((TGACmdIsHiResEnabledCommandResponse)response).IsEnabled = HiResOption;
                    return true;
                case MercuryGetAuthorizedOptionsCommand _:
                    ((MercuryGetAuthorizedOptionsResponse)response).ModulationEnabled = ModulationOption;
                    return true;
                case TGACmdGetHeatExchangerEnableCommand _:
                    ((TGACmdGetHeatExchangerEnableCommandResponse)response).IsEnabled = HeatExchangerOn;
                    return true;
                case TGACmdSetHeatExchangerEnableCommand set:
                    HeatExchangerOn = set.IsEnabled;
                    statuses.Add(new MercuryActionStatus { Command = set });
                    return true;
                case TGAGDMGetInstrumentType _:
                    ((TGAGDMGetInstrumentTypeResponse)response).InstrumentType = GdmInstrumentType;
                    return true;
                case TGAGDMSetInstrumentType set:
                    GdmInstrumentType = set.InstrumentType;
                    return true;
                case TGACmdSetTemperatureCalibrationCommand _:
                case TGACmdSetRoomTemperatureCommand _:
                case TGACmdSetDtaCalibrationCommand _:
                case TGAPCUSetPanPunchCalCommand _:
                case TGATransducerSetMagnetCalCommand _:
                case TGACmdGetTemperatureCalibrationCommand _:
                case TGACmdGetRoomTemperatureCommand _:
                case TGACmdGetDtaCalibrationCommand _:
                case TGAPCUGetPanPunchCalCommand _:
                case TGATransducerGetMagnetCalCommand _:
                    return true;
                case TGAPCUGetAutoSamplerOption _:
                    ((TGAPCUGetAutoSamplerOptionResponse)response).Selection = AutoSamplerOption;
                    return true;
                case TGAPCUSetAutoSamplerOption set:
                    AutoSamplerOption = set.Selection;
                    return true;
                case TGAPCUGetPanPunchAvailableCommand _:
                    ((TGAPCUGetPanPunchAvailableResponse)response).IsAvailable = PanPunchAvailable;
                    return true;
                case TGAPCUSetPanPunchAvailableCommand set:
                    PanPunchAvailable = set.IsAvailable;
                    return true;
                case TGAPCUGetAuxiliaryHeaterEnableCommand _:
                    ((TGAPCUGetAuxiliaryHeaterEnableResponse)response).Enabled = AuxiliaryHeaterEnabled;
                    return true;
                case TGAPCUSetAuxiliaryHeaterEnableCommand set:
                    AuxiliaryHeaterEnabled = set.Enabled;
                    return true;
                case TGAPCUGetFurnaceTypeCommand _:
                    ((TGAPCUGetFurnaceTypeResponse)response).FurnaceType = FurnaceType;
                    return true;
                case MercuryPCUGetIdleTemperatureCommand _:
                    ((MercuryPCUGetIdleTemperatureResponse)response).Temperature = IdleTemperature;
                    return true;
                case TGAPCUSetLoadPanCommand load:
                    MovePan(load.PanNumber, statuses);
                    SetLoadedPan(load.PanNumber, statuses);
                    return true;
                case TGAPCUSetUnloadPanCommand _:
                    if (_loadedPan == 0) return false;
                    MovePan(_loadedPan, statuses);
                    SetLoadedPan(0, statuses);
                    return true;
                case TGAPCUSetPanToFrontCommand front:
                    MovePan(front.PanNumber, statuses);
                    return true;
                case TGAPCUSetPunchPanCommand punch:
                    if (!PanPunchAvailable) return false;
                    MovePan(punch.PanNumber, statuses);
                    statuses.Add(Motion(MercuryMotionStatuses.Passive));
                    return true;
                case TGAPCUOpenFurnaceCommand _:
                case TGAPCUCloseFurnaceCommand _:
                    FurnaceOpen = command is TGAPCUOpenFurnaceCommand;
                    statuses.Add(Motion(MercuryMotionStatuses.Active));
                    statuses.Add(Motion(MercuryMotionStatuses.Passive));
                    return true;
                case TGAPCUStopMotionCommand _:
                    PanMoveStatus = PanMoveStatuses.PAN_MOVE_STOPPED;
                    statuses.Add(new TGAPCUPanMoveStatus { PanMoveStatus = PanMoveStatus, PanNumber = MovingPan });
                    statuses.Add(Motion(MercuryMotionStatuses.Passive));
                    return true;
                case TGATransducerSetPanListForTareCommand tare:
                    _tareSelection = tare.TrayLocations.Take(tare.NumberOfPans).ToList();
                    return true;
                case TGATransducerSetPanListForPreWeighCommand preWeigh:
                    _preWeighSelection = preWeigh.TrayLocations.Take(preWeigh.NumberOfPans).ToList();
                    return true;
                case TGATransducerSetReferenceWeightsCommand weights:
                    ReferenceWeights = weights;
                    return true;
                case TGATransducerStartWeightCalCommand start:
                    if (ReferenceWeights == null) return false;
                    WeightCalMode = start.CalMode;
                    WeightCalStep = 0;
                    WeightCalState = WeightCalibrationStates.InProgress;
                    SetProgress(MercuryProgressMode.WeightCalibrating, statuses);
                    statuses.Add(WeightCalStatus());
                    return true;
                default:
                    return false;
            }
        }

        private bool HandleById(IInstrumentItem command, IInstrumentItem response, List<IMercuryStatus> statuses)
        {
            switch (command.Id)
            {
                case 0x02010001:
                    LoadedProcedure = CopyProcedure((IMercuryProcedure)command, new TGACmdSetProcedureAction());
                    ModifiedProcedure = null;
                    return true;
                case 0x02010002:
                    ModifiedProcedure = CopyProcedure((IMercuryProcedure)command, new TGACmdModifyProcedureCommand());
                    return true;
                case 0x02000001:
                    return LoadedProcedure != null && CopyProcedure(LoadedProcedure, (TGACmdSetProcedureAction)response) != null;
                case 0x02000002:
                    return ModifiedProcedure != null && CopyProcedure(ModifiedProcedure, (TGACmdSetProcedureAction)response) != null;
                case 0x0300300C:
                    ((TGAPCUPanMoveStatusResponse)response).MovePanStatus = new TGAPCUPanMoveStatus { PanMoveStatus = PanMoveStatus, PanNumber = MovingPan };
                    return true;
                case 0x03013019:
                    MovePan(0, statuses);
                    SetLoadedPan(0, statuses);
                    return true;
                case DeviceRequestKey.GetTransducerTareStatus:
                    ((TGATransducerGetTareStatusResponse)response).TareStatus = new TGATransducerTareStatus { TareItems = TareItems() };
                    return true;
                case DeviceRequestKey.GetTransducerTareSequenceState:
                    var sequence = (TGATransducerGetTareSequenceStateResponse)response;
                    sequence.TareCyclesRemaining = TareCyclesRemaining;
                    sequence.TareSequenceState = TareSequenceState;
                    sequence.TareItems = TareItems();
                    return true;
                case DeviceRequestKey.GetTransducerIdleWeightState:
                    ((TGATransducerGetIdleWeightStateResponse)response).BalanceState = _balanceState;
                    return true;
                case DeviceRequestKey.GetTransducerPreWeighStatus:
                    ((TGATransducerGetPreWeighStatusResponse)response).PreWeighStatus = PreWeighStatus();
                    return true;
                case DeviceRequestKey.GetTransducerUserWeightCalStatus:
                    CopyProperties(WeightCalStatus(), response);
                    return true;
                case DeviceRequestKey.GetTransducerUserWeightCalState:
                    if (AppliedCalibration == null) return false;
                    CopyProperties(AppliedCalibration, response);
                    return true;
                case DeviceRequestKey.GetTransducerUserMaxTemperature:
                    ((TGACmdGetFurnaceLifespanResponse)response).Hours = FurnaceHours;
                    return true;
                case DeviceActionKey.ResetTransducerUserMaxTemperature:
                    FurnaceHours = 0;
                    return true;
                case DeviceActionKey.TransducerBeginTareSequence:
                    RunTare(statuses);
                    return true;
                case DeviceActionKey.PreweighStart:
                    RunPreWeigh(statuses);
                    return true;
                case DeviceActionKey.PreweighCancel:
                    _preWeighActive = false;
                    PreWeighState = PreWeightState.Cancelled;
                    statuses.Add(PreWeighStatus());
                    SetProgress(MercuryProgressMode.Idle, statuses);
                    return true;
                case DeviceActionKey.ContinueTransducerUserWeightCalState:
                    if (WeightCalState != WeightCalibrationStates.InProgress) return false;
                    if (++WeightCalStep > 2)
                    {
                        WeightCalState = WeightCalibrationStates.CalibrationComplete;
                        AppliedCalibration = new TGATransducerGetWeightCalResponse();
                        CopyProperties(ReferenceWeights, AppliedCalibration);
                        AppliedCalibration.CalType = WeightCalMode;
                        SetProgress(MercuryProgressMode.Idle, statuses);
                    }
                    statuses.Add(WeightCalStatus());
                    return true;
                case DeviceActionKey.CancelTransducerUserWeightCal:
                    WeightCalState = WeightCalibrationStates.Cancelled;
                    statuses.Add(WeightCalStatus());
                    SetProgress(MercuryProgressMode.Idle, statuses);
                    return true;
                default:
                    return false;
            }
        }

        private void MovePan(int pan, List<IMercuryStatus> statuses)
        {
            MovingPan = pan;
            statuses.Add(new TGAPCUPanMoveStatus { PanMoveStatus = PanMoveStatuses.PAN_MOVE_MOYING, PanNumber = pan });
            PanMoveStatus = PanMoveStatuses.PAN_MOVE_STOPPED;
            statuses.Add(new TGAPCUPanMoveStatus { PanMoveStatus = PanMoveStatus, PanNumber = pan });
        }

        /// <summary>Pan 0 is none: the sample position is empty.</summary>
        private void SetLoadedPan(int pan, List<IMercuryStatus> statuses)
        {
            _loadedPan = pan;
            statuses.Add(new TGAPCUSampleStatus { LoadedPanNumber = pan, LoadedPanType = pan == 0 ? MercuryPanTypesEnum.Pan : PanTypes[pan - 1] });
        }

        private MercuryPCUAutoMotionStatus Motion(MercuryMotionStatuses motion)
        {
            return new MercuryPCUAutoMotionStatus { MotionStatus = motion, PunchSensorForce = PunchSensorForce, PunchSensorVoltage = PunchSensorVoltage };
        }

        private void RunTare(List<IMercuryStatus> statuses)
        {
            SetProgress(MercuryProgressMode.Taring, statuses);
            TareSequenceState = TareSequenceStates.Taring;
            TareCyclesRemaining = (uint)_tareSelection.Count;
            foreach (var tray in _tareSelection)
            {
                TareCyclesRemaining--;
                _tareWeights[tray - 1] = PanWeights[tray - 1];
                var sample = TareItems().First(item => item.TrayLocation == tray);
                sample.SensorLocation = MercurySensorLocation.Sample;
                statuses.Add(new TGATransducerTareStateChangeStatus { TareCyclesRemaining = TareCyclesRemaining, TareSequenceState = TareSequenceState, TareItems = { sample } });
            }
            TareSequenceState = TareSequenceStates.Complete;
            statuses.Add(new TGATransducerTareStateChangeStatus { TareCyclesRemaining = 0, TareSequenceState = TareSequenceState });
            statuses.Add(new TGATransducerTareStatus { TareItems = TareItems().Where(item => _tareSelection.Contains(item.TrayLocation)).ToList() });
            SetProgress(MercuryProgressMode.Idle, statuses);
        }

        private void RunPreWeigh(List<IMercuryStatus> statuses)
        {
            SetProgress(MercuryProgressMode.PreWeighing, statuses);
            _preWeighActive = true;
            PreWeighState = PreWeightState.Weighing;
            _preWeighCycles = _preWeighSelection.Count;
            foreach (var tray in _preWeighSelection)
            {
                _preWeighCycles--;
                _preWeighPan = tray;
                _measuredWeights[tray - 1] = PanWeights[tray - 1];
                statuses.Add(PreWeighStatus());
            }
            _preWeighActive = false;
            PreWeighState = PreWeightState.Complete;
            _preWeighPan = 0;
            statuses.Add(PreWeighStatus());
            SetProgress(MercuryProgressMode.Idle, statuses);
        }

        private List<MercuryTareStatusItem> TareItems()
        {
            return Enumerable.Range(1, Pans).Select(tray => new MercuryTareStatusItem
            {
                TrayLocation = (uint)tray,
                PanType = PanTypes[tray - 1],
                SelectForTare = _tareSelection.Contains((uint)tray),
                TareWeight = _tareWeights[tray - 1]
            }).ToList();
        }

        private TGATransducerPreWeighStatus PreWeighStatus()
        {
            var status = new TGATransducerPreWeighStatus
            {
                SequenceActive = _preWeighActive,
                PreWeightState = PreWeighState,
                CurrentPanPreWeighing = _preWeighPan,
                CyclesRemaining = _preWeighCycles
            };
            for (var i = 0; i < Pans; i++)
            {
                status.PanData[i].Available = _measuredWeights[i].HasValue;
                status.PanData[i].MeasuredWeightMg = _measuredWeights[i] ?? 0;
                status.PanData[i].IsSelected = _preWeighSelection.Contains(i + 1);
            }
            return status;
        }

        private TGATransducerWeightCalStatus WeightCalStatus()
        {
            var point = (WeightCalibrationPoint)Math.Min(WeightCalStep, 2);
            return new TGATransducerWeightCalStatus
            {
                CalibrationType = WeightCalMode,
                CalibrationPoint = point,
                CalibrationWeightRange = point,
                CalibrationState = WeightCalState
            };
        }

        private void SetProgress(MercuryProgressMode mode, List<IMercuryStatus> statuses)
        {
            _progressMode = mode;
            statuses.Add(new MercuryProgressModeStatus { ProgressMode = mode });
        }

        private static TGACmdSetProcedureAction CopyProcedure(IMercuryProcedure source, TGACmdSetProcedureAction target)
        {
            foreach (var segment in source)
            {
                target.Add(segment);
            }
            target.SignalSection.AddList(source.SignalSection);
            return target;
        }

        private static void CopyProperties(object source, object target)
        {
            foreach (var property in target.GetType().GetProperties().Where(p => p.CanWrite && p.Name != nameof(IInstrumentItem.Id)))
            {
                var from = source.GetType().GetProperty(property.Name);
                if (from != null && from.PropertyType == property.PropertyType)
                {
                    property.SetValue(target, from.GetValue(source));
                }
            }
        }
    }
}
