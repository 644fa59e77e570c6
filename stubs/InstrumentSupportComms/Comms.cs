// Stand-in for the host framework (CalroVex.InstrumentSupportComms): the link between the host and an instrument.
using System;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentSupportComms
{
    public enum InstrumentConnectionState { Disconnected, Connected }

    public interface IMercuryCommsEx
    {
        /// <summary>Raised for every status the instrument sends.</summary>
        event Action<IMercuryStatus> StatusReceived;

        bool Open();

        void Close();

        /// <summary>Heartbeat: whether the instrument has the board behind a node of this role.</summary>
        bool HasBoard(MercuryNodeRole role);

        /// <summary>Sends a command; the instrument fills <paramref name="response"/> (when there is one).</summary>
        InstrumentCommandResult Transact(IInstrumentItem command, IInstrumentItem response);
    }
}
