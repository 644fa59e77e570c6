/*
 * Drives a transducer weight calibration on a TGAInstrument and mirrors the state the instrument
 * reports. The manual and auto input objects created in the constructor are watched, so each
 * property assignment on them sends a full set-reference-weights command unless
 * UpdateInstrumentEnabled is false, as it is during UpdateParametersFromCalGet. StartWeightCal
 * resends those weights before it starts; continue and stop are generic actions with fixed command
 * numbers. The UpdateStates methods set CurrentCalMode, CurrentCalibrationPoint and the
 * transducer's CurrentCalibrationState from a status.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.MercuryDeviceSupport;

#endregion

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public class WeightCalImplementation : IWeightCalImplementation
    {
        /// <summary>
        /// Command numbers that ContinueWeightCal and StopWeightCal wrap in a MercuryGenericAction.
        /// </summary>
        private const uint WeightCalContinueCommand = 50401281;
        private const uint WeightCalStopCommand = 50401282;

        /// <summary>
        /// Used to send commands, to write logs and to reach Transducer.
        /// </summary>
        private TGAInstrument _instrument;
        private IManualWeightCalInput _manualWeightInput;
        private IAutoWeightCalInput _autoWeightCalInput;

        private WeightCalibrationModes _currentCalMode;
        private WeightCalStep _currentCalibrationPoint;

        // ReSharper disable once InconsistentNaming
        public WeightCalImplementation(TGAInstrument instrument)
        {
            _instrument = instrument;
            _manualWeightInput = new ManualWeightCalInput();
            _autoWeightCalInput = new AutoWeightCalInput();

            // From here on every setter call on either input object runs UpdateSetRefWeightValues,
            // which always sends the complete set of values.
            _manualWeightInput.PropertyChanged += UpdateSetRefWeightValues;
            _autoWeightCalInput.PropertyChanged += UpdateSetRefWeightValues;
        }

        /// <summary>
        /// Starts as a response object rather than null, so AppliedCalibration can be read before
        /// anything is assigned to it.
        /// </summary>
        private TGATransducerGetWeightCalResponse _appliedCalibration = new TGATransducerGetWeightCalResponse
        {
            GUID = Guid.Empty,
        };
        /// <summary>
        /// While false, changes to the input objects are not sent to the instrument.
        /// </summary>
        private bool _updateInstrumentEnabled = true;

        /// <summary>
        /// Sends one TGATransducerSetReferenceWeightsCommand built from the current inputs,
        /// whichever property changed. Failures are only logged, so callers cannot see them.
        /// </summary>
        private void UpdateSetRefWeightValues(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!UpdateInstrumentEnabled) return;
            // Each send gets a new GUID and the local time; the manual empty weight always goes
            // out as 0, not as the ManualEmptyWeight input.
            var result = _instrument.SendCommand(new TGATransducerSetReferenceWeightsCommand
            {
                GUID = Guid.NewGuid(),
                AutoEmptyLocation = AutoWeightParameters.AutoEmptyLocation,
                AutoEmptyWeight = AutoWeightParameters.AutoEmptyWeight,
                AutoLowLocation = AutoWeightParameters.AutoLowLocation,
                AutoLowWeight = AutoWeightParameters.AutoLowWeight,
                AutoHighLocation = AutoWeightParameters.AutoHighLocation,
                AutoHighWeight = AutoWeightParameters.AutoHighWeight,

                ManualEmptyWeight = 0,
                ManualLowWeight = ManualWeightInput.ManualLowWeight,
                ManualHighWeight = ManualWeightInput.ManualHighWeight,
                ValidationCriteria = AutoWeightParameters.ValidationCriteria,
                TimeApplied = DateTime.Now,
            });
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Failed to send Set Reference Weight Command to instrument: " + result.Result, false);
                return;
            }
            _instrument.Log.Debug(
                $"AutoCal Parameters sent to the instrument: Empty location,{AutoWeightParameters.AutoEmptyLocation} Empty Weight {AutoWeightParameters.AutoEmptyWeight}, Low location,{AutoWeightParameters.AutoLowLocation} Low Weight {AutoWeightParameters.AutoLowWeight}, " +
                $"High location,{AutoWeightParameters.AutoHighLocation} High Weight {AutoWeightParameters.AutoHighWeight}, Validation Criteria: {AutoWeightParameters.ValidationCriteria}", false);

        }
        

        /// <summary>
        /// Sends the reference weights first, then the start command. The result reflects only the
        /// start command, so it is true even if the weight send failed or was skipped.
        /// </summary>
        public bool StartWeightCal(WeightCalibrationModes calMode)
        {
            UpdateSetRefWeightValues(null, null);
            var result = _instrument.SendCommand(new TGATransducerStartWeightCalCommand {CalMode = calMode});
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Start Weight Cal Command Failed: result = " + result.Result, false);
                return false;
            }
            _instrument.Log.Debug("Start Weight Command successfully sent to the instrument");
            return true;
        }
        public bool ContinueWeightCal()
        {
            _instrument.Log.Debug("Sending continue weight cal to instrument");
            // Returns false on any result other than Success; mode and point change only through
            // later status updates.
            var result = _instrument.SendCommand(new MercuryGenericAction(WeightCalContinueCommand, "GenericAction"));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Continue Weight Cal Command Failed: result = " + result.Result, false);
                return false;
            }
            return true;
        }
        public bool StopWeightCal()
        {
            // Follows the same pattern as ContinueWeightCal, using the stop command number.
            var result = _instrument.SendCommand(new MercuryGenericAction(WeightCalStopCommand, "GenericAction"));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Stop Weight Cal Command Failed: result = " + result.Result, false);
                return false;
            }
            _instrument.Log.Debug("Stop Weight Command successfully sent to the instrument");
            return true;
        }

        public WeightCalibrationModes CurrentCalMode
        {
            get { return _currentCalMode; }
            private set
            {
                // Equal values return early, so a repeated status neither logs nor raises
                // PropertyChanged.
                if (_currentCalMode == value) return;
                _currentCalMode = value;
                _instrument.Log.Debug("CurrentCalMode = " + value);
                RaisePropertyChanged();
            }
        }

        public WeightCalStep CurrentCalibrationPoint
        {
            get { return _currentCalibrationPoint; }
            private set
            {
                if (_currentCalibrationPoint == value) return;
                _currentCalibrationPoint = value;
                _instrument.Log.Debug("CurrentCalPoint = " + value);
                RaisePropertyChanged();
            }
        }


       

        public IManualWeightCalInput ManualWeightInput
        {
            get { return _manualWeightInput; }
            // A new object assigned here is not subscribed; the constructor's subscription stays
            // on the original object.
            set
            {
                _manualWeightInput = value; 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Read-only, so the subscribed instance from the constructor stays in place.
        /// </summary>
        public IAutoWeightCalInput AutoWeightParameters
        { 
            get { return _autoWeightCalInput; }
        }
        

        public TGATransducerGetWeightCalResponse AppliedCalibration
        {
            get { return _appliedCalibration; }
            set
            {
                _appliedCalibration = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Turns sending off first; otherwise each of up to ten assignments below would send a
        /// set-reference command holding partly updated values.
        /// </summary>
        public void UpdateParametersFromCalGet(TGATransducerGetWeightCalResponse response)
        {
            UpdateInstrumentEnabled = false;
            // Any non-Manual mode copies all auto values and resets the manual weights to 0, 100
            // and 1000; Manual copies only the manual weights and leaves the auto values
            // unchanged.
            if (response.CalType != WeightCalibrationModes.Manual)
            {
                AutoWeightParameters.AutoEmptyLocation = response.AutoEmptyLocation;
                AutoWeightParameters.AutoEmptyWeight = response.AutoEmptyWeight;
                AutoWeightParameters.AutoLowLocation = response.AutoLowLocation;
                AutoWeightParameters.AutoLowWeight = response.AutoLowWeight;
                AutoWeightParameters.AutoHighLocation = response.AutoHighLocation;
                AutoWeightParameters.AutoHighWeight = response.AutoHighWeight;
                AutoWeightParameters.ValidationCriteria = response.ValidationCriteria;

                ManualWeightInput.ManualEmptyWeight = 0;
                ManualWeightInput.ManualLowWeight = 100;
                ManualWeightInput.ManualHighWeight = 1000;
            }
            else
            {
                ManualWeightInput.ManualEmptyWeight =response.ManualEmptyWeight;
                ManualWeightInput.ManualLowWeight = response.ManualLowWeight;
                ManualWeightInput.ManualHighWeight = response.ManualHighWeight;
            }
            // Turning the flag on raises PropertyChanged on this object, not on the inputs, so it
            // sends nothing by itself.
            UpdateInstrumentEnabled = true;

        }

        /// <summary>
        /// CalibrationPoint is checked first, and EmptyWeight gives Empty. Otherwise
        /// CalibrationWeightRange decides: a response with a non-empty point and a range of
        /// LowerWeight gives Lower, and any other range gives Upper.
        /// </summary>
        public void UpdateStatesFromGetStatus(TGATransducerGetWeightCalStatusResponse response)
        {
            CurrentCalMode = response.CalibrationType;
            // The calibration state is kept on the instrument's transducer, not in this class.
            _instrument.Transducer.CurrentCalibrationState = response.CalibrationState;
            if (response.CalibrationPoint == WeightCalibrationPoint.EmptyWeight)
            {
                CurrentCalibrationPoint = WeightCalStep.Empty;
                return;
            }
            if (response.CalibrationWeightRange == WeightCalibrationPoint.LowerWeight)
            {
                CurrentCalibrationPoint = WeightCalStep.Lower;
                return;
            }
            CurrentCalibrationPoint = WeightCalStep.Upper;
        }

        /// <summary>
        /// Applies the same mapping as UpdateStatesFromGetStatus to a status that the instrument
        /// pushes.
        /// </summary>
        public void UpdateStatesFromStatus(TGATransducerWeightCalStatus status)
        {
            CurrentCalMode = status.CalibrationType;
            _instrument.Transducer.CurrentCalibrationState = status.CalibrationState;
            if (status.CalibrationPoint == WeightCalibrationPoint.EmptyWeight)
            {
                CurrentCalibrationPoint = WeightCalStep.Empty;
                return;
            }
            CurrentCalibrationPoint = status.CalibrationWeightRange == WeightCalibrationPoint.LowerWeight ? WeightCalStep.Lower : WeightCalStep.Upper;
        }

        /// <summary>
        /// Setting it raises PropertyChanged even when the value is unchanged.
        /// </summary>
        public bool UpdateInstrumentEnabled
        {
            get { return _updateInstrumentEnabled; }
            set
            {
                _updateInstrumentEnabled = value; 
                RaisePropertyChanged();}
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
