// Stand-in for the host framework (CalroVex.InstrumentMercury.Nodes): the autosampler, GDM and blending-GDM node bases.
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercury.Nodes
{
    public class MercuryAutoSamplerNode : MercuryNode, IMercuryAutoSampler
    {
        private bool _isEnabled;

        public MercuryAutoSamplerNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.AutoSampler)
        {
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set { _isEnabled = value; RaisePropertyChanged(nameof(IsEnabled)); }
        }

        public bool OverrideIsAvailable { get; set; }

        public bool IsAvailable => OverrideIsAvailable || (IsEnabled && IsOnline);
    }

    public class MercuryGDMNode : MercuryNode
    {
        public MercuryGDMNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.GDM)
        {
        }
    }

    public abstract class MercuryBlendingGDMNode : MercuryNode
    {
        protected MercuryBlendingGDMNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.BlendingGDM)
        {
        }

        public abstract float CurrentChannelAPercent { get; protected set; }
        public abstract float CurrentChannelBPercent { get; protected set; }
    }
}
