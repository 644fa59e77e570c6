// Stand-in for the host framework (CalroVex.InstrumentMercury.Nodes): the Cortex node base.
using System;
using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury.Nodes
{
    public abstract class MercuryCortexNode : MercuryNode, IMercuryCortex
    {
        private bool _isModulationEnabled;
        private bool _unloadPansEndOfSequence;

        protected MercuryCortexNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.Cortex)
        {
            instrument.AddStatusDefinition(this, new MercuryRealTimeSignalsStatus());
            instrument.AddStatusDefinition(this, new MercuryProgressModeStatus());
            instrument.AddCommandDefinition(new MercuryGetAuthorizedOptionsCommand(), new MercuryGetAuthorizedOptionsResponse());
        }

        public event EventHandler RealTimeSignalStatusChanged;

        public IMercuryStatus RealTimeSignalsStatus { get; private set; }
        public MercuryProgressMode ProgressMode { get; private set; }
        public bool InstrumentIsBusy => ProgressMode != MercuryProgressMode.Idle;

        public virtual bool IsModulationEnabled
        {
            get => _isModulationEnabled;
            protected set
            {
                _isModulationEnabled = value;
                RaisePropertyChanged(nameof(IsModulationEnabled));
            }
        }

        public virtual bool UnloadPansEndOfSequence
        {
            get => _unloadPansEndOfSequence;
            set
            {
                _unloadPansEndOfSequence = value;
                RaisePropertyChanged(nameof(UnloadPansEndOfSequence));
            }
        }

        public abstract bool IsHiResEnabled { get; protected set; }
        public abstract bool IsDtaEnabled { get; }

        public override void Init()
        {
            ReadAuthorizedOptions();
        }

        /// <summary>Reads the options the instrument is authorized for (modulation).</summary>
        public virtual void GetAuthorizedOptions()
        {
            ReadAuthorizedOptions();
        }

        private void ReadAuthorizedOptions()
        {
            var result = Instrument.SendCommand(new MercuryGetAuthorizedOptionsCommand());
            if (result.Result == InstrumentCommandResult.Success && result.Response is MercuryGetAuthorizedOptionsResponse options)
            {
                IsModulationEnabled = options.ModulationEnabled;
            }
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status is MercuryRealTimeSignalsStatus)
            {
                RealTimeSignalsStatus = status;
                RealTimeSignalStatusChanged?.Invoke(this, EventArgs.Empty);
            }
            else if (status is MercuryProgressModeStatus progress)
            {
                ProgressMode = progress.ProgressMode;
                RaisePropertyChanged(nameof(ProgressMode));
                RaisePropertyChanged(nameof(InstrumentIsBusy));
            }
        }

        public abstract bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null);
        public abstract IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null);
        public abstract IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null);
        public abstract IMercuryProcedure GetProcedure(Action<bool, IMercuryProcedure> onCompletion = null);
        public abstract List<int> GetBasicSignals();
        public abstract List<int> GetExtendedSignals();
        public abstract List<int> GetModulatedBasicSignals();
        public abstract List<int> GetModulatedExtendedSignals();
    }
}
