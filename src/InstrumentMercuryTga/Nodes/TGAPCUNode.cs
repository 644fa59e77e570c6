/*
 * Represents the TGA instrument's PCU: it drives the autosampler (load, unload, punch and
 * pan-to-front moves), the furnace (open, close, type) and a few device settings. The constructor
 * registers every status and command type with the instrument. Status messages arrive through
 * StatusReceived and are copied into properties that raise change events. Init reads the current
 * settings from the device on a background task, placed between StartInit and EndInit. Each setter
 * that writes to the device changes its field only after the command returns Complete. Motion
 * methods return at once and report the outcome through an optional callback.
 */
namespace CalroVex.InstrumentMercuryTga.Nodes
{
    using CalroVex.InstrumentMercury.Nodes;
    using CalroVex.InstrumentMercuryTypes.Statuses;
    using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
    using CalroVex.InstrumentMercuryTypesTga.Statuses;
    using CalroVex.InstrumentSupport;
    using CalroVex.InstrumentSupport.TrayAndPans;
    using CalroVex.MercuryDeviceSupport;
    using System;
    using System.Threading.Tasks;
    using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands;
    using CalroVex.InstrumentMercury;

    /// <summary>
    /// Acts as its own autosampler. Only IsEnabled and OverrideIsAvailable are handed to the inner
    /// MercuryAutoSamplerNode; loading, unloading, punching and reset send PCU commands directly.
    /// </summary>
    public class TGAPCUNode : MercuryPCUNode, ITGAPCU, IMercuryPCU, IMercuryNode, IMercuryNodeBase, System.ComponentModel.INotifyPropertyChanged, ITGAASNode, IMercuryAutoSampler
    {
        /// <summary>
        /// Built in the constructor for the same instrument. It is read only by the IsEnabled and
        /// OverrideIsAvailable members.
        /// </summary>
        private IMercuryAutoSampler _autoSampler;
        /// <summary>
        /// Written directly by Init and by the SelectedAutoSamplerOption setter.
        /// CanEditPanLocations, IsAvailable and NumberTrayLocations are all computed from it.
        /// </summary>
        private TGAAutoSamplerOption _selectedAutoSamplerOption;
        private float _punchSensorVoltage;
        private float _punchSensorForce;
        private int _sampleReturnLocation;
        private MercuryPanTypesEnum _loadedPanTypesEnum;
        private bool _panPunchAvailable;
        private bool _auxiliaryHeaterEnabled;
        /// <summary>
        /// Starts as the Curie magnet furnace, so HasCurieMagnet is true until Init reads the real
        /// type from the device.
        /// </summary>
        private TgaFurnaceTypes _furnaceType = TgaFurnaceTypes.TgaCurieMagnetFurnace;
        /// <summary>
        /// Updated both from received statuses and from the read in Init. IsInMotion depends on it.
        /// </summary>
        private PanMoveStatuses _panMoveStatus;
        private int _currentMovingPan;

