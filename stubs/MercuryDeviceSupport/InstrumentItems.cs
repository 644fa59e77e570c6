// Stand-in for the host framework (CalroVex.MercuryDeviceSupport): the message and instrument-item layer.
using System;
using System.IO;
using System.Linq;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>Anything that travels to or from the instrument; <see cref="Id"/> follows the 0xNN KK SS II scheme.</summary>
    public interface IInstrumentItem
    {
        uint Id { get; set; }
    }

    public interface IInstrumentItemSegmentFactory
    {
    }

    public static class InstrumentItemSegmentFactorySingleton
    {
        public static IInstrumentItemSegmentFactory SegmentFactory { get; set; }
    }

    /// <summary>Base of the items the host stores and copies (settings among them).</summary>
    public class InstrumentItemBase : IInstrumentItem
    {
        public uint Id { get; set; }

        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            Id = reader.ReadUInt32();
        }

        public virtual void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(Id);
        }

        /// <summary>Copies every public read-write property of <paramref name="source"/> onto this item.</summary>
        public void CopyFrom(object source)
        {
            foreach (var property in source.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                property.SetValue(this, property.GetValue(source));
            }
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>One step of a procedure.</summary>
    public class InstrumentItemSegment : IInstrumentItem
    {
        public InstrumentItemSegment(uint id)
        {
            Id = id;
        }

        public uint Id { get; set; }
    }

    public class MercuryCommand : IInstrumentItem
    {
        public MercuryCommand(uint id, string name = null)
        {
            Id = id;
            Name = name ?? GetType().Name;
        }

        public uint Id { get; set; }
        public string Name { get; }
        public bool NotifyCommunicationsFailure { get; set; } = true;
    }

    public class MercuryGenericGet : MercuryCommand
    {
        public MercuryGenericGet(uint id, string name) : base(id, name)
        {
        }
    }

    public class MercuryGenericAction : MercuryCommand
    {
        public MercuryGenericAction(uint id, string name) : base(id, name)
        {
        }
    }

    public class MercuryResponse : IInstrumentItem
    {
        public MercuryResponse(uint id)
        {
            Id = id;
        }

        public uint Id { get; set; }
    }

    public interface IMercuryStatus : IInstrumentItem
    {
        object Clone();
    }

    public class MercuryStatusBase : IMercuryStatus
    {
        public MercuryStatusBase(uint id)
        {
            Id = id;
        }

        public uint Id { get; set; }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>Sent by the instrument when it has carried out an action registered with AddActionStatusDefinition.</summary>
    public class MercuryActionStatus : MercuryStatusBase
    {
        public MercuryActionStatus() : base(0x00020001)
        {
        }

        public MercuryCommand Command { get; set; }
    }

    public class MercuryCalibrationCommand
    {
        public MercuryCommand GetRequest { get; set; }
        public MercuryCommand SetRequest { get; set; }
    }

    public enum InstrumentCommandResult
    {
        Success = 0,
        Complete = Success,
        NotConnected,
        NotRegistered,
        Refused
    }

    public enum InstrumentCommandType
    {
        GenericGet,
        GenericAction,
        ReadCommand,
        WriteCommand,
        GetProcedureData,
        SetProcedureData
    }

    /// <summary>What the host registered for one message id: the command and the response type it expects back.</summary>
    public class CommandDefinition
    {
        public CommandDefinition(InstrumentCommandType type, string name, IInstrumentItem command, IInstrumentItem response)
        {
            Type = type;
            Name = name;
            Command = command;
            Response = response;
        }

        public InstrumentCommandType Type { get; }
        public string Name { get; }
        public IInstrumentItem Command { get; }
        public IInstrumentItem Response { get; }
        public int ResponseTimeout { get; set; }
    }

    /// <summary>One command sent, with its outcome and the response the instrument filled.</summary>
    public class InstrumentCommand
    {
        public IInstrumentItem Command { get; set; }
        public InstrumentCommandResult Result { get; set; }
        public IInstrumentItem Response { get; set; }
    }
}
