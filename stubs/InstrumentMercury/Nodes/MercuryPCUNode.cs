// Stand-in for the host framework (CalroVex.InstrumentMercury.Nodes): the PCU node base.
using System;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury.Nodes
{
    public abstract class MercuryPCUNode : MercuryNode, IMercuryPCU
    {
        protected MercuryPCUNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.PCU)
        {
            instrument.AddStatusDefinition(this, new MercuryPCUAutoMotionStatus());
            instrument.AddCommandDefinition(new MercuryPCUGetIdleTemperatureCommand(), new MercuryPCUGetIdleTemperatureResponse());
        }

        public MercuryMotionStatuses MotionStatus { get; private set; }
        public float IdleTemperature { get; private set; }
        public abstract bool HasCurieMagnet { get; }

        public override void Init()
        {
            var result = Instrument.SendCommand(new MercuryPCUGetIdleTemperatureCommand());
            if (result.Result == InstrumentCommandResult.Success && result.Response is MercuryPCUGetIdleTemperatureResponse response)
            {
                IdleTemperature = response.Temperature;
            }
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status is MercuryPCUAutoMotionStatus motion)
            {
                MotionStatus = motion.MotionStatus;
                RaisePropertyChanged(nameof(MotionStatus));
                RaisePropertyChanged("IsInMotion");
            }
        }

        public abstract void OpenFurnace(Action<bool> onCompletion = null);
        public abstract void CloseFurnace(Action<bool> onCompletion = null);
        public abstract void StopMotion(Action<bool> onCompletion = null);
    }
}
