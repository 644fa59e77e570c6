/*
 * Connects a TGA instrument's transducer (balance) to the software model and keeps that model in
 * step with the device. The constructor registers the status and command types the node uses, and
 * sets up 25 placeholder tare pans and two helper objects, one for weight calibration and one for
 * pre-weigh. Init then runs a chain of device queries on a background task to load tare,
 * pre-weigh, balance, weight-cal and furnace-hour state. After that, StatusReceived applies pushed
 * status updates to the same properties. The tare, tray, furnace and weight-cal methods send
 * commands through Instrument.SendCommand and report success as a bool, logging each failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Constants;
using CalroVex.InstrumentMercury.DataModel;
using CalroVex.InstrumentMercury.Interfaces;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.DataModel;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentMercuryTypesTga.Constants.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Interfaces;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentSupport.Utility;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Prism.Utility;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    /// <summary>
    /// Transducer node for the TGA that adds tare, pre-weigh, weight calibration, balance state and
    /// furnace hours on top of MercuryTransducerNode; the pre-weigh and weight-cal logic is
    /// delegated to two helper objects created once in the constructor.
    /// </summary>
    public class TGATransducerNode : MercuryTransducerNode, ITGATransducer
    {
        #region Fields

        private WeightCalImplementation _weightCal;
        /// <summary>
        /// Backing field for PreWeigh; the setter also uses it to find the previous instance whose
        /// PropertyChanged subscription must be removed.
        /// </summary>
        private PreWeighImplementation _preWeigh;
        private float _hours;
        private BalanceStates _balanceState;

        #endregion

        #region Properties

        /// <summary>
        /// Organization of the weight calibration states and associated code to manage those states
        /// </summary>
        public WeightCalImplementation WeightCal
        {
            get => _weightCal;
            // Private setter, so only this node can swap the helper; each swap raises a change
            // notification so bindings pick up the new object.
            private set
            {
                _weightCal = value;
                RaisePropertyChanged(nameof(WeightCal));
            }
        }

        /// <summary>
        /// Organization of the pre-weigh states and associated code to manage those states.
        /// </summary>
        public PreWeighImplementation PreWeigh
        {
            get => _preWeigh;
            private set
            {
                // The old helper is unsubscribed before the new one is stored, so a replaced
                // object can no longer forward changes into this node; on the first assignment
                // from the constructor the field is still null and this step is skipped.
                if (_preWeigh != null)
                {
                    _preWeigh.PropertyChanged -= PreWeighOnPropertyChanged;
                }
                _preWeigh = value;
                // Subscribes to the new helper so that its PreWeighActive changes can be re-raised
                // by this node through PreWeighOnPropertyChanged.
                _preWeigh.PropertyChanged += PreWeighOnPropertyChanged;
                RaisePropertyChanged(nameof(PreWeigh));
            }
        }

        /// <summary>
        /// Furnace lifespan in hours
        /// </summary>
        public float Hours
        {
            get => _hours;
            private set
            {
                _hours = value;
                RaisePropertyChanged(nameof(Hours));
            }
        }

        /// <summary>
        /// Balance state (open or closed)
        /// </summary>
        public override BalanceStates BalanceState
        {
            get => _balanceState;
            protected set
            {
                // Equal values are ignored, so repeated balance statuses reporting the same state
                // produce neither a log line nor a change event.
                if (value != _balanceState)
                {
                    Instrument.Log.Debug($"Balance State Changed to: {value}");
                    _balanceState = value;
                    RaisePropertyChanged(nameof(BalanceState));
                }
            }
        }

        #endregion

        #region Constructor

        public TGATransducerNode(IMercuryInstrument instrument) : base(instrument)
        {
            // Writes the field directly rather than through the setter, so construction produces
            // no log entry and no change notification.
            _balanceState = BalanceStates.Closed;

            // Initialize the tareItems list to contain spoof data
            TareItems = new List<MercuryTareStatusItem>();
            // Runs for i from 1 through 25 inclusive, giving 25 items at tray locations 1 to 25,
            // each with pan type Pan; Init replaces this content when the tare status query
            // succeeds.
            for (var i = 1; i <= 25; i++)
            {
                TareItems.Add(new MercuryTareStatusItem { TrayLocation = (uint) i, PanType = MercuryPanTypesEnum.Pan});
            }

            // Initialize WeightCalImplementation
            WeightCal = new WeightCalImplementation(instrument as TGAInstrument);

            // Initialize PreWeighImplementation
            PreWeigh = new PreWeighImplementation(instrument as TGAInstrument);

            #region Status
            // AddStatusDefinition pairs a status type with this node, and AddCommandDefinition
            // pairs a request with the response type expected back; null is passed where no typed
            // response is registered.
            Instrument.AddStatusDefinition(this, new TGATransducerCriticalSignalStatus());
            Instrument.AddStatusDefinition(this, new TGATransducerBoardMonitorStatus());
            #endregion Status

            #region Commands

            // The weight-cal state request registered a few lines below is the one StatusReceived
            // and Init send to fetch the applied calibration.
            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserWeightCalResults, "GenericGet"), new TGATransducerGetWeightCalResultsResponse());
            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerTareSequenceState, "GenericGet"), new TGATransducerGetTareSequenceStateResponse());

            Instrument.AddStatusDefinition(this, new TGATransducerTareStatus());
            Instrument.AddStatusDefinition(this, new TGATransducerTareStateChangeStatus());
            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerTareStatus, "GenericGet"), new TGATransducerGetTareStatusResponse());

            // The set-pan-list commands register no response type; TareSinglePan and
            // ApplyTrayConfiguration only check their Result.
            Instrument.AddCommandDefinition(new TGATransducerSetPanListForTareCommand(), null);

            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerIdleWeightState, "GenericGet"), new TGATransducerGetIdleWeightStateResponse());
            Instrument.AddStatusDefinition(this, new TGATransducerBalanceStatus());
            Instrument.AddStatusDefinition(this, new TGATransducerPreWeighStatus());
            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerPreWeighStatus, "GenericGet"), new TGATransducerGetPreWeighStatusResponse());
            Instrument.AddCommandDefinition(new TGATransducerSetPanListForPreWeighCommand(), null);
            Instrument.AddCommandDefinition(new MercuryGenericAction(DeviceActionKey.PreweighStart, "GenericAction"), null);
            Instrument.AddCommandDefinition(new MercuryGenericAction(DeviceActionKey.PreweighCancel, "GenericAction"), null);
            Instrument.AddCommandDefinition(new MercuryGenericAction(DeviceActionKey.TransducerBeginTareSequence, "GenericAction"), null);
            Instrument.AddCommandDefinition(new MercuryGenericAction(DeviceActionKey.ResetTransducerUserMaxTemperature, "GenericAction"), null);
            // The user max temperature request is answered by the furnace lifespan response, whose
            // Hours value RefreshFurnaceHours reads.
            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserMaxTemperature, "GenericGet"), new TGACmdGetFurnaceLifespanResponse());

            Instrument.AddStatusDefinition(this, new TGATransducerWeightCalStatus());
            Instrument.AddCommandDefinition(new MercuryGenericAction(DeviceActionKey.BeginTransducerUserWeightCal, "GenericAction"), null);
            Instrument.AddCommandDefinition(new MercuryGenericAction(DeviceActionKey.ContinueTransducerUserWeightCalState, "GenericAction"), null);
            Instrument.AddCommandDefinition(new MercuryGenericAction(DeviceActionKey.CancelTransducerUserWeightCal, "GenericAction"), null);
            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserWeightCalStatus, "GenericGet"), new TGATransducerGetWeightCalStatusResponse());
            Instrument.AddCommandDefinition(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserWeightCalState, "GenericGet"), new TGATransducerGetWeightCalResponse());
            Instrument.AddCommandDefinition(new TGATransducerSetReferenceWeightsCommand(), null);


            // The magnet calibration get and set commands are registered here and are also reused
            // as the request pair in SupportedCalibrations below.
            Instrument.AddCommandDefinition(new TGATransducerGetMagnetCalCommand(), new TGATransducerGetMagnetCalResponse());
            Instrument.AddCommandDefinition(new TGATransducerSetMagnetCalCommand(), null);

            //Add Supported Calibrations
            var tmpSupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>();
            // Only magnet calibration is offered; its get request carries an IgnoreList holding
            // the single value 1, while its set request has no extra settings.
            tmpSupportedCalibrations.Add(CalibrationTypes.MagnetCalibration, new MercuryCalibrationCommand{
                                                                     GetRequest = new TGATransducerGetMagnetCalCommand
                                                                     {
                                                                         IgnoreList = new List<uint>() { 1 }
                                                                     },
                                                                     SetRequest = new TGATransducerSetMagnetCalCommand()
            });
            // The dictionary is built in full in a local variable and then assigned to
            // SupportedCalibrations in one step.
            SupportedCalibrations = tmpSupportedCalibrations;
            #endregion Commands
        }

        #endregion

        /// <summary>
        /// This method is raised when the Instrument receives a status event. It determines the status type, and then applies the data to the proper local program structures and/or user interface elements.
        /// </summary>
        /// <param name="status">The IMercuryStatus instance containing the status information.</param>
        public override void StatusReceived(IMercuryStatus status)
        {
            // The base class handles the status first, and then this override applies the
            // transducer-specific cases.
            base.StatusReceived(status);
            // Each numeric id is paired with a pattern match on its status type; if the runtime
            // type does not match, that case breaks and nothing is changed.
            switch (status.Id)
            {
                case 50466823:
                    if (!(status is TGATransducerTareStatus tareStatus))
                    {
                        break;
                    }

                    foreach (var item in tareStatus.TareItems)
                    {
                        // Entries with TrayLocation 0 are skipped, so only items tied to a real
                        // tray position update the local tare list.
                        if (item.TrayLocation != 0)
                        {
                            UpdateTrayLocation(item);
                        }
                    }
                    break;
                case 50466824:
                    if (!(status is TGATransducerTareStateChangeStatus tareStateChangeStatus))
                    {
                        break;
                    }

                    TareCyclesRemaining = (int)tareStateChangeStatus.TareCyclesRemaining;
                    // Picks the first item measured on the Sample sensor, or null when there is
                    // none, as the pan currently being tared.
                    CurrentSamplePanTaring = tareStateChangeStatus.TareItems.FirstOrDefault(pan =>
                        pan.SensorLocation == MercurySensorLocation.Sample);
                    // The cycle count, current pan and sequence state are set first, and then the
                    // per-tray updates are applied.
                    TareSequenceState = tareStateChangeStatus.TareSequenceState;

                    foreach (var item in tareStateChangeStatus.TareItems)
                    {
                        if (item.TrayLocation != 0)
                        {
                            UpdateTrayLocation(item);
                        }
                    }
                    break;
                case 50466826:
                    if (!(status is TGATransducerPreWeighStatus preWeighStatus))
                    {
                        break;
                    }

                    // The pre-weigh helper copies the status into its own properties; a change to
                    // PreWeighActive then comes back through PreWeighOnPropertyChanged.
                    PreWeigh.PopulatePropertiesFromStatus(preWeighStatus);
                    break;
                case 50466827:
                    if (!(status is TGATransducerBalanceStatus balanceStatus))
                    {
                        break;
                    }

                    // Goes through the BalanceState setter, so only a real change is logged and
                    // raised.
                    BalanceState = balanceStatus.BalanceState;
                    break;
                case 50466822:
                    if (status is TGATransducerWeightCalStatus weightCalStatus)
                    {
                        // The weight-cal states are updated first, so the completion check below
                        // reads Instrument.Transducer.CurrentCalibrationState after this status
                        // has been applied.
                        WeightCal.UpdateStatesFromStatus(weightCalStatus);

                        if (Instrument.Transducer.CurrentCalibrationState == WeightCalibrationStates.CalibrationComplete)
                        {
                            // When calibration is complete, this sends a synchronous query for the
                            // calibration the device applied, from inside the status handler.
                            var result = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserWeightCalState, "GenericGet"),null);
                            if (result.Result == InstrumentCommandResult.Success)
                            {
                                if (result.Response is TGATransducerGetWeightCalResponse getWeightCalResults)
                                {
                                    WeightCal.AppliedCalibration = getWeightCalResults;
                                    // AppliedCalibration is assigned on the helper object and does
                                    // not pass through this node's WeightCal setter, so the change
                                    // is raised here explicitly.
                                    RaisePropertyChanged(nameof(WeightCal));
                                }
                                else
                                {
                                    Instrument.Log.Debug("Failed to cast response to Get Weight Cal Response");
                                }
                            }
                            else
                            {
                                Instrument.Log.Debug($"Get Weight Cal Command Failed: Result = {result.Result.ToString()}");
                            }
                        }
                        break;
                    }
                    // Reached only when the status is not a TGATransducerWeightCalStatus, because
                    // the matching path leaves through the break above.
                    Instrument.Log.Debug("Failed to cast status to Weight Cal Status");
                    break;
                case 50466825:
                    // A status with this id gets no handling here beyond base.StatusReceived.
                    break;
            }
        }

        public override void Init()
        {
            // StartInit runs before base.Init and EndInit runs at the end of the background task,
            // so the init window covers all the asynchronous queries; Init itself returns before
            // any of them finish.
            StartInit();
            base.Init();
            // The queries run one after another on a single task; a failed step is logged or
            // ignored and the chain moves on to the next query.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                //get Tare
                var tareResult = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerTareStatus, "GenericGet"), null);
                if (tareResult.Result == InstrumentCommandResult.Success)
                {
                    var getTareResponse = tareResult.Response as TGATransducerGetTareStatusResponse;
                    // The list is cleared on any successful send, even when the response is not a
                    // TGATransducerGetTareStatusResponse, which leaves it empty; the change is
                    // raised in both cases.
                    TareItems.Clear();
                    if (getTareResponse != null)
                    {
                        // Fills the existing list instance in place, so the 25 placeholder items
                        // from the constructor are replaced by the device's items.
                        TareItems.AddRange(getTareResponse.TareStatus.TareItems);
                    }
                    RaisePropertyChanged(nameof(TareItems));
                }

                //get PreWeigh
                var preWeighResult = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerPreWeighStatus, "GenericGet"), null);
                if (preWeighResult.Result == InstrumentCommandResult.Success)
                {
                    if (preWeighResult.Response is TGATransducerGetPreWeighStatusResponse getPreWeighResponse)
                    {
                        // Loads the initial pre-weigh state through the same helper method
                        // StatusReceived uses for pushed pre-weigh statuses.
                        PreWeigh.PopulatePropertiesFromStatus(getPreWeighResponse.PreWeighStatus);
                        RaisePropertyChanged(nameof(PreWeigh));
                    }
                    else
                    {
                        Instrument.Log.Debug($"Failed to cast response to Get Pre Weigh Status Response");
                    }
                }
                else
                {
                    Instrument.Log.Debug($"Get Pre Weigh Status Command Failed: Result = {preWeighResult.Result.ToString()}");
                }

                //get BalanceStatus
                var balanceResult = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerIdleWeightState, "GenericGet"), null);
                if (balanceResult.Result == InstrumentCommandResult.Success)
                {
                    if (balanceResult.Response is TGATransducerGetIdleWeightStateResponse getBalanceResponse)
                    {
                        BalanceState = getBalanceResponse.BalanceState;
                    }
                    else
                    {
                        Instrument.Log.Debug($"Failed to cast response to Get Balance Status Response");
                    }
                }
                else
                {
                    Instrument.Log.Debug($"Get Balance Status Command Failed: Result = {balanceResult.Result.ToString()}");
                }

                //get weight cal state
                var statusResult = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserWeightCalStatus, "GenericGet"), null);
                if (statusResult.Result == InstrumentCommandResult.Success)
                {
                    if (statusResult.Response is TGATransducerGetWeightCalStatusResponse getWeightCalStatusResponse)
                    {
                        // Loads the current weight-cal states from the status query; the next
                        // query then loads the calibration parameters and the applied result.
                        WeightCal.UpdateStatesFromGetStatus(getWeightCalStatusResponse);
                        RaisePropertyChanged(nameof(WeightCal));
                    }
                    else
                    {
                        Instrument.Log.Debug($"Failed to cast response to Get Weight Cal Response");
                    }
                }
                else
                {
                    Instrument.Log.Debug($"Get Weight Cal Status Command Failed: Result = {statusResult.Result.ToString()}");
                }

                //Get Last Weight Cal Results
                var calResult = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserWeightCalState, "GenericGet"), null);
                if (calResult.Result == InstrumentCommandResult.Success)
                {
                    if (calResult.Response is TGATransducerGetWeightCalResponse getWeightCalResponse)
                    {
                        // Copies the parameters from the response into the helper first, then
                        // keeps the whole response as the applied calibration.
                        WeightCal.UpdateParametersFromCalGet(getWeightCalResponse);

                        WeightCal.AppliedCalibration = getWeightCalResponse;
                        RaisePropertyChanged(nameof(WeightCal));
                    }
                    else
                    {
                        Instrument.Log.Debug($"Failed to cast response to Get Weight Cal Response");
                    }
                }
                else
                {
                    Instrument.Log.Debug($"Get Weight Cal Command Failed: Result = {calResult.Result.ToString()}");
                }
                //Get Tare Sequence State
                var tareStateRes = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerTareSequenceState, "GenericGet"), null);
                // A failure or an unexpected response type here is not logged; the task goes
                // straight on to the furnace hours.
                if (tareStateRes.Result == InstrumentCommandResult.Success)
                {
                    if (tareStateRes.Response is TGATransducerGetTareSequenceStateResponse tareState)
                    {
                        TareCyclesRemaining = (int)tareState.TareCyclesRemaining;
                        CurrentSamplePanTaring = tareState.TareItems.FirstOrDefault(pan =>
                            pan.SensorLocation == MercurySensorLocation.Sample);
                        TareSequenceState = tareState.TareSequenceState;

                        foreach (var item in tareState.TareItems)
                        {
                            // Unlike StatusReceived, which skips TrayLocation 0, this loop skips
                            // items on the Sample sensor and updates all the others.
                            if (item.SensorLocation != MercurySensorLocation.Sample)
                            {
                                UpdateTrayLocation(item);
                            }
                        }
                    }
                }
                // Furnace hours are loaded last; the bool result is not checked.
                RefreshFurnaceHours();

                // Runs after every query whatever their outcomes, closing the init window opened
                // by StartInit.
                EndInit();
            });
        }

        /// <summary>
        /// Tares one pan
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public override bool TareSinglePan(int location)
        {
            // All three checks run before deciding, so the log lists every reason, for example
            // "Cannot tare: Cannot tare due to: Cortex Has Errors. Cortex is busy: " followed by
            // the progress mode.
            var canTare = true;
            var sb = new System.Text.StringBuilder();
            sb.Append("Cannot tare due to: ");
            if (Instrument.Cortex.HasActiveErrors)
            {
                canTare = false;
                sb.Append("Cortex Has Errors. ");
            }

            if (Instrument.PCU.HasActiveErrors)
            {
                canTare = false;
                sb.Append("PCU Has Errors. ");
            }

            if (Instrument.Cortex.InstrumentIsBusy)
            {
                canTare = false;
                sb.Append("Cortex is busy: " + Instrument.Cortex.ProgressMode);
            }

            if (!canTare)
            {
                Instrument.Log.Debug($"Cannot tare: {sb}");
                return false;
            }

            // Restricts the tare to the single given location: NumberOfPans 1 and a one-element
            // list holding location cast to uint.
            var result = Instrument.SendCommand(new TGATransducerSetPanListForTareCommand() { NumberOfPans = 1, TrayLocations = new List<uint>() { (uint)location } });
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug($"Failed to set Tare Selection on instrument.  Result = {result.Result}");
                return false;
            }

            Instrument.Log.Debug($"Successfully Sent Tare Pan Selection to instrument: Pan Number: {location}");

            // StartTareCalibration repeats the error and busy checks and then starts the tare
            // asynchronously without a completion callback; this method returns its result.
            return StartTareCalibration();
        }

        /// <summary>
        /// Stops the weight cal.
        /// </summary>
        /// <returns></returns>
        public override bool StopWeightCal()
        {
            // Delegates to the weight-cal helper and returns its result unchanged.
            return WeightCal.StopWeightCal();
        }

        public override bool ApplyTrayConfiguration(Action<bool> onCompletion = null)
        {
            // When disconnected, this returns false at once and onCompletion is never passed on.
            if (!Instrument.IsConnected) return false;

            // The lambda's bool result and onCompletion are handed to StartNew, whose return value
            // becomes this method's result.
            return StartNew(() =>
            {
                var tray = new List<uint>();
                var sb = new System.Text.StringBuilder();
                sb.Append("Pan Selections: ");
                // Only items marked SelectForTare are sent; selecting locations 3 and 7 sends
                // NumberOfPans 2 and logs "Pan Selections: 3,7,", and with no selection an empty
                // list with a count of 0 is sent.
                foreach (var selected in TareItems.Where(tareItem => tareItem.SelectForTare))
                {
                    tray.Add(selected.TrayLocation);
                    sb.Append(selected.TrayLocation + ",");
                }

                // Sends a copy of the collected locations; if this send fails the tare status is
                // not queried and false is returned.
                var tareResult = Instrument.SendCommand(new TGATransducerSetPanListForTareCommand() { NumberOfPans = tray.Count, TrayLocations = new List<uint>(tray) });
                if (tareResult.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug($"Failed to set Tare Selection on instrument.  Result = {tareResult.Result}");
                    return false;
                }

                Instrument.Log.Debug($"Successfully Sent Tare Pan Selection to instrument: {sb}");

                // After the pan list is set, the tare status is read back so the local items match
                // what the device holds.
                var result = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerTareStatus, "GenericGet"), null);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is TGATransducerGetTareStatusResponse getTareResponse)
                    {
                        var items = new List<MercuryTareStatusItem>();
                        if (getTareResponse != null)
                        {
                            items.AddRange(getTareResponse.TareStatus.TareItems);
                        }

                        //Update the Pan's state
                        foreach (var item in items)
                        {
                            // Matches by TrayLocation and updates the local item in place with
                            // Set, so the list instance is kept and device items without a local
                            // match are ignored.
                            var localTareItem = TareItems.FirstOrDefault(x => x.TrayLocation == item.TrayLocation);
                            localTareItem?.Set(item);
                        }
                    }
                }
                else
                {
                    Instrument.Log.Debug($"Get Tare Status failed: result = {result.Result}");
                }

                // The result comes from the tare status query, since a failed pan-list send has
                // already returned false.
                return result.Result == InstrumentCommandResult.Success;
            },
            onCompletion);
        }

        public override bool RefreshTareItems()
        {
            // Runs synchronously on the caller's thread, unlike ApplyTrayConfiguration.
            var result = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerTareStatus, "GenericGet"), null);
            if (result.Result == InstrumentCommandResult.Success)
            {
                var getTareResponse = result.Response as TGATransducerGetTareStatusResponse;
                var items = new List<MercuryTareStatusItem>();
                if (getTareResponse != null)
                {
                    items.AddRange(getTareResponse.TareStatus.TareItems);
                }

                // Replaces TareItems with a new list; if the response is not the expected type,
                // the new list is empty.
                TareItems = items;
                Instrument.Log.Debug($"Get Tare Status successfully sent to the instrument");
            }
            else
            {
                Instrument.Log.Debug($"Get Tare Status failed: result = {result.Result}");
            }

            return result.Result == InstrumentCommandResult.Success;
        }

        /// <summary>
        /// Starts the Tare procedure
        /// </summary>
        /// <returns></returns>
        public override bool StartTareCalibration(Action<bool> onCompletion = null)
        {
            // Same three preconditions as TareSinglePan; any of them stops the tare before
            // anything is sent.
            var canTare = true;
            var sb = new System.Text.StringBuilder();
            sb.Append("Cannot tare due to: ");
            if (Instrument.Cortex.HasActiveErrors)
            {
                canTare = false;
                sb.Append("Cortex Has Errors. ");
            }

            if (Instrument.PCU.HasActiveErrors)
            {
                canTare = false;
                sb.Append("PCU Has Errors. ");
            }

            if (Instrument.Cortex.InstrumentIsBusy)
            {
                canTare = false;
                sb.Append("Cortex is busy: " + Instrument.Cortex.ProgressMode);
            }

            if (!canTare)
            {
                Instrument.Log.Debug($"Cannot tare: {sb}");
                return false;
            }

            return StartNew(() =>
            {
                // Starts the device's tare sequence; its progress is then reported back through
                // the tare status ids handled in StatusReceived.
                var result = Instrument.SendCommand(new MercuryGenericAction(DeviceActionKey.TransducerBeginTareSequence, "GenericAction"));

                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug($"Start Tare failed: result = {result.Result}");
                    return false;
                }

                Instrument.Log.Debug($"Start Tare successfully sent to the instrument");
                return true;
            },
            onCompletion);
        }

        #region Commands
        public void ResetFurnaceLifespan()
        {
            // Resets the device's user max temperature record, which is the source of the furnace
            // lifespan hours.
            var furnaceResult = Instrument.SendCommand(new MercuryGenericAction(DeviceActionKey.ResetTransducerUserMaxTemperature, "GenericAction"), null);
            if (furnaceResult.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug($"Failed to reset the furnace lifespan! {furnaceResult.Result}", true);
            }

            // Hours are re-read whether the reset succeeded or not, so the property shows what the
            // device reports.
            RefreshFurnaceHours();
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Returns false when the send fails or the response is not a
        /// TGACmdGetFurnaceLifespanResponse, and in those cases Hours keeps its previous value.
        /// </summary>
        public bool RefreshFurnaceHours()
        {
            var furnaceResult = Instrument.SendCommand(new MercuryGenericGet(DeviceRequestKey.GetTransducerUserMaxTemperature, "GenericGet"), null);
            if (furnaceResult.Result == InstrumentCommandResult.Success)
            {
                if (furnaceResult.Response is TGACmdGetFurnaceLifespanResponse getHoursResponse)
                {
                    //set the value so the UI can react
                    Hours = getHoursResponse.Hours;
                }
                else
                {
                    Instrument.Log.Debug($"Failed to cast response to Get Furnace Lifetime Response");
                    return false;
                }
            }
            else
            {
                Instrument.Log.Debug($"Get Furnace Lifetime  Command Failed: Result = {furnaceResult.Result.ToString()}");
                return false;
            }

            return true;
        }
        #endregion

        #region Events

        private void PreWeighOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a PreWeighActive change on the helper is forwarded; the node raises its own
            // change notification under the string shown, and other helper property changes are
            // not re-raised here.
            if (propertyChangedEventArgs.PropertyName == nameof(PreWeigh.PreWeighActive))
            {
                RaisePropertyChanged("PreWeightActive");
            }
        }

        #endregion
    }
}
