/*
 * Mirrors the actual channel A and B percentages reported in the cortex's real-time signals. The
 * constructor subscribes to the cortex's signal-change event. Each event starts a task that reads
 * entries 140 and 141 and assigns the properties only when a value differs, so the setters raise
 * property-changed notifications only for real changes.
 */
using System;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
	public class TGABlendingGDMNode : MercuryBlendingGDMNode
	{
		private float _currentChannelAPercent;
		private float _currentChannelBPercent;
		private readonly object _signalLock = new object();

		public TGABlendingGDMNode(IMercuryInstrument instrument, IMercuryCortex cortex) : base(instrument)
		{
			cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;
		}

		private void CortexOnRealTimeSignalStatusChanged(object sender, EventArgs eventArgs)
		{
			Task.Factory.StartNew(() =>
			{
				// Serializes overlapping tasks so that reads and updates of both channels do not
				// interleave.
				lock (_signalLock)
				{
				var realtimeSignals = (MercuryRealTimeSignalsStatus) Instrument.Cortex.RealTimeSignalsStatus;
				// A count above 141 makes index 141 valid; otherwise nothing changes.
				if ((realtimeSignals == null) || (realtimeSignals.SignalList.Count <= 141)) return;

				//We get back the actual percentages
				var newChannelA = realtimeSignals.SignalList[140];
				var newChannelB = realtimeSignals.SignalList[141];
				if (_currentChannelAPercent != newChannelA) CurrentChannelAPercent = newChannelA;
				if (_currentChannelBPercent != newChannelB) CurrentChannelBPercent = newChannelB;
				}
			});
		}

		public override float CurrentChannelAPercent
		{
			get => _currentChannelAPercent;
			protected set
			{
				_currentChannelAPercent = value;
				RaisePropertyChanged(nameof(CurrentChannelAPercent));
			}
		}

		public override float CurrentChannelBPercent
		{
			get => _currentChannelBPercent;
			protected set
			{
				_currentChannelBPercent = value;
				RaisePropertyChanged(nameof(CurrentChannelBPercent));
			}
		}
	}
}
