/*
 * Represents the Cortex node of a TGA instrument. The constructor registers this node's command,
 * response, status and calibration definitions with the owning instrument. The other members then
 * talk to the hardware through Instrument.SendCommand. Procedure, hi-res, exotherm, heat-exchanger
 * and GDM-type values are cached in fields. Init fills them on a background task between StartInit
 * and EndInit. The setters change them only after the instrument reports success, and
 * StatusReceived updates them from incoming statuses. The signal-list methods build on the shared
 * TgaSignalLists and on IsDtaEnabled, which needs both hi-res and modulation to be on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTga.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    /// <summary>
    /// Node that represents the Cortex. Since this comm architecture uses subsystems over a CAN bus, 
    /// this LibMercury node is created only in the context of a command to the Cortex/Accessory.
    /// </summary>
    public class TGACortexNode : MercuryCortexNode, ITGACortex
    {
        /// <summary>
        /// Message id that ModifyProcedure writes into the procedure's Id for the length of one
        /// send, so the procedure goes out as a modify request.
        /// </summary>
        private const uint ModifyProcedureMessageId = 33619970u;
        /// <summary>
        /// Message id for the generic get that reads back the modified procedure; the constructor
        /// registers the same id with TGACmdModifyProcedureCommand as its response type.
        /// </summary>
        private const uint GetModifyProcedureMessageId = 33554434u;
        /// <summary>
        /// Message id for the generic get that reads the procedure as first loaded.
        /// </summary>
        private const uint GetProcedureMessageId = 33554433u;
        /// <summary>
        /// Status id that StatusReceived matches to read the heat-exchanger state from an accessory
        /// status.
        /// </summary>
        private const uint CortexAccessoryStatusId = 33685506u;
        /// <summary>
        /// Signal id that GetBasicSignals appends to the fundamental list only while IsDtaEnabled
        /// is true.
        /// </summary>
        private const int RateOfMassChangeSignal = 56;

        public TGACortexNode(IMercuryInstrument instrument)
            : base(instrument)
        {
            // Set before any read so the direction reads Unknown until Init gets a reply from the
            // instrument or the setter succeeds.
            this._exothermDirection = MercuryExothermDirectionEnum.Unknown;
            // Each registration pairs a command with the response object its reply is read into.
            // Set commands pass null because no reply body is expected.
            Instrument.AddCommandDefinition(new TGACmdGetInitialWeightCommand(),
                                            new TGACmdGetInitialWeightResponse());

            Instrument.AddCommandDefinition(new TGACmdSetTemperatureCalibrationCommand(),
                                            null);
            Instrument.AddCommandDefinition(new TGACmdGetTemperatureCalibrationCommand(),
                                            new TGACmdGetTemperatureCalibrationResponse());

            Instrument.AddCommandDefinition(new TGACmdSetDtaCalibrationCommand(),
                                           null);
            Instrument.AddCommandDefinition(new TGACmdGetDtaCalibrationCommand(),
                                            new TGACmdGetDtaCalibrationResponse());

            Instrument.AddCommandDefinition(new TGACmdSetRoomTemperatureCommand(),
                            null);
            Instrument.AddCommandDefinition(new TGACmdSetHeatExchangerEnableCommand(), null);
            Instrument.AddCommandDefinition(new TGACmdGetHeatExchangerEnableCommand(),
                                new TGACmdGetHeatExchangerEnableCommandResponse());
            Instrument.AddCommandDefinition(new TGACmdGetRoomTemperatureCommand(),
                                new TGACmdGetRoomTemperatureResponse());
            Instrument.AddCommandDefinition(new TGACmdIsHiResEnabledCommand(),
                                            new TGACmdIsHiResEnabledCommandResponse());
            Instrument.AddCommandDefinition(new TGACmdGetExothermDownCommand(),
                                           new TGACmdGetExothermDownResponse());
            Instrument.AddCommandDefinition(new TGAGDMSetInstrumentType(), null);
            Instrument.AddCommandDefinition(new TGAGDMGetInstrumentType(),
                                new TGAGDMGetInstrumentTypeResponse());
            Instrument.AddCommandDefinition(new TGACmdSetExothermDownCommand(), null);
            // Registers the accessory status whose id StatusReceived compares against
            // CortexAccessoryStatusId.
            Instrument.AddStatusDefinition(this, new TGAPCortexAccessoryStatus());
            // Registers the heat-exchanger set command as an action status; StatusReceived checks
            // for this same command type in MercuryActionStatus.
            Instrument.AddActionStatusDefinition(this, new TGACmdSetHeatExchangerEnableCommand());
            // The modify-procedure command is added directly rather than through
            // AddCommandDefinition so that it can carry its own ResponseTimeout of 10000.
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.ReadCommand,
                                                                    "TGACmdModifyProcedureCommand",
                                                                    new TGACmdModifyProcedureCommand(),
                                                                    null
                                                                    )
                                                                    {ResponseTimeout = 10000 });
            // The generic get at GetModifyProcedureMessageId uses TGACmdModifyProcedureCommand as
            // its response object, which is why GetModifiedProcedure casts the response to that
            // type.
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.GenericGet,
                                                                    "TGACmdGetModifyProcedureCommand",
                                                                    new MercuryGenericGet(GetModifyProcedureMessageId, "TGACmdGetModifyProcedureCommand"),
                                                                    new TGACmdModifyProcedureCommand())
            { ResponseTimeout = 10000 });

            // Maps each supported calibration type to the get and set request pair used for it.
            // Calibration types not listed here have no entry.
            SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand> {
                                        {CalibrationTypes.TemperaturePrimary, new MercuryCalibrationCommand {
                                            GetRequest = new TGACmdGetTemperatureCalibrationCommand(),
                                            SetRequest = new TGACmdSetTemperatureCalibrationCommand()}},
                                        {CalibrationTypes.RoomTemperature, new MercuryCalibrationCommand {
                                            GetRequest = new TGACmdGetRoomTemperatureCommand(),
                                            SetRequest = new TGACmdSetRoomTemperatureCommand()}},
                                        {CalibrationTypes.DtaCalibration, new MercuryCalibrationCommand {
                                            GetRequest = new TGACmdGetDtaCalibrationCommand(),
                                            SetRequest = new TGACmdSetDtaCalibrationCommand()}},
            };
        }

        /// <summary>
        /// Cached instrument state. It is written by Init, the setters and StatusReceived, and read
        /// without a further round trip.
        /// </summary>
        private bool _isHiResEnabled;
        private MercuryExothermDirectionEnum _exothermDirection;
        private bool _heatExchangerOn;
        private GdmInstrumentTypes _gdmInstrumentType;

        /// <summary>
        /// Returns true as soon as the task is queued, whatever the outcome; the real result
        /// reaches the caller only through onCompletion.
        /// </summary>
        public override bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null)
        {
            // The caller's Id is saved so the procedure object can be handed back unchanged after
            // the send.
            uint oldId = procedure.Id;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                InstrumentCommand result;
                try
                {
                    // While the send is in flight, the shared procedure object carries the modify
                    // id, so other code reading procedure.Id during that window sees
                    // ModifyProcedureMessageId.
                    procedure.Id = ModifyProcedureMessageId;
                    result = Instrument.SendCommand(procedure);
                }
                finally
                {
                    // Runs even if SendCommand throws, so the original Id is always put back.
                    // After a throw, onCompletion is not called because the exception leaves the
                    // task first.
                    procedure.Id = oldId;
                }
                if (onCompletion != null)
                {
                    // Success is judged only by the command result; the full InstrumentCommand is
                    // passed along for any response details.
                    onCompletion(result.Result == InstrumentCommandResult.Success, result);
                }

            });
            return true;
        }

        /// <summary>
        /// Gets the last modified procedure for this instrument.
        /// This procedure will get all modifications to the procedure, it will also contain the dynamic specific information
        /// i.e. actual tare weight and the modified dynamic action parameters.
        /// typical use of this procedure would be to get all changes that were done to the procedure if for some reason you need to update a view
        /// of the current procedure from an already saved procedure. i.e. modulation values.
        /// Note that the call will await the response if no callback is provided.
        /// </summary>
        /// <param name="onCompletion">Called with the result when provided; the call then returns null at once.</param>
        /// <returns></returns>
        public override IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // Stays null on the callback path, and also on the blocking path when the send fails.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                // Callback path: the send runs on a background task and this call returns null at
                // once.
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    MercuryGenericGet cmd = new MercuryGenericGet(GetModifyProcedureMessageId, "TGACmdGetModifyProcedureCommand")
                    {
                        NotifyCommunicationsFailure = false
                    };
                    InstrumentCommand result = Instrument.SendCommand(cmd);
                    if (result.Result == InstrumentCommandResult.Success)
                    {
                        // If the response is not a TGACmdModifyProcedureCommand, the cast gives
                        // null and the callback still receives true with a null procedure.
                        TGACmdModifyProcedureCommand newProcedure = result.Response as TGACmdModifyProcedureCommand;
                        onCompletion(true, newProcedure);
                    }
                    else
                    {
                        onCompletion(false, null);
                    }
                });
            }
            else
            {
                // get the modified procedure from the instrument it will have more details updated i.e. Tare weights.
                MercuryGenericGet cmd = new MercuryGenericGet(GetModifyProcedureMessageId, "TGACmdGetModifyProcedureCommand")
                {
                    NotifyCommunicationsFailure = false
                };
                InstrumentCommand result = Instrument.SendCommand(cmd);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    // A success whose response has another type still leaves the result null.
                    procedure = result.Response as TGACmdModifyProcedureCommand;
                }
            }
            return procedure;
        }

        /// <summary>
        /// Gets the procedure as it was originally loaded on the instrument.
        /// Note that the call will await the response if no callback is provided.
        /// </summary>
        public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // Follows the same pattern as GetModifiedProcedure, but reads at GetProcedureMessageId
            // and casts to the IMercuryProcedure interface.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    // Unlike the modified-procedure read, this get leaves
                    // NotifyCommunicationsFailure at its default.
                    InstrumentCommand result = Instrument.SendCommand(new MercuryGenericGet(GetProcedureMessageId, "TGACmdGetProcedureAction"));
                    if (result.Result == InstrumentCommandResult.Success)
                    {
                        IMercuryProcedure newProcedure = result.Response as IMercuryProcedure;
                        onCompletion(true, newProcedure);
                    }
                    else
                    {
                        onCompletion(false, null);
                    }
                });
            }
            else
            {
                InstrumentCommand result = Instrument.SendCommand(new MercuryGenericGet(GetProcedureMessageId, "TGACmdGetProcedureAction"));
                if (result.Result == InstrumentCommandResult.Success)
                {
                    procedure = result.Response as IMercuryProcedure;
                }
            }
            return procedure;
        }

        /// <summary>
        /// Gets the modified procedure, falling back to the initial procedure when there is none.
        /// </summary>
        public override IMercuryProcedure GetProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // Both reads are forced down their blocking paths by passing null callbacks. That way
            // the fallback can test the first result before sending the second request.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    // Runs inside the task, so the two blocking sends block only the background
                    // thread.
                    IMercuryProcedure newProcedure = GetModifiedProcedure(null);
                    newProcedure = newProcedure ?? GetInitialProcedure(null);
                    // Success means some procedure was found. For example, a failed modified read
                    // followed by a good initial read reports true with the initial procedure.
                    onCompletion(newProcedure != null, newProcedure);
                });
            }
            else
            {
                procedure = GetModifiedProcedure(null);
                // The initial procedure is requested only when the modified read returned null,
                // which covers both a failed send and an unmatched response type.
                procedure = procedure ?? GetInitialProcedure(null);
            }
            return procedure;
        }

        public override bool IsHiResEnabled
        {
            get
            {
                return _isHiResEnabled;
            }

            // The setter is protected, so outside code changes this value only through Init,
            // GetAuthorizedOptions or _checkHighResIsEnabled reading it from the instrument. It
            // sends nothing to the hardware.
            protected set
            {
                // An unchanged value returns early, so no log entry or property events are
                // produced.
                if (_isHiResEnabled == value)
                {
                    // there is no change so leave
                    return;
                }
                Instrument.Log.Debug("Instrument IsHiResEnabled changed to: " + value, false, null);
                _isHiResEnabled = value;
                RaisePropertyChanged("IsHiResEnabled");
                // IsDtaEnabled is derived from this flag, so listeners are told to re-read it as
                // well.
                RaisePropertyChanged("IsDtaEnabled");
            }

        }

        public override bool IsModulationEnabled
        {
            get
            {
                return base.IsModulationEnabled;
            }

            // Overridden only so that IsDtaEnabled is re-announced whenever modulation changes;
            // the stored value stays in the base class.
            protected set
            {
                base.IsModulationEnabled = value;
                RaisePropertyChanged("IsDtaEnabled");
            }

        }

        public override bool IsDtaEnabled
        {
            get
            {
                // True only when both are on. For example, hi-res on with modulation off gives
                // false; turning modulation on then gives true and raises IsDtaEnabled from the
                // modulation setter.
                return IsHiResEnabled && IsModulationEnabled;
            }
        }
        /// <summary>
        /// Newer versions of the instrument prefer the UnloadPans End Sequence value to be uses as opposed to an additional property, so setting 
        /// it here to provide consistency in usage.
        /// </summary>
        public bool OpenFurnaceEndSequence
        {
            // No separate field: this property only reads and writes UnloadPansEndOfSequence.
            get => UnloadPansEndOfSequence;
            set {
                // This goes through the override below, which already raises
                // OpenFurnaceEndSequence, so setting this property raises that event twice.
                UnloadPansEndOfSequence = value;
                RaisePropertyChanged("OpenFurnaceEndSequence");
            }
        }
        
        public override bool UnloadPansEndOfSequence {  
            get => base.UnloadPansEndOfSequence;
            set 
            {
                // Raised here too, so a change made through either name updates bindings on
                // OpenFurnaceEndSequence.
                base.UnloadPansEndOfSequence = value;
                RaisePropertyChanged("OpenFurnaceEndSequence");
            }
        }

        /// <summary>
        /// Provides access to the exotherm direction property.
        /// </summary>
        public MercuryExothermDirectionEnum ExothermDirection
        {
            get => _exothermDirection;
            set
            {
                // The command is sent on every set, even when the value equals the cached one.
                TGACmdSetExothermDownCommand cmd = new TGACmdSetExothermDownCommand
                {
                    ExothermDirection = value
                };
                // A blocking send on the caller's thread.
                InstrumentCommand response = Instrument.SendCommand(cmd);
                // this is a special case as there are 3 options, so there is not a good method to check.
                if (response.Result == InstrumentCommandResult.Success)
                {
                    // The cache and the event change only after a successful reply and only for a
                    // real change. On failure the old value stays, with no error raised.
                    if (_exothermDirection != value)
                    {
                        _exothermDirection = value;
                        RaisePropertyChanged("ExothermDirection");
                    }
                }
            }
            }

        /// <summary>
        /// provides access to the heat exchanger enable state.
        /// </summary>
        public bool HeatExchangerOn
        {
            get => _heatExchangerOn;
            set
            {
                // Sent on every assignment; the cache moves only when the instrument accepts the
                // command.
                TGACmdSetHeatExchangerEnableCommand cmd = new TGACmdSetHeatExchangerEnableCommand()
                {
                    IsEnabled = value
                };
                // StatusReceived also runs a get after the matching action status arrives, so the
                // cache can be corrected again after this set.
                InstrumentCommand response = Instrument.SendCommand(cmd);
                if (response.Result == InstrumentCommandResult.Success)
                {
                    if (_heatExchangerOn != value)
                    {
                        _heatExchangerOn = value;
                        RaisePropertyChanged("HeatExchangerOn");
                        Instrument.Log.Debug("Heat Exchanger On changed to: " + value, false, null);
                    }

                }
            }
        }

        public GdmInstrumentTypes GdmInstrumentType
        {
            get => _gdmInstrumentType;
            set
            {
                // Unlike the other two setters, an unchanged value returns before any command is
                // sent.
                if (_gdmInstrumentType == value)
                {
                    return;
                }
                // set on the instrument
                TGAGDMSetInstrumentType cmd = new TGAGDMSetInstrumentType()
                {
                    InstrumentType = value
                };
                InstrumentCommand response = Instrument.SendCommand(cmd);
                if (response.Result == InstrumentCommandResult.Success)
                {
                    // A failed send leaves the old type in place, so reading the property
                    // afterwards still gives the previous value.
                    _gdmInstrumentType = value;
                    RaisePropertyChanged("GdmInstrumentType");
                    Instrument.Log.Debug("GDM Instrument type changed to: " + value, false, null);
                }
            }

        }

        public override void Init()
        {
            // Initialization is opened before the base class runs, and EndInit is called only at
            // the end of the background task below.
            StartInit();
            base.Init();
            // The four reads run one after another on one background thread, so Init returns
            // before any of them finish.
            System.Threading.Tasks.Task.Factory.StartNew(()=> { 
                    InstrumentCommand response = Instrument.SendCommand(new TGACmdGetExothermDownCommand());
                    if (response.Result == InstrumentCommandResult.Success)
                    {
                        TGACmdGetExothermDownResponse exoResponse = response.Response as TGACmdGetExothermDownResponse;
                        // The field is written directly rather than through the ExothermDirection
                        // setter, because that setter would send the value back to the instrument.
                        if (exoResponse != null &&
                            _exothermDirection != exoResponse.ExothermDirection)
                        {
                            _exothermDirection = exoResponse.ExothermDirection;
                            RaisePropertyChanged("ExothermDirection");
                        }
                    }
                response = Instrument.SendCommand(new TGACmdIsHiResEnabledCommand());
                if (response.Result == InstrumentCommandResult.Success)
                {
                    TGACmdIsHiResEnabledCommandResponse enabledResponse = response.Response as TGACmdIsHiResEnabledCommandResponse;
                    if (enabledResponse != null &&
                        IsHiResEnabled != enabledResponse.IsEnabled)
                    {
                        // The protected setter is used here because it only logs and raises
                        // events, including IsDtaEnabled; it sends no command.
                        IsHiResEnabled = enabledResponse.IsEnabled;
                    }
                }
                    response = Instrument.SendCommand(new TGACmdGetHeatExchangerEnableCommand());
                    if (response.Result == InstrumentCommandResult.Success)
                    {
                        TGACmdGetHeatExchangerEnableCommandResponse heatExchangerResponse = response.Response as TGACmdGetHeatExchangerEnableCommandResponse;
                        if (heatExchangerResponse != null &&
                            HeatExchangerOn != heatExchangerResponse.IsEnabled)
                        {
                            // The field is written directly to avoid the public setter, which
                            // would send a set command.
                            _heatExchangerOn = heatExchangerResponse.IsEnabled;
                            RaisePropertyChanged("HeatExchangerOn");
                        }
                    }
                    response = Instrument.SendCommand(new TGAGDMGetInstrumentType());
                    if (response.Result == InstrumentCommandResult.Success)
                    {
                        TGAGDMGetInstrumentTypeResponse gdmTypeResponse = response.Response as TGAGDMGetInstrumentTypeResponse;
                        if (gdmTypeResponse != null &&
                            _gdmInstrumentType != gdmTypeResponse.InstrumentType)
                        {
                            // The field is written directly to avoid the setter, which would send
                            // a set command.
                            _gdmInstrumentType = gdmTypeResponse.InstrumentType;
                            RaisePropertyChanged("GdmInstrumentType");
                        }
                    }
                    // Called only after all four reads have been tried, each read failing on its
                    // own without stopping the others.
                    EndInit();

            });

        }

        /// <summary>
        /// Provides the required behavior for this instrument in order to get the cortexes including principal options.
        /// </summary>
        public override void GetAuthorizedOptions()
        {
            // Add additional options here that need to be read.
            base.GetAuthorizedOptions();

            // The first delegate returns the InstrumentCommand it sent. The second delegate, which
            // takes that command type, does nothing here.
            StartNew(() => 
            {
                InstrumentCommand response = Instrument.SendCommand(new TGACmdIsHiResEnabledCommand());
                // do not make assumptions by using the else here
                if (response.Result == InstrumentCommandResult.Success)
                {
                    TGACmdIsHiResEnabledCommandResponse enabledResponse = response.Response as TGACmdIsHiResEnabledCommandResponse;
                    // A failed send or a mismatched response type leaves the cached flag
                    // unchanged.
                    if (enabledResponse != null &&
                        IsHiResEnabled != enabledResponse.IsEnabled)
                    {
                        IsHiResEnabled = enabledResponse.IsEnabled;
                    }
                }
                return response;
            },
                                 ic => { });

        }

        /// <summary>
        /// Provides the signals for this particular instrument.
        /// </summary>
        /// <returns></returns>
        public override List<int> GetModulatedBasicSignals()
        {
            // Returns the shared static list itself, not a copy, so changes a caller makes to it
            // are seen by every caller.
            return TgaSignalLists.ModulatedTGASignals;
        }

        public override List<int> GetModulatedExtendedSignals()
        {
            // Modulated extended signals are the same list as the modulated basic ones.
            return TgaSignalLists.ModulatedTGASignals;
        }

        public override List<int> GetBasicSignals()
        {
            // The fundamental list is copied first, so adding the rate-of-mass-change signal does
            // not change the shared list for other callers.
            List<int> response = new List<int>(TgaSignalLists.FundamentalList);
            if (IsDtaEnabled)
            {
                // For example, with hi-res and modulation both on, the result is the fundamental
                // list followed by 56.
                response.Add(RateOfMassChangeSignal);
            }
            return response;
        }


        public override List<int> GetExtendedSignals()
        {
            // Returns the shared static list directly, with no DTA-dependent additions.
            return TgaSignalLists.ExtendedList;
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            // The base class handles the status first; the checks below only add heat-exchanger
            // tracking.
            base.StatusReceived(status);
            // Special processing to track the HeatExchanger state other than the get/inittype of processing
            // Don't know if the action is going to succeed, so do a get at the end just to double check.
            if (status is MercuryActionStatus)
            {
                // Only an action status for the heat-exchanger set command triggers a re-read;
                // other action statuses are left to the base class.
                if ((status as MercuryActionStatus).Command is TGACmdSetHeatExchangerEnableCommand)
                {
                    StartNew(() =>
                    {
                        InstrumentCommand response = Instrument.SendCommand(new TGACmdGetHeatExchangerEnableCommand());
                        if (response.Result == InstrumentCommandResult.Success)
                        {
                            TGACmdGetHeatExchangerEnableCommandResponse heatExchangerResponse = response.Response as TGACmdGetHeatExchangerEnableCommandResponse;
                            // The field and the event are written directly, so the public setter's
                            // set command is not sent.
                            if (_heatExchangerOn != heatExchangerResponse.IsEnabled)
                            {
                                _heatExchangerOn = heatExchangerResponse.IsEnabled;
                                RaisePropertyChanged("HeatExchangerOn");
                            }
                        }
                        return response;
                    }, ic => { if (ic.Result != InstrumentCommandResult.Success) 
                                                                {
                                                            Instrument.Log.Debug("Heat Exchanger Action Status seen but not able to read: Result = " + ic.Result, false, null);
                                                                }
                    });
                }
            }
            else if (status.Id == CortexAccessoryStatusId)
            {
                // Works on a clone cast to the accessory status type before reading
                // HeatExchangerOn.
                TGAPCortexAccessoryStatus cortexStatus = (TGAPCortexAccessoryStatus)status.Clone();
                // Compared through the property, which returns the same field, and written
                // straight to the field without sending a command.
                if (HeatExchangerOn != cortexStatus.HeatExchangerOn)
                {
                    _heatExchangerOn = cortexStatus.HeatExchangerOn;
                    RaisePropertyChanged("HeatExchangerOn");
                }
            }
        }

        /// <summary>
        /// A blocking version of the hi-res read that runs on the caller's thread and returns the
        /// command so the caller can check its result.
        /// </summary>
        private InstrumentCommand _checkHighResIsEnabled()
        {
            InstrumentCommand response = Instrument.SendCommand(new TGACmdIsHiResEnabledCommand());
            if (response.Result == InstrumentCommandResult.Success)
            {
                TGACmdIsHiResEnabledCommandResponse enabledResponse = response.Response as TGACmdIsHiResEnabledCommandResponse;
                if (enabledResponse != null &&
                    IsHiResEnabled != enabledResponse.IsEnabled)
                {
                    IsHiResEnabled = enabledResponse.IsEnabled;
                }
            }
            return response;
        }
    }

}
