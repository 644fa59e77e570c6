// Stand-in for the host framework (CalroVex.InstrumentSupport): the instrument and node interfaces a host drives.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentSupport
{
    public interface IMercuryInstrumentBase
    {
        string InstrumentTypeName { get; }
    }

    public interface IMercuryInstrument : IMercuryInstrumentBase, INotifyPropertyChanged
    {
        bool IsConnected { get; }
        IMercuryCortex Cortex { get; }
        IMercuryPCU PCU { get; }
        IMercuryTransducer Transducer { get; }
        IMercuryLog Log { get; }
        List<CommandDefinition> CommandDefinitions { get; }
        InstrumentCommand SendCommand(IInstrumentItem item, Action<InstrumentCommand> onCompletion = null);
        void AddCommandDefinition(MercuryCommand command, MercuryResponse response, int responseTimeout = 10000, IMercuryNode node = null);
        void AddStatusDefinition(IMercuryNode node, IMercuryStatus status);
        void AddActionStatusDefinition(IMercuryNode node, MercuryCommand command);
    }

    public interface IMercuryNodeBase : INotifyPropertyChanged
    {
        MercuryNodeRole Role { get; }
        bool IsOnline { get; }
        bool HasActiveErrors { get; }
        bool IsMajorErrorActive { get; }
        bool IsCriticalErrorActive { get; }
    }

    public interface IMercuryNode : IMercuryNodeBase
    {
        void Init();
        void StatusReceived(IMercuryStatus status);
    }

    public interface IMercuryCortex : IMercuryNode
    {
        bool InstrumentIsBusy { get; }
        MercuryProgressMode ProgressMode { get; }
        bool IsDtaEnabled { get; }
        bool IsModulationEnabled { get; }
        IMercuryStatus RealTimeSignalsStatus { get; }
        event EventHandler RealTimeSignalStatusChanged;
        List<int> GetBasicSignals();
        List<int> GetModulatedBasicSignals();
    }

    public interface IMercuryPCU : IMercuryNode
    {
        bool HasCurieMagnet { get; }
        float IdleTemperature { get; }
    }

    public interface IMercuryTransducer : IMercuryNode
    {
        WeightCalibrationStates CurrentCalibrationState { get; set; }
    }

    public interface IMercuryAutoSampler : IMercuryNode
    {
        bool IsAvailable { get; }
        bool IsEnabled { get; set; }
        bool OverrideIsAvailable { get; set; }
    }

    public interface IMercuryProcedure : IInstrumentItem, IEnumerable<InstrumentItemSegment>
    {
        MercurySignalSection SignalSection { get; }
        bool IsCalibration { get; }
        MercuryProcedureType TemplateType { get; }
    }

    public interface IMercuryInstrumentSettings
    {
        void ReadFromBinary(BinaryReader reader, int instrumentVersion);
        void WriteToBinary(BinaryWriter writer, int instrumentVersion);
        object Clone();
    }

    public interface IMercuryLog
    {
        void Debug(string message, bool notify = false, Exception exception = null);
    }

    /// <summary>Keeps every line logged; echoes them to the console when asked.</summary>
    public class MercuryLog : IMercuryLog
    {
        private readonly List<string> _lines = new List<string>();

        public bool EchoToConsole { get; set; }

        public IReadOnlyList<string> Lines
        {
            get { lock (_lines) { return _lines.ToArray(); } }
        }

        public void Debug(string message, bool notify = false, Exception exception = null)
        {
            var line = exception == null ? message : message + " " + exception.Message;
            lock (_lines) { _lines.Add(line); }
            if (EchoToConsole) Console.WriteLine("  log: " + line);
        }
    }

    /// <summary>Signal ids a procedure asks the instrument to record.</summary>
    public class MercurySignalSection : List<int>
    {
        public void AddList(IEnumerable<int> signals)
        {
            AddRange(signals);
        }
    }

    public class UnknownProcedureTypeException : Exception
    {
        public UnknownProcedureTypeException(int type) : base("Unknown procedure type: " + type)
        {
        }
    }

    /// <summary>Temperature limits of an instrument, with change notification.</summary>
    public abstract class MercuryInstrumentLimits : INotifyPropertyChanged
    {
        private float _minTemperature;
        private float _maxTemperature;
        private float _maxServiceTemperature;

        protected MercuryInstrumentLimits(IMercuryInstrument instrument)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public float MinTemperature
        {
            get => _minTemperature;
            set { _minTemperature = value; RaisePropertyChanged(nameof(MinTemperature)); }
        }

        public float MaxTemperature
        {
            get => _maxTemperature;
            set { _maxTemperature = value; RaisePropertyChanged(nameof(MaxTemperature)); }
        }

        public float MaxServiceTemperature
        {
            get => _maxServiceTemperature;
            set { _maxServiceTemperature = value; RaisePropertyChanged(nameof(MaxServiceTemperature)); }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected abstract void UpdateLimits();

        protected abstract float GetMaxServiceUserTemperature();
    }
}
