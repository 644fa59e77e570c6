/*
 * Runs the instrument's pre-weigh sequence over a 25-pan tray and mirrors its progress for bound
 * views. StartPreWeigh sends the selected tray numbers as a pan list command and then a generic
 * start action. StopPreWeigh sends a cancel action. PopulatePropertiesFromStatus copies an
 * instrument status into the pan list and the state properties. Those properties have private
 * setters that log and raise change notifications only when the value differs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using CalroVex.InstrumentMercuryTypesTga;
using System.ComponentModel;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Constants.Nodes;
using CalroVex.InstrumentMercury;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    public class PreWeighImplementation : IPreWeighImplementation, INotifyPropertyChanged
    {
        private TGAInstrument _instrument;
        /// <summary>
        /// Stays null until PreWeighPans is first read, which fills it with 25 pans; the public
        /// setter can later replace it.
        /// </summary>
        private List<IPreWeighPan> _preWeighPans = null;
        /// <summary>
        /// This and the next three fields change only through PopulatePropertiesFromStatus, via
        /// their notifying setters.
        /// </summary>
        private int _currentPanPreWeighing;
        private bool _preWeighActive;
        private int _cyclesRemaining;
        private PreWeightState _preWeighState;

        public PreWeighImplementation(TGAInstrument instrument)
        {
            _instrument = instrument;
        }

        public bool StartPreWeigh()
        {
            TGATransducerSetPanListForPreWeighCommand command = new TGATransducerSetPanListForPreWeighCommand();

            StringBuilder sb = new StringBuilder();
            sb.Append("Pre Weigh Pan Selections: ");
            // Create the sequence of pans to Pre Weigh based on the selection list from the user.
            List<int> panSelection = PreWeighPans.Where(x => x.IsSelected).Select(x => x.TrayNumber).ToList();
            sb.Append(string.Join(", ", panSelection));
            command.NumberOfPans = panSelection.Count;
            // A new list is built so the command does not share the local selection list.
            command.TrayLocations = new List<int>(panSelection);
            // Send Command
            InstrumentCommand result = _instrument.SendCommand(command);
            // The start action is sent only after the pan list is accepted; a failed list returns
            // false, and no start is attempted.
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Failed to set PreWeigh Selection on instrument.  Result = " + result.Result.ToString());
                return false;
            }
            _instrument.Log.Debug("Successfully Sent PreWeigh Pan Selection to instrument: " + sb);

            // Sucessfully set pans. Now send start command
            result = _instrument.SendCommand(new MercuryGenericAction(DeviceActionKey.PreweighStart, "GenericAction"));
            // The pan list has already been set on the instrument at this point, so a false result
            // here means only the start action failed.
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Start Pre Weigh Command Failed: result = " + result.Result.ToString());
                return false;
            }
            _instrument.Log.Debug("Start Pre Weigh Command successfully sent to the instrument");
            return true;
        }

        public bool StopPreWeigh()
        {
            // Sends a single cancel action, with no local state change; the state properties
            // update only when a later status is applied.
            InstrumentCommand result = _instrument.SendCommand(new MercuryGenericAction(DeviceActionKey.PreweighCancel, "GenericAction"));
            if (result.Result != InstrumentCommandResult.Success)
            {
                _instrument.Log.Debug("Stop Pre Weigh Command Failed: result = " + result.Result.ToString());
                return false;
            }
            _instrument.Log.Debug("Stop Pre Weigh Command successfully sent to the instrument");
            return true;
        }

        /// <summary>
        /// Makes the given tray the sole selection and starts a sequence with it. If no pan has
        /// that TrayNumber, every flag is cleared and an empty list is sent. The result of
        /// StartPreWeigh is not passed back, so failures show only in the debug log.
        /// </summary>
        public void PreWeighOnePan(int location)
        {
            // Modify the pan selection flags so that only one is set.
            foreach(var pan in PreWeighPans)
            {
                if (pan.TrayNumber == location)
                    pan.IsSelected = true;
                else
                    pan.IsSelected = false;
            }
            StartPreWeigh();
        }


        #region Properties

        public List<IPreWeighPan> PreWeighPans
        {
            get
            {
                if (_preWeighPans == null)
                {
                    _preWeighPans = new List<IPreWeighPan>();
                    // Builds entries at indices 0 to 24; PopulatePropertiesFromStatus relies on
                    // index i of this list matching index i of the status pan data.
                    for (int x = 0; x < 25; x++)
                        _preWeighPans.Add(new PreWeighPan(false, false, 0, x + 1));
                }
                return _preWeighPans;
            }
            set
            {
                _preWeighPans = value;

                // Unlike the other setters, this one raises a notification without comparing old
                // and new values.
                RaisePropertyChanged();
            }
        }

        public int CurrentPanPreWeighing
        {
            get => _currentPanPreWeighing;
            private set
            {
                if (value != _currentPanPreWeighing)
                {
                    _instrument.Log.Debug("Current Pan Pre Weighing Changed to: " + value.ToString());
                    _currentPanPreWeighing = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool PreWeighActive
        {
            get => _preWeighActive;
            private set
            {
                if (value != _preWeighActive)
                {
                    _instrument.Log.Debug("PreWeigh Active Changed to: " + value.ToString());
                    _preWeighActive = value;
                    RaisePropertyChanged();
                    (_instrument.Cortex as MercuryNode).RaisePropertyChanged("InstrumentIsBusy");
                }
            }
        }

        public int CyclesRemaining
        {
            get => _cyclesRemaining;
            private set
            {
                if (value != _cyclesRemaining)
                {
                    _instrument.Log.Debug("Cycles Remaining Changed to: " + value.ToString());
                    _cyclesRemaining = value;
                    RaisePropertyChanged();
                }
            }
        }

        public PreWeightState PreWeighState
        {
            get => _preWeighState;
            private set
            {
                if (value != _preWeighState)
                {
                    _instrument.Log.Debug("PreWeigh State Changed to: " + value.ToString());
                    _preWeighState = value;
                    RaisePropertyChanged();
                }
            }
        }


        /// <summary>
        /// Needs a status whose PanData has at least 25 entries, and a PreWeighPans list of at
        /// least 25. The pan flags and weights are copied position by position. Each scalar
        /// property then notifies only if its value changed.
        /// </summary>
        public void PopulatePropertiesFromStatus(TGATransducerPreWeighStatus status)
        {
            // Copy from TGATransducerPreWeighStatus to PreWeighPan
            for (int i = 0; i < 25; i++)
            {
                PreWeighPans[i].Available = status.PanData[i].Available;
                PreWeighPans[i].MeasuredWeightMg = status.PanData[i].MeasuredWeightMg;
                PreWeighPans[i].IsSelected = status.PanData[i].IsSelected;
            }
            PreWeighActive = status.SequenceActive;
            PreWeighState = status.PreWeightState;
            CurrentPanPreWeighing = status.CurrentPanPreWeighing;
            CyclesRemaining = status.CyclesRemaining;
            // Raised on every call, even when nothing changed, so a listener on PreWeighStatus
            // refreshes once for each status received.
            RaisePropertyChanged("PreWeighStatus");
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises an event if there are valid subscribers.
        /// </summary>
        /// <param name="propertyName">Optional. Supplied by the compiler in the current context.</param>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }
        #endregion

    }
}
