using System.IO;
using System.Linq;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Constants;
using CalroVex.InstrumentMercury.DataModel;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Simulation;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Loading and connecting the driver, and the furnace type and limits.</summary>
    public class ConnectTests
    {
        [Fact]
        public void ConnectReadsWhatTheInstrumentReports()
        {
            // Every option is set away from its default, so each assertion below can only pass if
            // Connect read the value from the instrument.
            var tga = new SimulatedTga
            {
                ExothermDirection = MercuryExothermDirectionEnum.Up,
                HiResOption = true,
                HeatExchangerOn = true,
                GdmInstrumentType = GdmInstrumentTypes.Blending,
                AutoSamplerOption = TGAAutoSamplerOption.AutoLoad,
                PanMoveStatus = PanMoveStatuses.PAN_MOVE_MOYING,
                MovingPan = 7,
                PanPunchAvailable = true,
                AuxiliaryHeaterEnabled = true,
                FurnaceType = TgaFurnaceTypes.Hi1750,
                FurnaceHours = 120,
                BalanceState = BalanceStates.Open,
                IdleTemperature = 42,
                TareSequenceState = TareSequenceStates.Taring,
                TareCyclesRemaining = 3,
                PreWeighState = PreWeightState.Cancelled,
                WeightCalMode = WeightCalibrationModes.Manual,
                WeightCalState = WeightCalibrationStates.InProgress,
                WeightCalStep = 1,
                AppliedCalibration = new TGATransducerGetWeightCalResponse
                {
                    CalType = WeightCalibrationModes.Auto, AutoEmptyLocation = 3, AutoEmptyWeight = 300, AutoLowLocation = 4,
                    AutoLowWeight = 400, AutoHighLocation = 5, AutoHighWeight = 1400, ValidationCriteria = 0.2f
                }
            };
            // Only slot 2 gets a pan type, so the tare list must carry per-slot types and not one
            // shared value.
            tga.PanTypes[2] = MercuryPanTypesEnum.Alumina;

            var instrument = Host.Connect(tga);

            var cortex = (TGACortexNode)instrument.Cortex;
            Assert.Equal((MercuryExothermDirectionEnum.Up, true, true, GdmInstrumentTypes.Blending),
                (cortex.ExothermDirection, cortex.IsHiResEnabled, cortex.HeatExchangerOn, cortex.GdmInstrumentType));
            var pcu = (TGAPCUNode)instrument.PCU;
            Assert.Equal((TGAAutoSamplerOption.AutoLoad, PanMoveStatuses.PAN_MOVE_MOYING, 7, true, true, TgaFurnaceTypes.Hi1750),
                (pcu.SelectedAutoSamplerOption, pcu.PanMoveStatus, pcu.CurrentMovingPan, pcu.PanPunchAvailable, pcu.AuxiliaryHeaterEnabled, pcu.FurnaceType));
            // IsInMotion is not configured directly; it has to follow from the reported pan-move
            // status.
            Assert.True(pcu.IsInMotion);
            Assert.Equal(42f, instrument.GetIdleTemperature());
            var transducer = (TGATransducerNode)instrument.Transducer;
            Assert.Equal(25, transducer.TareItems.Count);
            Assert.Equal(MercuryPanTypesEnum.Alumina, transducer.TareItems[2].PanType);
            Assert.Equal((BalanceStates.Open, 120f, TareSequenceStates.Taring, 3, PreWeightState.Cancelled),
                (transducer.BalanceState, transducer.Hours, transducer.TareSequenceState, transducer.TareCyclesRemaining, transducer.PreWeigh.PreWeighState));
            // A raw step number of 1 reads back as WeightCalStep.Lower.
            Assert.Equal((WeightCalibrationModes.Manual, WeightCalStep.Lower, WeightCalibrationStates.InProgress),
                (transducer.WeightCal.CurrentCalMode, transducer.WeightCal.CurrentCalibrationPoint, transducer.CurrentCalibrationState));
            var auto = transducer.WeightCal.AutoWeightParameters;
            // The auto parameters come from AppliedCalibration because its CalType is Auto, even
            // though the current mode is Manual. Locations turn into unsigned values (3 to 3u) and
            // weights into doubles (300 to 300.0).
            Assert.Equal((3u, 300.0, 4u, 400.0, 5u, 1400.0, 0.2f),
                (auto.AutoEmptyLocation, auto.AutoEmptyWeight, auto.AutoLowLocation, auto.AutoLowWeight, auto.AutoHighLocation, auto.AutoHighWeight, auto.ValidationCriteria));
            Assert.Equal(1400.0, transducer.WeightCal.AppliedCalibration.AutoHighWeight);
            // Reading the calibration at connect must not write reference weights back to the
            // instrument.
            Assert.DoesNotContain(tga.Received, r => r.Item is TGATransducerSetReferenceWeightsCommand);
            Assert.True(instrument.Nodes.OfType<TGAASNode>().Single().NodeInitialized);
            // GdmInstrumentType is Blending but BlendingGdmFitted is unset, so the instrument type
            // alone must not bring the blending GDM online.
            Assert.False(instrument.BlendingGdm.IsOnline);
        }

        [Fact]
        public void ManualCalibrationAndFittedBlendingGdm()
        {
            // With CalType Manual, the manual weights fill ManualWeightInput instead of the auto
            // parameters.
            var tga = new SimulatedTga
            {
                BlendingGdmFitted = true,
                AppliedCalibration = new TGATransducerGetWeightCalResponse { CalType = WeightCalibrationModes.Manual, ManualEmptyWeight = 10, ManualLowWeight = 200, ManualHighWeight = 2000 }
            };

            var instrument = Host.Connect(tga);

            var manual = ((TGATransducerNode)instrument.Transducer).WeightCal.ManualWeightInput;
            Assert.Equal((10.0, 200.0, 2000.0), (manual.ManualEmptyWeight, manual.ManualLowWeight, manual.ManualHighWeight));
            Assert.True(instrument.BlendingGdm.IsOnline);
        }

        [Fact]
        public void SettingsComeFromTheSettingsFileOrDefault()
        {
            var path = Path.GetTempFileName();
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // Version 1 is passed to WriteToBinary. Data 42 differs from the default 7, so a
                // match proves the file was read.
                new TGAInstrumentSettings { AutoSamplerEnabled = false, Data = 42 }.WriteToBinary(writer, 1);
            }
            var instrument = new TGAInstrument(new SimulatedTga()) { SettingsFilePath = path };
            Assert.True(instrument.Connect());
            // Connect can return before the settings are applied, so the test waits for them.
            Host.WaitUntil(() => ((TGAInstrumentSettings)instrument.Settings).Data == 42);
            Assert.False(((TGAInstrumentSettings)instrument.Settings).AutoSamplerEnabled);
            // The file is deleted first, so the second instrument sees a path that does not exist.
            File.Delete(path);

            var withoutFile = new TGAInstrument(new SimulatedTga()) { SettingsFilePath = path };
            Assert.True(withoutFile.Connect());
            // A missing file gives the defaults: auto sampler enabled and Data 7.
            Assert.Equal((true, 7), (((TGAInstrumentSettings)withoutFile.Settings).AutoSamplerEnabled, ((TGAInstrumentSettings)withoutFile.Settings).Data));
        }

        /// <summary>
        /// MinTemperature is 25 for every furnace and MaxServiceTemperature always equals
        /// MaxTemperature. Only the Curie magnet furnace reports a magnet and adds an electromagnet
        /// segment to the Curie point procedure.
        /// </summary>
        [Theory]
        [InlineData(TgaFurnaceTypes.Ss1000, 1000f, 50f, false)]
        [InlineData(TgaFurnaceTypes.Hi1750, 1000f, 60f, false)]
        [InlineData(TgaFurnaceTypes.Super1200, 1000f, 90f, false)]
        [InlineData(TgaFurnaceTypes.UltraFast, 1200f, 25f, false)]
        [InlineData(TgaFurnaceTypes.TgaCurieMagnetFurnace, 1500f, 50f, true)]
        public void FurnaceTypeSetsLimitsFlowAndMagnet(TgaFurnaceTypes furnace, float maxTemperature, float gdmFlow, bool magnet)
        {
            var instrument = Host.Connect(new SimulatedTga { FurnaceType = furnace });

            Assert.Equal((maxTemperature, maxTemperature, 25f), (instrument.Limits.MaxTemperature, instrument.Limits.MaxServiceTemperature, instrument.Limits.MinTemperature));
            Assert.Equal(gdmFlow, instrument.GetDefaultGdmFlow());
            Assert.Equal(magnet, instrument.PCU.HasCurieMagnet);
            Assert.Equal(magnet, instrument.GetProcedureOfType(MercuryProcedureType.CuriePointProcedure, 900, 30).OfType<MercuryElectroMagnetSegment>().Any());
        }

        [Fact]
        public void RefusedGetKeepsTheValueAndIsLogged()
        {
            // The simulator reports UltraFast, but the get is refused, so that value never
            // arrives.
            var tga = new SimulatedTga { FurnaceType = TgaFurnaceTypes.UltraFast };
            tga.Refused.Add(new InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands.TGAPCUGetFurnaceTypeCommand().Id);

            var instrument = Host.Connect(tga);

            // A refused get leaves the node's starting value, TgaCurieMagnetFurnace, in place. The
            // limits follow it, giving 1500 and not UltraFast's 1200.
            Assert.Equal(TgaFurnaceTypes.TgaCurieMagnetFurnace, ((TGAPCUNode)instrument.PCU).FurnaceType);
            Assert.Equal(1500f, instrument.Limits.MaxTemperature);
            // The refusal must reach the log with this exact text.
            Assert.Contains(((MercuryLog)instrument.Log).Lines, line => line.Contains("Result = Refused"));
        }

        [Fact]
        public void NothingIsSentWhileDisconnected()
        {
            var tga = new SimulatedTga();
            var instrument = new TGAInstrument(tga);
            var cortex = (TGACortexNode)instrument.Cortex;

            // While disconnected, setting a property neither sends a command nor changes the local
            // value, which stays Unknown.
            cortex.ExothermDirection = MercuryExothermDirectionEnum.Up;

            Assert.Equal(InstrumentCommandResult.NotConnected, instrument.SendCommand(new TGACmdGetExothermDownCommand()).Result);
            Assert.Equal(MercuryExothermDirectionEnum.Unknown, cortex.ExothermDirection);
            Assert.Empty(tga.Received);
        }
    }
}
