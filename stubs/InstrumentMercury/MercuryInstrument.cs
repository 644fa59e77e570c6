// Stand-in for the host framework (CalroVex.InstrumentMercury): the instrument object a driver derives from.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// Holds the nodes and the command and status definitions they register, sends commands over the comms link
    /// and hands each status the link raises to the node that registered it.
    /// </summary>
    public abstract class MercuryInstrument : IMercuryInstrument, INotifyPropertyChanged, IInstrumentItemSegmentFactory
    {
        private const int SettingsVersion = 1;
        private readonly IMercuryCommsEx _comms;
        private readonly Dictionary<uint, IMercuryNode> _statusNodes = new Dictionary<uint, IMercuryNode>();
        private readonly Dictionary<uint, IMercuryNode> _actionNodes = new Dictionary<uint, IMercuryNode>();
        private bool _isConnected;

        protected MercuryInstrument()
        {
            InitializeDefinitions();
        }

        protected MercuryInstrument(IMercuryCommsEx comms) : this()
        {
            _comms = comms;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<InstrumentConnectionState> ConnectionStateChanged;

        public IMercuryLog Log { get; } = new MercuryLog();
        public List<CommandDefinition> CommandDefinitions { get; } = new List<CommandDefinition>();
        public IReadOnlyList<IMercuryNodeBase> Nodes { get; protected set; } = new List<IMercuryNodeBase>();
        public IMercuryCortex Cortex => Nodes.FirstOrDefault(n => n.Role == MercuryNodeRole.Cortex) as IMercuryCortex;
        public IMercuryNodeBase BlendingGdm => Nodes.FirstOrDefault(n => n.Role == MercuryNodeRole.BlendingGDM);
        public MercuryInstrumentLimits Limits { get; protected set; }
        public IMercuryInstrumentSettings Settings { get; set; }

        /// <summary>Where <see cref="LoadSettingsFile"/> reads the settings from.</summary>
        public string SettingsFilePath { get; set; }

        public bool CanRun { get; protected set; }
        public string CanRunString { get; protected set; }

        public bool IsConnected
        {
            get => _isConnected;
            private set
            {
                _isConnected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsConnected)));
            }
        }

        protected virtual void InitializeDefinitions()
        {
        }

        public void AddCommandDefinition(MercuryCommand command, MercuryResponse response, int responseTimeout = 10000, IMercuryNode node = null)
        {
            var type = command is MercuryGenericGet ? InstrumentCommandType.GenericGet
                : command is MercuryGenericAction ? InstrumentCommandType.GenericAction
                : response == null ? InstrumentCommandType.WriteCommand : InstrumentCommandType.ReadCommand;
            CommandDefinitions.Add(new CommandDefinition(type, command.Name, command, response) { ResponseTimeout = responseTimeout });
        }

        public void AddStatusDefinition(IMercuryNode node, IMercuryStatus status)
        {
            _statusNodes[status.Id] = node;
        }

        public void AddActionStatusDefinition(IMercuryNode node, MercuryCommand command)
        {
            _actionNodes[command.Id] = node;
        }

        /// <summary>
        /// Sends the item under the definition registered for its id and hands the link a fresh response of the registered type.
        /// </summary>
        public InstrumentCommand SendCommand(IInstrumentItem item, Action<InstrumentCommand> onCompletion = null)
        {
            var command = new InstrumentCommand { Command = item };
            var definition = CommandDefinitions.FirstOrDefault(d => d.Command.Id == item.Id);
            if (!IsConnected)
            {
                command.Result = InstrumentCommandResult.NotConnected;
            }
            else if (definition == null)
            {
                command.Result = InstrumentCommandResult.NotRegistered;
            }
            else
            {
                command.Response = definition.Response == null ? null : (IInstrumentItem)Activator.CreateInstance(definition.Response.GetType());
                command.Result = _comms.Transact(item, command.Response);
            }
            if (command.Result != InstrumentCommandResult.Success)
            {
                Log.Debug($"Command {definition?.Name ?? item.GetType().Name} (0x{item.Id:X8}) failed: {command.Result}");
            }
            onCompletion?.Invoke(command);
            return command;
        }

        /// <summary>
        /// Opens the link, asks every node for its heartbeat, starts the online nodes and returns once they have initialized.
        /// </summary>
        public bool Connect()
        {
            if (_comms == null || !_comms.Open())
            {
                return false;
            }
            _comms.StatusReceived += OnStatusReceived;
            IsConnected = true;
            ConnectionStateChanged?.Invoke(InstrumentConnectionState.Connected);
            var nodes = Nodes.OfType<MercuryNode>().ToList();
            foreach (var node in nodes)
            {
                node.RequestHeartbeatStatus();
            }
            foreach (var node in nodes.Where(n => n.IsOnline))
            {
                node.Init();
            }
            return nodes.All(n => n.WaitForInit(TimeSpan.FromSeconds(30)));
        }

        public void Disconnect()
        {
            if (!IsConnected)
            {
                return;
            }
            _comms.StatusReceived -= OnStatusReceived;
            _comms.Close();
            IsConnected = false;
            ConnectionStateChanged?.Invoke(InstrumentConnectionState.Disconnected);
        }

        /// <summary>Reads <see cref="SettingsFilePath"/> into <see cref="Settings"/>; false when there is no such file.</summary>
        public bool LoadSettingsFile()
        {
            if (string.IsNullOrEmpty(SettingsFilePath) || !File.Exists(SettingsFilePath))
            {
                return false;
            }
            using (var reader = new BinaryReader(File.OpenRead(SettingsFilePath)))
            {
                Settings.ReadFromBinary(reader, SettingsVersion);
            }
            return true;
        }

        internal bool HasBoard(MercuryNodeRole role)
        {
            return IsConnected && _comms.HasBoard(role);
        }

        private void OnStatusReceived(IMercuryStatus status)
        {
            IMercuryNode node;
            if (status is MercuryActionStatus action)
            {
                _actionNodes.TryGetValue(action.Command.Id, out node);
            }
            else if (status is MercuryErrorStatus error)
            {
                node = Nodes.FirstOrDefault(n => n.Role == error.Role) as IMercuryNode;
            }
            else
            {
                _statusNodes.TryGetValue(status.Id, out node);
            }
            node?.StatusReceived(status);
        }

        public virtual bool ValidateInstrumentCanRun()
        {
            CanRunString = IsConnected ? string.Empty : "Not connected";
            CanRun = IsConnected;
            return IsConnected;
        }

        public abstract string InstrumentTypeName { get; }
        public abstract MercuryInstrumentTypes GetInstrumentType { get; }
        public abstract string GetInstrumentTypeUserString { get; }
        public abstract IMercuryPCU PCU { get; }
        public abstract IMercuryTransducer Transducer { get; }
        public abstract IMercuryAutoSampler AutoSampler { get; }
        public abstract List<MercuryPanType> PanTypesList { get; }
        public abstract int MaxPanNumber { get; }
        public abstract int MinPanNumber { get; }
        public abstract List<int> MfgSignals { get; }
        public abstract bool CanTare { get; }
        public abstract List<string> GetSupportedSignalNames();
        public abstract int SignalNameToId(string name);
        public abstract string SignalIdToName(int id);
        public abstract string GetSignalEnumToString(int signalEnum);
        public abstract IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC);
        public abstract MercuryPanType GetDefaultPanType();
        public abstract int MercuryPanToInstrumentId(MercuryPanType mercuryPanType);
        public abstract List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel);
        public abstract int GetTemperatureEnum();
        public abstract int GetControlTemperatureEnum();
        public abstract int GetWeightEnum();
        public abstract List<int> GetAccessoryBasedSignals();
        public abstract float GetIdleTemperature();
        public abstract float GetDefaultGdmFlow();
        public abstract bool CanRunMode(MercuryTestMode mode, out string localizedReason);
        public abstract bool CanRunSegment(InstrumentItemSegment segment, out string localizedReason);
        public abstract bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason);
    }
}
