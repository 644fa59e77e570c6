/*
 * Auto-sampler node that is marked optional; its heartbeat request marks it initialized and
 * returns true without using the callback.
 */
using System;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
	public class TGAASNode : MercuryAutoSamplerNode
	{
		public TGAASNode(IMercuryInstrument instrument)
			: base(instrument)
		{
		}

		public override bool Optional => true;

		public override bool RequestHeartbeatStatus(Action<bool> action = null)
		{
			NodeInitialized = true;
			return true;
		}
	}
}