        public TGAPCUNode(IMercuryInstrument instrument)
          : base(instrument)
        {
            
            // Each status type is registered with this node as its owner. StatusReceived below
            // matches statuses by the same IDs.
            base.Instrument.AddStatusDefinition(this, new TGAPCUPanMoveStatus());
            base.Instrument.AddStatusDefinition(this, new TGAPCUSampleStatus());
            base.Instrument.AddStatusDefinition(this, new TGAPCUPowerStatus());
            base.Instrument.AddStatusDefinition(this, new TGAPCUBoardParameterStatus());

            // Each command is registered with its expected response type (null when it has none)
            // and a number. That number is 30000 for open and close furnace, 60000 for load,
            // unload and the generic action, and 10000 for the rest. Any command sent by this
            // class needs a definition here first.
            base.Instrument.AddCommandDefinition(new TGAPCUMotionControlCommand(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUGetFurnaceTypeCommand(), new TGAPCUGetFurnaceTypeResponse(), 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUOpenFurnaceCommand(), null, 30000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUCloseFurnaceCommand(), null, 30000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUStopMotionCommand(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetPanToFrontCommand(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetLoadPanCommand(), null, 60000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetUnloadPanCommand(), null, 60000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetPunchPanCommand(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetAutoSamplerOption(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUGetAutoSamplerOption(), new TGAPCUGetAutoSamplerOptionResponse(), 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetPanPunchAvailableCommand(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUGetPanPunchAvailableCommand(), new TGAPCUGetPanPunchAvailableResponse(), 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetAuxiliaryHeaterEnableCommand(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUGetAuxiliaryHeaterEnableCommand(), new TGAPCUGetAuxiliaryHeaterEnableResponse(), 10000, null);
            // This generic get ID is the one Init sends. Its reply is read as a
            // TGAPCUPanMoveStatusResponse.
            base.Instrument.AddCommandDefinition(new MercuryGenericGet(0x0300300Cu, "GenericGet"), new TGAPCUPanMoveStatusResponse(), 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUSetPanPunchCalCommand(), null, 10000, null);
            base.Instrument.AddCommandDefinition(new TGAPCUGetPanPunchCalCommand(), new TGAPCUGetPanPunchCalResponse(), 10000, null);
            // This is the generic action that Reset sends.
            base.Instrument.AddCommandDefinition(new MercuryGenericAction(0x03013019u, "GenericAction"), null, 60000, null);

            _autoSampler = new MercuryAutoSamplerNode(instrument);

            // IsAvailable is computed only from the autosampler option, but listeners are still
            // told to re-read it whenever the base raises IsOnline.
            base.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "IsOnline")
                {
                    base.RaisePropertyChanged("IsAvailable");
                }
            };
        }

        /// <summary>
        /// Always false for this node; it is not tied to any setting.
        /// </summary>
        public override bool ContinueSequenceOnError =>
             false;

        /// <summary>
        /// The base class handles the status first. Then the ID picks which properties to update.
        /// IDs not listed here go only to the base.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            
            switch (status.Id)
            {
                case 0x0302300Cu:
                    {
                        // A status with a matching ID but a different type is ignored without
                        // logging.
                        if (!(status is TGAPCUPanMoveStatus panMoveStatus))
                        {
                            return;
                        }
                        
                        // Both values go through private setters, which log and raise events only
                        // when the value changes. The PanMoveStatus setter also raises IsInMotion.
                        PanMoveStatus = panMoveStatus.PanMoveStatus;
                        CurrentMovingPan = panMoveStatus.PanNumber;
                        break;
                    }
                case 0x03023006u:
                    {
                        if (!(status is MercuryPCUAutoMotionStatus motionStatus))
                        {
                            return;
                        }

                        // These setters have no equality check, so every motion status raises both
                        // events, even when the readings are unchanged.
                        PunchSensorForce = motionStatus.PunchSensorForce;
                        PunchSensorVoltage = motionStatus.PunchSensorVoltage;
                        break;
                    }
                case 0x0302300Au:
                    {
                        if (!(status is TGAPCUSampleStatus sampleStatus))
                        {
                            return;
                        }
                        
                        // The pan number the device reports as loaded becomes the location where
                        // the sample is returned.
                        SampleReturnLocation = sampleStatus.LoadedPanNumber;
                        LoadedPanTypesEnum = sampleStatus.LoadedPanType;
                        break;
                    }
            }
        }

        /// <summary>
        /// Public so other code can make bindings re-read IsAvailable, which has no field of its
        /// own.
        /// </summary>
        public void RaiseIsAvailable()
        {
            RaisePropertyChanged("IsAvailable");
        }

        /// <summary>
        /// StartInit runs before base.Init. The five device reads then run one after another on a
        /// background task. A failed read is logged and the next read still runs. EndInit is called
        /// only after the last read, so the node's init finishes after the device values are in
        /// place.
        /// </summary>
        public override void Init()
        {
            this.StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {
                var result = this.Instrument.SendCommand(new TGAPCUGetAutoSamplerOption(), null);
                if (result.Result == InstrumentCommandResult.Complete)
                {
                    if (result.Response is TGAPCUGetAutoSamplerOptionResponse response)
                    {
                        // Writes the field rather than the property. When connected, the property
                        // setter would send the value straight back to the instrument.
                        this._selectedAutoSamplerOption = response.Selection;
                    }
                    // These events are raised whenever the command completes, even if the response
                    // is not of the expected type. In that case listeners re-read the unchanged
                    // field.
                    RaisePropertyChanged("SelectedAutoSamplerOption");
                    RaisePropertyChanged("CanEditPanLocations");
                    RaisePropertyChanged(nameof(IsAvailable));
                }
                else
                {
                    this.Instrument.Log.Debug("Failed to get Autosampler Enabled from instrument.  Result = " + result.Result.ToString(), false, null);
                }

                // Uses the private setters, so a change in pan movement or pan number is logged
                // and raised just as it is from a status.
                result = Instrument.SendCommand(new MercuryGenericGet(0x0300300Cu, "GenericGet"), null);
                if (result.Result == InstrumentCommandResult.Complete)
                {
                    if (result.Response is TGAPCUPanMoveStatusResponse response)
                    {
                        PanMoveStatus = response.MovePanStatus.PanMoveStatus;
                        CurrentMovingPan = response.MovePanStatus.PanNumber;
                    }
                    else
                    {
                        this.Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Status Response", false, null);
                    }
                }
                else
                {
                    this.Instrument.Log.Debug("Get Pre Weigh Status Command Failed: Result = " + result.Result.ToString(), false, null);
                }

                result = this.Instrument.SendCommand(new TGAPCUGetPanPunchAvailableCommand(), null);
                if (result.Result == InstrumentCommandResult.Complete)
                {
                    if (result.Response is TGAPCUGetPanPunchAvailableResponse response)
                    {
                        // Writes the field directly, because the public setter would send a set
                        // command when the value differs.
                        this._panPunchAvailable = response.IsAvailable;
                    }
                    RaisePropertyChanged("PanPunchAvailable");
                }
                else
                {
                    this.Instrument.Log.Debug("Failed to get Pan Punch Available Property on instrument.  Result = " + result.Result.ToString(), false, null);
                }

                result = this.Instrument.SendCommand(new TGAPCUGetAuxiliaryHeaterEnableCommand(), null);
                if (result.Result == InstrumentCommandResult.Complete)
                {
                    if (result.Response is TGAPCUGetAuxiliaryHeaterEnableResponse response)
                    {
                        // Writes the field directly for the same reason: the public setter would
                        // send a set command.
                        _auxiliaryHeaterEnabled = response.Enabled;
                    }
                    RaisePropertyChanged("AuxiliaryHeaterEnabled");
                }
                else
                {
                    this.Instrument.Log.Debug("Failed to get Auxiliary Heater Enabled Property on instrument.  Result = " + result.Result.ToString(), false, null);
                }

                result = Instrument.SendCommand(new TGAPCUGetFurnaceTypeCommand(), null);

                if (result.Result == InstrumentCommandResult.Complete)
                {
                    if (result.Response is TGAPCUGetFurnaceTypeResponse response)
                    {
                        // The setter raises FurnaceType and HasCurieMagnet only on a change. The
                        // line below raises FurnaceType again regardless.
                        FurnaceType = response.FurnaceType;
                    }
                    RaisePropertyChanged(nameof(FurnaceType));
                }
                else
                {
                    this.Instrument.Log.Debug($"Failed to get Auxiliary Heater Enabled Property on instrument.  Result = {result.Result}", false, null);
                }

                // Marks the end of init only after all reads have been attempted, whether they
                // succeeded or failed.
                this.EndInit();
            });
        }

        /// <summary>
        /// True only in AutoLoad mode. The setter of SelectedAutoSamplerOption raises this event
        /// alongside its own.
        /// </summary>
        public bool CanEditPanLocations =>
            SelectedAutoSamplerOption == TGAAutoSamplerOption.AutoLoad;

        /// <summary>
        /// Set only from the loaded pan number in a sample status. An event is raised only on
        /// change.
        /// </summary>
        public int SampleReturnLocation
        {
            get => 
                this._sampleReturnLocation;
            private set
            {
                if (this._sampleReturnLocation != value)
                {
                    this._sampleReturnLocation = value;
                    this.RaisePropertyChanged("SampleReturnLocation");
                }
            }
        }

        /// <summary>
        /// AutoMaterialView gives 1 location. Every other option, including AutoLoad, gives 25.
        /// </summary>
        public int NumberTrayLocations =>
            (SelectedAutoSamplerOption != TGAAutoSamplerOption.AutoMaterialView) ? 25 : 1;

        /// <summary>
        /// Always reports a tray, with no device query behind it.
        /// </summary>
        public bool TrayPresent => 
            true;

        /// <summary>
        /// Depends only on the selected option. The IsEnabled setter raises this event, but
        /// IsEnabled does not change the result.
        /// </summary>
        public bool IsAvailable =>
            (SelectedAutoSamplerOption == TGAAutoSamplerOption.AutoLoad);

        /// <summary>
        /// The value is kept in the inner autosampler. Setting it raises IsEnabled and IsAvailable
        /// every time, even when the value is unchanged.
        /// </summary>
        public bool IsEnabled
        {
            get => 
                this._autoSampler.IsEnabled;
            set
            {
                this._autoSampler.IsEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
                this.RaisePropertyChanged("IsAvailable");
            }
        }

        /// <summary>
        /// A pass-through to the inner autosampler that raises no event here.
        /// </summary>
        public bool OverrideIsAvailable
        {
            get => 
                this._autoSampler.OverrideIsAvailable;
            set => 
                this._autoSampler.OverrideIsAvailable = value;
        }

        /// <summary>
        /// True while the pan status is PAN_MOVE_MOYING or PAN_MOVE_ACCEL, or while the base
        /// MotionStatus is anything other than Passive. In this class only the PanMoveStatus setter
        /// raises IsInMotion.
        /// </summary>
        public bool IsInMotion =>
            ((PanMoveStatus == PanMoveStatuses.PAN_MOVE_MOYING) 
            || (PanMoveStatus == PanMoveStatuses.PAN_MOVE_ACCEL)) || (MotionStatus != MercuryMotionStatuses.Passive);

        /// <summary>
        /// When disconnected, the option is only stored and raised, so it can be chosen before a
        /// connection exists. When connected, the set command is sent synchronously on the caller's
        /// thread, with no equality check. The field and events change only on Complete. On failure
        /// the old option stays and an error-flagged debug entry is logged.
        /// </summary>
        public TGAAutoSamplerOption SelectedAutoSamplerOption
        {
            get => 
                this._selectedAutoSamplerOption;
            set
            {
                if (!this.Instrument.IsConnected)
                {
                    this._selectedAutoSamplerOption = value;
                    this.RaisePropertyChanged("SelectedAutoSamplerOption");
                    this.RaisePropertyChanged("CanEditPanLocations");
                    this.RaisePropertyChanged("IsAvailable");
                }
                else
                {
                    TGAPCUSetAutoSamplerOption commandToSend = new TGAPCUSetAutoSamplerOption();
                    commandToSend.Selection = value;
                    InstrumentCommand outcome = this.Instrument.SendCommand(commandToSend, null);
                    if (outcome.Result == InstrumentCommandResult.Complete)
                    {
                        this.Instrument.Log.Debug("Autosampler type successfully changed to: " + value.ToString(), false, null);
                        this._selectedAutoSamplerOption = value;
                        this.RaisePropertyChanged("SelectedAutoSamplerOption");
                        this.RaisePropertyChanged("CanEditPanLocations");
                        this.RaisePropertyChanged("IsAvailable");
                    }
                    else
                    {
                        this.Instrument.Log.Debug("Failed to set AutoSampler Option on instrument.  Result = " + outcome.Result.ToString() + " Value attempted to send: " + value.ToString(), true, null);
                    }
                }
            }
        }

        /// <summary>
        /// Set only from sample statuses. An event is raised only on change.
        /// </summary>
        public MercuryPanTypesEnum LoadedPanTypesEnum
        {
            get => 
                this._loadedPanTypesEnum;
            private set
            {
                if (this._loadedPanTypesEnum != value)
                {
                    this._loadedPanTypesEnum = value;
                    this.RaisePropertyChanged("LoadedPanTypesEnum");
                }
            }
        }

        /// <summary>
        /// Does nothing when the value is unchanged. Unlike SelectedAutoSamplerOption, there is no
        /// branch for a disconnected instrument: the field changes only after the set command
        /// returns Complete.
        /// </summary>
        public bool PanPunchAvailable
        {
            get => 
                this._panPunchAvailable;
            set
            {
                if (this._panPunchAvailable != value)
                {
                    TGAPCUSetPanPunchAvailableCommand commandToSend = new TGAPCUSetPanPunchAvailableCommand();
                    commandToSend.IsAvailable = value;
                    InstrumentCommand outcome = this.Instrument.SendCommand(commandToSend, null);
                    if (outcome.Result == InstrumentCommandResult.Complete)
                    {
                        this._panPunchAvailable = value;
                        this.RaisePropertyChanged("PanPunchAvailable");
                    }
                    else
                    {
                        this.Instrument.Log.Debug("Failed to set Pan Punch Available Property on instrument.  Result = " + outcome.Result.ToString() + " Value attempted to send: " + value.ToString(), false, null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the caller's thread. It returns null when the command fails.
        /// Because of the as cast, it also returns null when a completed reply is not a
        /// TGAPCUGetPanPunchCalResponse.
        /// </summary>
        public MercuryResponse GetPanPunchCalibration()
        {
            InstrumentCommand outcome = this.Instrument.SendCommand(new TGAPCUGetPanPunchCalCommand(), null);
            if (outcome.Result == InstrumentCommandResult.Complete)
            {
                return outcome.Response as TGAPCUGetPanPunchCalResponse;
            }
            this.Instrument.Log.Debug("Failed to get the pan punch calibration: " + outcome.Result.ToString(), false, null);
            return null;
        }

        /// <summary>
        /// Set only from motion statuses. It raises an event on every write, not just on a change.
        /// </summary>
        public float PunchSensorVoltage
        {
            get => 
                this._punchSensorVoltage;
            private set
            {
                this._punchSensorVoltage = value;
                this.RaisePropertyChanged("PunchSensorVoltage");
            }
        }

        /// <summary>
        /// Written together with PunchSensorVoltage from the same motion status. It also raises on
        /// every write.
        /// </summary>
        public float PunchSensorForce
        {
            get => 
                this._punchSensorForce;
            private set
            {
                this._punchSensorForce = value;
                this.RaisePropertyChanged("PunchSensorForce");
            }
        }

        /// <summary>
        /// Follows the same pattern as PanPunchAvailable: no command is sent for an unchanged
        /// value, and the field follows the device only after Complete.
        /// </summary>
        public bool AuxiliaryHeaterEnabled
        {
            get => 
                this._auxiliaryHeaterEnabled;
            set
            {
                if (this._auxiliaryHeaterEnabled != value)
                {
                    TGAPCUSetAuxiliaryHeaterEnableCommand commandToSend = new TGAPCUSetAuxiliaryHeaterEnableCommand { Enabled = value };
                    InstrumentCommand outcome = this.Instrument.SendCommand(commandToSend, null);
                    if (outcome.Result == InstrumentCommandResult.Complete)
                    {
                        this._auxiliaryHeaterEnabled = value;
                        this.RaisePropertyChanged(nameof(AuxiliaryHeaterEnabled));
                    }
                    else
                    {
                        this.Instrument.Log.Debug("Failed to set Auxiliary Heater Enabled Property on instrument.  Result = " + outcome.Result.ToString() + " Value attempted to send: " + value.ToString(), false, null);
                    }
                }
            }
        }

        /// <summary>
        /// Also raises HasCurieMagnet, because that property is computed from the furnace type and
        /// has no field of its own.
        /// </summary>
        public TgaFurnaceTypes FurnaceType
        {
            get => 
                _furnaceType;
            private set
            {
                if (_furnaceType != value)
                {
                    _furnaceType = value;
                    RaisePropertyChanged("FurnaceType");
                    RaisePropertyChanged("HasCurieMagnet");
                }
            }
        }
        
        /// <summary>
        /// Each change is logged before it is stored. Raising IsInMotion here keeps that computed
        /// value current for listeners.
        /// </summary>
        public PanMoveStatuses PanMoveStatus
        {
            get => 
                _panMoveStatus;
            private set
            {
                if (_panMoveStatus != value)
                {
                    this.Instrument.Log.Debug($"Pan Movement Status changed to: {value}", false, null);
                    _panMoveStatus = value;
                    RaisePropertyChanged(nameof(PanMoveStatus));
                    RaisePropertyChanged(nameof(IsInMotion));
                }
            }
        }

        /// <summary>
        /// Logged and raised only on change, from either a pan move status or the read in Init.
        /// </summary>
        public int CurrentMovingPan
        {
            get => 
                _currentMovingPan;
            private set
            {
                if (_currentMovingPan != value)
                {
                    this.Instrument.Log.Debug($"Current Pan Autosampler is moving changed to: {value}", false, null);
                    _currentMovingPan = value;
                    RaisePropertyChanged(nameof(CurrentMovingPan));
                }
            }
        }

        /// <summary>
        /// True only for the Curie magnet furnace, which is also the default until Init reads the
        /// device.
        /// </summary>
        public override bool HasCurieMagnet =>
             FurnaceType == TgaFurnaceTypes.TgaCurieMagnetFurnace;
             
        /// <summary>
        /// The return value is always true, and it comes back before the unload command is sent.
        /// The real result arrives later through onCompletion on a background thread: true only
        /// when the command completes.
        /// </summary>
        public bool UnloadSample(Action<bool> onCompletion = null, bool closeLid = true)
        {
            Task.Factory.StartNew(() =>
            {
                InstrumentCommand outcome = base.Instrument.SendCommand(new TGAPCUSetUnloadPanCommand(), null);
                if (outcome.Result != InstrumentCommandResult.Complete)
                {
                    this.Instrument.Log.Debug("Failed to set Unload Pan Command on instrument.  Result = " + outcome.Result.ToString(), false, null);
                }
                onCompletion?.Invoke(outcome.Result == InstrumentCommandResult.Complete);
            });
            return true;
        }

        /// <summary>
        /// The location is sent as the pan number without any range check here. The command is sent
        /// and the result reported on a background thread, as in UnloadSample.
        /// </summary>
        public bool LoadSample(int location, Action<bool> onCompletion = null)
        {
            Task.Factory.StartNew(() =>
            {
                TGAPCUSetLoadPanCommand commandToSend = new TGAPCUSetLoadPanCommand { PanNumber = location };
                InstrumentCommand outcome = base.Instrument.SendCommand(commandToSend, null);
                if (outcome.Result != InstrumentCommandResult.Complete)
                {
                    this.Instrument.Log.Debug("Failed to set Load Pan Command on instrument.  Result = " + outcome.Result.ToString() + " Value attempted to send: " + location.ToString(), false, null);
                }
                onCompletion?.Invoke(outcome.Result == InstrumentCommandResult.Complete);
            });
            return true;
        }

        /// <summary>
        /// Sends the generic action registered in the constructor. The callback has no default but
        /// is still null-checked before it is invoked.
        /// </summary>
        public bool Reset(Action<bool> onCompletion)
        {
            Task.Factory.StartNew(() =>
            {
                InstrumentCommand outcome = base.Instrument.SendCommand(new MercuryGenericAction(0x03013019u, "GenericAction"), null);
                if (outcome.Result != InstrumentCommandResult.Complete)
                {
                    this.Instrument.Log.Debug("Failed to set Reset Autosampler Command on instrument.  Result = " + outcome.Result.ToString(), false, null);
                }
                onCompletion?.Invoke(outcome.Result == InstrumentCommandResult.Complete);
            });
            return true;
        }

        /// <summary>
        /// Moves the given pan to the front. It returns true at once and reports the command result
        /// through onCompletion.
        /// </summary>
        public bool PanToFront(int location, Action<bool> onCompletion = null)
        {
            Task.Factory.StartNew(() =>
            {
                TGAPCUSetPanToFrontCommand commandToSend = new TGAPCUSetPanToFrontCommand { PanNumber = location };
                InstrumentCommand outcome = base.Instrument.SendCommand(commandToSend, null);
                if (outcome.Result != InstrumentCommandResult.Complete)
                {
                    this.Instrument.Log.Debug("Failed to set Pan to Front Command on instrument.  Result = " + outcome.Result.ToString() + " Value attempted to send: " + location.ToString(), false, null);
                }
                onCompletion?.Invoke(outcome.Result == InstrumentCommandResult.Complete);
            });
            return true;
        }

        /// <summary>
        /// Sends the punch command for the given pan. The immediate true says nothing about the
        /// command's outcome; only the callback does.
        /// </summary>
        public bool PunchPan(int location, Action<bool> onCompletion = null)
        {
            Task.Factory.StartNew(() =>
            {
                TGAPCUSetPunchPanCommand commandToSend = new TGAPCUSetPunchPanCommand
                {
                    PanNumber = location
                };
                InstrumentCommand outcome = base.Instrument.SendCommand(commandToSend, null);
                if (outcome.Result != InstrumentCommandResult.Complete)
                {
                    this.Instrument.Log.Debug("Failed to set Pan Punch Command on instrument.  Result = " + outcome.Result.ToString() + " Value attempted to send: " + location.ToString(), false, null);
                }
                onCompletion?.Invoke(outcome.Result == InstrumentCommandResult.Complete);
            });
            return true;
        }

        private bool SetAutoSamplerOption(TGAAutoSamplerOption option)
        {
            TGAPCUSetAutoSamplerOption commandToSend = new TGAPCUSetAutoSamplerOption();
            commandToSend.Selection = option;
            InstrumentCommand outcome = base.Instrument.SendCommand(commandToSend, null);
            if (outcome.Result == InstrumentCommandResult.Complete)
            {
                this.Instrument.Log.Debug("Autosampler type successfully changed to: " + option.ToString(), false, null);
                return true;
            }
            this.Instrument.Log.Debug("Failed to set AutoSampler Option on instrument.  Result = " + outcome.Result.ToString() + " Value attempted to send: " + option.ToString(), true, null);
            return false;
        }

        /// <summary>
        /// The lambda gives true only when the open command completes. It is handed to the base
        /// StartNew together with the callback.
        /// </summary>
        public override void OpenFurnace(Action<bool> onCompletion = null)
        {
            StartNew(() => Instrument.SendCommand(new TGAPCUOpenFurnaceCommand(), null).Result == InstrumentCommandResult.Complete, onCompletion);
        }

        /// <summary>
        /// Same pattern as OpenFurnace, using the close command.
        /// </summary>
        public override void CloseFurnace(Action<bool> onCompletion = null)
        {
            StartNew(() => Instrument.SendCommand(new TGAPCUCloseFurnaceCommand(), null).Result == InstrumentCommandResult.Complete, onCompletion);
        }

        /// <summary>
        /// Same pattern, using the stop motion command. It does not itself change PanMoveStatus or
        /// IsInMotion, which follow later statuses.
        /// </summary>
        public override void StopMotion(Action<bool> onCompletion = null)
        {
            StartNew(() => Instrument.SendCommand(new TGAPCUStopMotionCommand(), null).Result == InstrumentCommandResult.Complete, onCompletion);
        }
    }
}
