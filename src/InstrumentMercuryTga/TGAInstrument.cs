using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.HighRes;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.MTGA;
using CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTga
{
  /// <summary>
  /// TGA instrument; its nodes are created in InitializeDefinitions and found by role on each
  /// access.
  /// </summary>
  public class TGAInstrument : MercuryInstrument, ITGAInstrument, IMercuryInstrument, IMercuryInstrumentBase, INotifyPropertyChanged, IInstrumentItemSegmentFactory
  {
    private List<MercuryPanType> _panTypeList;

        /// <summary>
        /// Instance of the PCU interface in this instrument.
        /// </summary>
        public override IMercuryPCU PCU
    {
      get
      {
        // Each read copies Nodes and takes the first node with the role. A missing node or a node
        // of the wrong type throws instead of returning null.
        var mercuryPcu = this.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.PCU) as ITGAPCU;
        if (mercuryPcu == null)
          throw new NotSupportedException("PCU NOT AVAILBLE IN THIS INSTRUMENT!");
        return mercuryPcu;
      }
    }

    public TGABlendingGDMNode TGABlendingGDM
    {
      get
      {
        TGABlendingGDMNode mercuryBlendingGdmNode = this.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.BlendingGDM) as TGABlendingGDMNode;
        if (mercuryBlendingGdmNode == null)
          throw new NotSupportedException("TGABlendingGDMNode NOT AVAILBLE IN THIS INSTRUMENT!");
        return mercuryBlendingGdmNode;
      }
    }

    public ITGACortex TGACortex
    {
      get
      {
        var mercuryCortexNode = this.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.Cortex) as ITGACortex;
        if (mercuryCortexNode == null)
          throw new NotSupportedException("TGACortex NOT AVAILBLE IN THIS INSTRUMENT!");
        return mercuryCortexNode;
      }
    }

        /// <summary>
        /// Instance of the Transducer interface in this instrument.
        /// </summary>
        public override IMercuryTransducer Transducer
    {
      get
      {
        var transducer = this.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.Transducer) as ITGATransducer;
        if (transducer == null)
          throw new NotSupportedException("TRANSDUCER NOT AVAILBLE IN THIS INSTRUMENT!");
        return transducer;
      }
    }

        /// <summary>
        /// Instance of the AutoSampler Node in this instrument.
        /// </summary>
        public override IMercuryAutoSampler AutoSampler
    {
      get
      {
        // Resolves the node registered under the PCU role and requires it to implement ITGAASNode.
        var autoSampler = this.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.PCU) as ITGAASNode;
        if (autoSampler == null)
          throw new NotSupportedException("AUTOSAMPLER NOT AVAILABLE!");
        return autoSampler;
      }
    }

    public TGAInstrument(IMercuryCommsEx comms)
      : base(comms)
    {
      this.Initialize();
    }

    public TGAInstrument()
    {
      this.Initialize();
    }

        /// <summary>
        /// Performs the initialization for this instrument instance.
        /// </summary>
    private void Initialize()
    {
      // TGAInstrumentLimits reads instrument.PCU in its constructor. A PCU node must already be in
      // Nodes by this point, or the PCU getter throws NotSupportedException.
      this.Limits = new TGAInstrumentLimits(this);
      this.Settings = new TGAInstrumentSettings();
      // This is a process-wide static, so the most recently constructed instrument becomes the
      // segment factory for everyone.
      InstrumentItemSegmentFactorySingleton.SegmentFactory = this;
      // Settings reload on a background task each time the state becomes Connected; other states
      // are ignored. A failed load resets to defaults rather than keeping the previous values.
      this.ConnectionStateChanged += state =>
      {
        if (state != InstrumentConnectionState.Connected)
          return;
        Task.Factory.StartNew(() =>
        {
          if (!this.LoadSettingsFile())
            this.Settings = new TGAInstrumentSettings();
        });
      };
    }

        /// <summary>
        /// Gets the string name representing the instrument type.
        /// </summary>
        public override string InstrumentTypeName
        {
            get
            {
                return "Mercury TGA";
            }
        }

        /// <summary>
        /// Gets a list of signal names supported by the TGA Instrument.
        /// </summary>
        /// <returns>List of the supported signal names.</returns>
        public override List<string> GetSupportedSignalNames()
        {
            return Enum.GetNames(typeof(TgaSignalIds)).ToList();
        }

        /// <summary>
        /// Gets the general instrument type for the calling object.
        /// </summary>
        /// <returns>TGA (see MercuryInstrumentTypes)</returns>
        /// <remarks>Subclasses need to override to return the appropriate instrument type.</remarks>
        public override MercuryInstrumentTypes GetInstrumentType
        {
            get
            {
                return MercuryInstrumentTypes.TGA;
            }
        }

        /// <summary>
        /// Gets the user localized string representing the instrument type.
        /// </summary>
        /// <returns>Localized TGA type display string.</returns>
        public override string GetInstrumentTypeUserString
        {
            get
            {
                return "TGA";
            }
        }

        /// <summary>
        /// Converts a string name to the signal identifier.
        /// </summary>
        /// <param name="name">The name of the signal.</param>
        /// <returns>The signal identifier of the matching name.</returns>
        public override int SignalNameToId(string name)
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException on an unknown name.
            // Numeric strings are also accepted.
            return (int)Enum.Parse(typeof(TgaSignalIds), name);
        }

        /// <summary>
        /// Converts a signal identifier to a string name.
        /// </summary>
        /// <param name="id">The signal identifier.</param>
        /// <returns>Name of the signal of the matching identifier.</returns>
        public override string SignalIdToName(int id)
        {
            // An id with no matching member returns its number as text rather than throwing.
            return ((TgaSignalIds)id).ToString();
        }


        /// <summary>
        /// Creates a procedure for this instrument type of the specified procedure type.
        /// </summary>
        /// <param name="type">Type of procedure to return.</param>
        /// <param name="upperLimitC">Default Upper Temperature as Celsius to use.</param>
        /// <param name="lowerLimitC">Default Lower Temperature as Celsius to use.</param>
        /// <returns>The matching type of procedure.</returns>
        /// <exception cref="UnknownProcedureTypeException">Thrown when no matching procedure type is found.</exception>
        /// <remarks>Subclasses will return their own procedure types when called.</remarks>
        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            IMercuryProcedure newProcedure;

            // Only the Ramp, ISO temperature and HiRes cases use upperLimitC, and no case uses
            // lowerLimitC. An unlisted type throws UnknownProcedureTypeException carrying its
            // numeric value.
            switch (type)
            {
                case MercuryProcedureType.CustomProcedure:
                    newProcedure = new TGAStandardCustomProcedure();
                    break;

                case MercuryProcedureType.HeatAndHoldProcedure:
                    newProcedure = new TGAHeatHoldStandardProcedure();
                    break;

                case MercuryProcedureType.RampProcedure:
                    newProcedure = new TGARampStandardProcedure(upperLimitC);
                    break;

                case MercuryProcedureType.IrBulbCheckProcedure:
                    newProcedure = new TGAIRBulbCheckStandardProcedure();
                    break;

                case MercuryProcedureType.ISOTemperatureProcedure:
                    newProcedure = new TGAStepwiseIsoStandardProcedure(upperLimitC);
                    break;

                case MercuryProcedureType.CuriePointProcedure:
                    newProcedure = new TGACuriePointStandardProcedure(this);
                    break;

                case MercuryProcedureType.HiRes:
                    newProcedure = new TGAHiResDynamicStandardProcedure(upperLimitC);
                    break;

                case MercuryProcedureType.ConstantHiRes:
                    newProcedure = new TGAHiResConstantStandardProcedure();
                    break;

                case MercuryProcedureType.NickelCo2Calibration:
                    newProcedure = new TGACalibrationCurieProcedure(this);
                    break;

                case MercuryProcedureType.MagnetCalibration:
                    newProcedure = new TGACalibrationMagnetProcedure(this);
                    break;

                case MercuryProcedureType.CalDtaCalibration:
                    newProcedure = new TGADTACalibrationProcedure(this);
                    break;

                case MercuryProcedureType.MtgaTuningProcedure:
                    newProcedure = new TGAModHiResProcedure();
                    break;

                case MercuryProcedureType.MtgaCalibration:
                    newProcedure = new TGAModStandardProcedure();
                    break;

                case MercuryProcedureType.MfcCurveData:
                    newProcedure = new TGACmdSetProcedureAction();
                    break;

                default:
                    throw new UnknownProcedureTypeException((int)type);
            }

            // CMD procedures don't need signals
            if (type != MercuryProcedureType.MfcCurveData)
            { 
                // Every procedure except MfcCurveData gets the basic Cortex signals. The modulated
                // set is added only when the procedure holds an item with Id 196617u.
                newProcedure.SignalSection.AddList(Cortex.GetBasicSignals());
                if (newProcedure.Any(x => x.Id == 196617u))
                {
                    newProcedure.SignalSection.AddList(Cortex.GetModulatedBasicSignals());
                }
            }
            return newProcedure;
        }

        /// <summary>
        /// TGA pan types
        /// </summary>
        /// <remarks>PanTypesEnum is not contiguous, so we can't use Min/Max autoprop values.</remarks>

          public override List<MercuryPanType> PanTypesList
    {
      get
      {
        // Built on first read and kept for the instance's lifetime. Later PanPunchAvailable
        // changes are not reflected.
        if (this._panTypeList == null)
        {
          var mercuryPanTypeList = new List<MercuryPanType>
          {
            new MercuryPanType(
              MercuryPanTypesEnum.Platinum,
              Resources.Platinum100ul),
            new MercuryPanType(
              MercuryPanTypesEnum.Alumina,
              Resources.Aluminum),
            new MercuryPanType(
              MercuryPanTypesEnum.Alumina100uL,
              Resources.Alumina100uL),
            new MercuryPanType(
              MercuryPanTypesEnum.Alumina250uL,
              Resources.Alumina250uL),
            new MercuryPanType(
              MercuryPanTypesEnum.Platinum50uL,
              Resources.Platinum50uL),
            new MercuryPanType(
              MercuryPanTypesEnum.PlatinumHT,
              Resources.PlatinumHT),
            new MercuryPanType(
              MercuryPanTypesEnum.SealedAluminum,
              Resources.SealedAluminum),
            new MercuryPanType(
              MercuryPanTypesEnum.Other1,
              Resources.Other)
          };
          // The PCU is cast to ITGAASNode, so a PCU without that interface throws
          // InvalidCastException here. If SealedAluminum is absent, Remove(null) just returns
          // false.
          if (!((ITGAASNode) PCU).PanPunchAvailable)
            mercuryPanTypeList.Remove(mercuryPanTypeList.FirstOrDefault(
              x => x.PanType == MercuryPanTypesEnum.SealedAluminum));
          this._panTypeList = mercuryPanTypeList;
        }
        return this._panTypeList;
      }
    }

        /// <summary>
        /// Returns the Platinum100uL pan type
        /// </summary>
        /// <returns>A MercuryPanType for the Platinum100uL pan</returns>
        public override MercuryPanType GetDefaultPanType()
        {
            // Returns a new instance on every call, equal in type and name to the first
            // PanTypesList entry.
            return new MercuryPanType(MercuryPanTypesEnum.Platinum, Resources.Platinum100ul);
        }

        /// <summary>
        /// Converts a MercuryPanType to its instruments value
        /// </summary>
        /// <param name="mercuryPanType">the mercurypan type to convert</param>
        /// <returns>The instruments value for the type</returns>
        public override int MercuryPanToInstrumentId(MercuryPanType mercuryPanType)
        {
            // Round-trips through the member name. For a defined member this equals its numeric
            // value; e.g. Platinum yields (int)MercuryPanTypesEnum.Platinum.
            return (int)(MercuryPanTypesEnum)Enum.Parse(typeof(MercuryPanTypesEnum), mercuryPanType.PanType.ToString());
        }

        protected override void InitializeDefinitions()
    {
      // Base definitions are added first, and the TGA commands are appended after them.
      base.InitializeDefinitions();
      // SetProcedureData has no response action, while GetProcedureData expects a
      // TGACmdGetProcedureAction reply. Both use a ResponseTimeout of 10000.
      this.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.SetProcedureData, "TGACmdSetProcedureAction", new TGACmdSetProcedureAction(), null)
      {
        ResponseTimeout = 10000
      });
      this.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.GetProcedureData, "TGACmdGetProcedureAction", new TGACmdGetProcedureAction(), new TGACmdGetProcedureAction())
      {
        ResponseTimeout = 10000
      });
      // Kept in a local because the blending GDM node is built with this same Cortex instance. The
      // list order decides which node a role lookup finds first.
      var cortexNode = new TGACortexNode(this);
      var nodes = new List<IMercuryNode>()
      {
        cortexNode,
        new TGAASNode(this),
        new TGATransducerNode(this),
        new TGAPCUNode(this),
        new MercuryGDMNode(this),
        new TGABlendingGDMNode(this, cortexNode)
      };
      this.Nodes = nodes;
    }

    public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel)
    {
      var signalList = new List<int>();
      // Authorized levels get every TgaSignalIds value except 0 and 145. The unauthorized levels
      // get a fixed set led by 90 and 104, which GetControlTemperatureEnum and GetWeightEnum name
      // as control temperature and weight. Any other level gets an empty list.
      switch (userLevel)
      {
        case ApplicationUserLevel.UserAuthorized:
        case ApplicationUserLevel.ServiceAuthorized:
        case ApplicationUserLevel.Tempcon:
          signalList.AddRange(
            Enum.GetValues(typeof (TgaSignalIds))
              .Cast<object>()
              .Where(value => (int) value != 0
                              && (int) value != 145)
              .Cast<int>());
          break;
        case ApplicationUserLevel.Undefined:
        case ApplicationUserLevel.UserUnauthorized:
        case ApplicationUserLevel.ServiceUnauthorized:
          signalList.Add(90);
          signalList.Add(104);
          // Added only while the Cortex reports DTA enabled; signals 124, 123 and 125 likewise
          // depend on modulation.
          if (Cortex.IsDtaEnabled)
            signalList.Add(56);
          signalList.Add(2);
          signalList.Add(3);
          signalList.Add(60);
          signalList.Add(4);
          if (Cortex.IsModulationEnabled)
            signalList.Add(124);

          signalList.Add(59);
          if (Cortex.IsModulationEnabled)
          {
            signalList.Add(123);
            signalList.Add(125);
          }
          // These are the same four ids that GetAccessoryBasedSignals adds, so keep both lists in
          // step.
          if (BlendingGdm != null && BlendingGdm.IsOnline)
          {
                        //Add on BGDM signals
            signalList.Add(139);
            signalList.Add(141);
            signalList.Add(140);
            signalList.Add(142);
          }

          break;
      }
      return signalList;
    }

        /// <summary>
        /// Gets the temperature signal enumeration value.
        /// </summary>
        /// <returns>Temperature enumeration value.</returns>
        public override int GetTemperatureEnum()
        {
            return 37;
        }

        /// <summary>
        /// Gets the control temperature signal enumeration value.
        /// </summary>
        /// <returns>Control Temperature enumeration value.</returns>
        public override int GetControlTemperatureEnum()
        {
            return 90;
        }

        /// <summary>
        /// Gets the weight signal enumeration value.
        /// </summary>
        /// <returns>Weight enumeration value.</returns>
        public override int GetWeightEnum()
        {
            return 104;
        }

        /// <summary>
        /// Gets the string representation of the signal enumeration.
        /// </summary>
        /// <returns>Localized string representation of the signal enumeration.</returns>
        public override string GetSignalEnumToString(int signalEnum)
        {
            return ((TgaSignalIds)signalEnum).ToString();
        }

        /// <summary>
        /// Gets the largest pan number for the instrument
        /// </summary>
        /// <returns>The largest pan number for the instrument</returns>
        public override int MaxPanNumber
        {
            // Valid pan positions run from MinPanNumber to this value inclusive, 1 to 25.
            get { return 25; }
        }

        /// <summary>
        /// Gets the smallest pan number for the instrument
        /// </summary>
        /// <returns>The smallest pan number for the instrument</returns>
        public override int MinPanNumber
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets a list of signals that represent manufacturing signals
        /// </summary>
        public override List<int> MfgSignals
        {
            // A new empty list is returned on each call, so anything a caller adds is not kept.
            get { return new List<int>(); }
        }

        /// <summary>
        /// Gets a list of specific signals for this instrument based on installed accessories
        /// </summary>
        /// <returns>List of instrument accessory based signals</returns>
        public override List<int> GetAccessoryBasedSignals()
        {
            var accessorySignals = new List<int>();

            //Add on BGDM signals
            if (BlendingGdm != null && BlendingGdm.IsOnline)
            {
                accessorySignals.Add(139);
                accessorySignals.Add(141);
                accessorySignals.Add(140);
                accessorySignals.Add(142);
            }

            return accessorySignals;
        }

        /// <summary>
        /// Gets a flag that determines if the current instrument state allows the TGA to be tared.
        /// </summary>
        /// <returns>True when tareable; otherwise, false.</returns>
        public override bool CanTare
        {
            get
            {
                // && binds tighter than ||, so autosampler errors block taring only when it is
                // available. Each getter throws if its node is missing.
                return !Cortex.InstrumentIsBusy &&
                       !PCU.IsMajorErrorActive &&
                       !PCU.IsCriticalErrorActive &&
                       !Transducer.IsMajorErrorActive &&
                       !Transducer.IsCriticalErrorActive &&
                       (!AutoSampler.IsAvailable ||
                        !AutoSampler.IsCriticalErrorActive && !AutoSampler.IsMajorErrorActive);
            }
        }

        /// <summary>
        /// Get the current set and actual idle temperature.
        /// </summary>
        /// <returns>The new idle temperature.</returns>
        public override float GetIdleTemperature()
        {
            return PCU.IdleTemperature;
        }

        /// <summary>
        /// Gets the default GDM Flow settings
        /// </summary>
        /// <remarks>Gets the default GDM Flow based on pcu type</remarks>
        /// <returns>Default GDM Flow</returns>
        public override float GetDefaultGdmFlow()
        {
            // Flow by furnace type: Hi1750 gives 60, UltraFast 25 and Super1200 90. Any other type
            // gives 50.
            return PCU is ITGAPCU ? (((ITGAPCU)PCU).FurnaceType == TgaFurnaceTypes.Hi1750 ? 60f : (((ITGAPCU)PCU).FurnaceType == TgaFurnaceTypes.UltraFast ? 25f : (((ITGAPCU)PCU).FurnaceType == TgaFurnaceTypes.Super1200 ? 90f : 50f))) : 50f;
        }

        /// <summary>
        /// Determines if the instrument is in a valid state where a specific test mode is permitted to run.
        /// </summary>
        /// <param name="mode">The test mode to check.</param>
        /// <param name="localizedReason">Localized string explaining the reason if cannot run.</param>
        /// <returns>True when allowed; otherwise, false.</returns>
        public override bool CanRunMode(MercuryTestMode mode, out string localizedReason)
        {
            // No mode is refused, and the reason is always empty.
            localizedReason = "";
            return true;
        }


        /// <summary>
        /// Determines if specific instrument item segment is permitted to run.
        /// </summary>
        /// <param name="segment">Segment type to check.</param>
        /// <param name="localizedReason">Localized string explaining the reason if cannot run.</param>
        /// <returns>True when allowed; otherwise, false.</returns>
        public override bool CanRunSegment(InstrumentItemSegment segment, out string localizedReason)
        {
            // No segment is refused.
            localizedReason = "";
            return true;
        }

        /// <summary>
        /// Determines if specific pan type is permitted to run.
        /// </summary>
        /// <param name="panType">Pan type to check.</param>
        /// <param name="localizedReason">Localized string explaining the reason if cannot run.</param>
        /// <returns>True when allowed; otherwise, false.</returns>
        public override bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason)
        {
            // No pan type is refused.
            localizedReason = "";
            return true;
        }

        /// <summary>
        /// Validates the instrument can run.
        /// </summary>
        /// <returns>True when the instrument can run; otherwise false.</returns>
        public override bool ValidateInstrumentCanRun()
        {
            // Base checks run first. A busy Cortex then reports its progress mode as the reason.
            if (!base.ValidateInstrumentCanRun())
                return false;
            if (Cortex.InstrumentIsBusy)
            {
                CanRunString = Cortex.ProgressMode.ToString();
                CanRun = false;
                return false;
            }
            CanRun = true;
            return true;
        }
      }
}
