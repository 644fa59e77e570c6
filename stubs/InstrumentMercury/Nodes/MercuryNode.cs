// Stand-in for the host framework (CalroVex.InstrumentMercury.Nodes): the base of every instrument node.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury.Nodes
{
    public abstract class MercuryNode : IMercuryNode
    {
        private readonly ManualResetEventSlim _initialized = new ManualResetEventSlim(true);
        private bool _isOnline;

        protected MercuryNode(IMercuryInstrument instrument, MercuryNodeRole role)
        {
            Instrument = instrument;
            Role = role;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IMercuryInstrument Instrument { get; }
        public MercuryNodeRole Role { get; }
        public virtual bool Optional => false;
        public virtual bool ContinueSequenceOnError => true;
        public bool NodeInitialized { get; protected set; }
        public bool IsMajorErrorActive { get; private set; }
        public bool IsCriticalErrorActive { get; private set; }
        public bool HasActiveErrors => IsMajorErrorActive || IsCriticalErrorActive;
        public Dictionary<CalibrationTypes, MercuryCalibrationCommand> SupportedCalibrations { get; protected set; } = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>();

        public bool IsOnline
        {
            get => _isOnline;
            protected set
            {
                if (_isOnline == value) return;
                _isOnline = value;
                RaisePropertyChanged(nameof(IsOnline));
            }
        }

        /// <summary>Asks the instrument whether it has this node's board; the node is online when it has.</summary>
        public virtual bool RequestHeartbeatStatus(Action<bool> action = null)
        {
            IsOnline = (Instrument as MercuryInstrument)?.HasBoard(Role) ?? false;
            action?.Invoke(IsOnline);
            return IsOnline;
        }

        public virtual void Init()
        {
        }

        public void StartInit()
        {
            NodeInitialized = false;
            _initialized.Reset();
        }

        public void EndInit()
        {
            NodeInitialized = true;
            _initialized.Set();
            RaisePropertyChanged(nameof(NodeInitialized));
        }

        internal bool WaitForInit(TimeSpan timeout)
        {
            return _initialized.Wait(timeout);
        }

        public virtual void StatusReceived(IMercuryStatus status)
        {
            if (status is MercuryErrorStatus error)
            {
                IsMajorErrorActive = error.MajorErrorActive;
                IsCriticalErrorActive = error.CriticalErrorActive;
                RaisePropertyChanged(nameof(HasActiveErrors));
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Runs the work on a task and hands its result to <paramref name="onCompletion"/>.</summary>
        public bool StartNew<T>(Func<T> work, Action<T> onCompletion = null)
        {
            Task.Run(() =>
            {
                try
                {
                    var result = work();
                    onCompletion?.Invoke(result);
                }
                catch (Exception exception)
                {
                    Instrument.Log.Debug("Node task failed", false, exception);
                }
            });
            return true;
        }
    }
}
