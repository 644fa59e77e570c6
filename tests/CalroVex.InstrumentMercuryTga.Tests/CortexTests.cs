/*
 * xUnit tests that connect the TGA driver to a fresh SimulatedTga for each test and check what the
 * Cortex node does: procedures sent and read back, option setters, options and signals unlocked by
 * authorized options, calibration requests, blending GDM channels and the can-run check.
 * Assertions look at both sides, the node's properties and the simulator's state or its Received
 * log. Refusals are staged by adding command ids to the simulator's Refused set, which makes
 * Transact answer Refused before any state changes. Callbacks and status-driven updates are
 * awaited with Host.WaitUntil, and lists filled from callbacks are locked.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTga.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Simulation;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Procedures on the instrument, the Cortex options, calibration commands, the blending GDM and whether the instrument can run.</summary>
    public class CortexTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own simulator, Refused
        /// set and Received log.
        /// </summary>
        private readonly SimulatedTga _tga = new SimulatedTga();
        private readonly TGAInstrument _instrument;
        private readonly TGACortexNode _cortex;

        public CortexTests()
        {
            _instrument = Host.Connect(_tga);
            _cortex = (TGACortexNode)_instrument.Cortex;
        }

        [Fact]
        public void LoadedProcedureIsReadBack()
        {
            var procedure = _instrument.GetProcedureOfType(MercuryProcedureType.HeatAndHoldProcedure, 600, 30);

            // The simulator stores a procedure sent under its set id as LoadedProcedure and clears
            // any modified one.
            Assert.Equal(InstrumentCommandResult.Success, _instrument.SendCommand(procedure).Result);

            Assert.Equal(procedure, _cortex.GetInitialProcedure());
            // The signal section is asserted on its own because the simulator copies it apart from
            // the segments when it answers a read.
            Assert.Equal(procedure.SignalSection, _cortex.GetInitialProcedure().SignalSection);
            IMercuryProcedure viaCallback = null;
            // viaCallback stays null unless ok is true, so the wait below only ends after a
            // successful read.
            _cortex.GetInitialProcedure((ok, p) => viaCallback = ok ? p : null);
            Host.WaitUntil(() => viaCallback != null);
            Assert.Equal(procedure, viaCallback);
        }

        [Fact]
        public void ModifiedProcedureGoesUnderTheModifyIdAndIsReadBack()
        {
            var initial = _instrument.GetProcedureOfType(MercuryProcedureType.RampProcedure, 600, 30);
            _instrument.SendCommand(initial);
            // With nothing modified yet, GetProcedure gives the initial procedure.
            Assert.Equal(initial, _cortex.GetProcedure());
            var modified = _instrument.GetProcedureOfType(MercuryProcedureType.HeatAndHoldProcedure, 700, 30);
            // The id is saved so that, after the modify, the test can check the object carries its
            // own id again.
            var ownId = modified.Id;
            bool? outcome = null;

            Assert.True(_cortex.ModifyProcedure(modified, (ok, command) => outcome = ok));

            // The wait needs the outcome and modified.Id back at its saved value. Received keeps
            // the id each command had when it arrived, so the two checks together show the send
            // went under the modify id while the object ends with its own.
            Host.WaitUntil(() => outcome.HasValue && modified.Id == ownId);
            Assert.True(outcome);
            // 33619970 is 0x02010002, the id under which the simulator stores ModifiedProcedure.
            Assert.Equal(33619970u, _tga.Received.Last().Id);
            Assert.Equal(modified, _cortex.GetModifiedProcedure());
            Assert.Equal(modified, _cortex.GetProcedure());
            IMercuryProcedure viaCallback = null;
            _cortex.GetProcedure((ok, p) => viaCallback = p);
            Host.WaitUntil(() => viaCallback != null);
            Assert.Equal(modified, viaCallback);
        }

        [Fact]
        public void NothingLoadedGivesNull()
        {
            Assert.Null(_cortex.GetProcedure());
            Assert.Null(_cortex.GetModifiedProcedure());
            var outcomes = new List<bool>();
            // The simulator refuses both reads while nothing is stored, so each entry should be
            // false: ok is false and no procedure is given.
            _cortex.GetModifiedProcedure((ok, p) => { lock (outcomes) outcomes.Add(ok || p != null); });
            _cortex.GetProcedure((ok, p) => { lock (outcomes) outcomes.Add(ok || p != null); });
            Host.WaitUntil(() => outcomes.Count == 2);
            Assert.DoesNotContain(true, outcomes);
        }

        [Fact]
        public void OptionsAreKeptOnlyWhenTheInstrumentAccepts()
        {
            _cortex.ExothermDirection = MercuryExothermDirectionEnum.Up;
            _cortex.HeatExchangerOn = true;
            _cortex.GdmInstrumentType = GdmInstrumentTypes.Blending;
            // Each setter sends a set command; the first tuple shows the simulator applied it, the
            // second that the node kept the value.
            Assert.Equal((MercuryExothermDirectionEnum.Up, true, GdmInstrumentTypes.Blending), (_tga.ExothermDirection, _tga.HeatExchangerOn, _tga.GdmInstrumentType));
            Assert.Equal((MercuryExothermDirectionEnum.Up, true, GdmInstrumentTypes.Blending), (_cortex.ExothermDirection, _cortex.HeatExchangerOn, _cortex.GdmInstrumentType));

            // These instances are built only to read their ids, so the next setters are refused by
            // the simulator.
            foreach (var refused in new MercuryCommand[] { new TGACmdSetExothermDownCommand(), new TGACmdSetHeatExchangerEnableCommand(), new TGAGDMSetInstrumentType() })
            {
                _tga.Refused.Add(refused.Id);
            }
            _cortex.ExothermDirection = MercuryExothermDirectionEnum.Down;
            _cortex.HeatExchangerOn = false;
            _cortex.GdmInstrumentType = GdmInstrumentTypes.None;
            // After the refusals the node still reports the earlier values.
            Assert.Equal((MercuryExothermDirectionEnum.Up, true, GdmInstrumentTypes.Blending), (_cortex.ExothermDirection, _cortex.HeatExchangerOn, _cortex.GdmInstrumentType));
        }

        [Fact]
        public void HeatExchangerFollowsTheInstrument()
        {
            // The simulator publishes an action status that wraps a set heat-exchanger command;
            // the node picks up the new state from it.
            _tga.RunHeatExchangerAction(true);
            Host.WaitUntil(() => _cortex.HeatExchangerOn);

            _tga.SwitchHeatExchangerAtAccessory(false);
            // This is asserted with no wait, so the test relies on the accessory status reaching
            // the node before the switch call returns.
            Assert.False(_cortex.HeatExchangerOn);
        }

        [Fact]
        public void OpenFurnaceEndSequenceIsUnloadPansEndOfSequence()
        {
            _cortex.OpenFurnaceEndSequence = true;
            // Both names read and write one setting, also through _instrument.TGACortex.
            Assert.True(_cortex.UnloadPansEndOfSequence);
            _cortex.UnloadPansEndOfSequence = false;
            Assert.False(_instrument.TGACortex.OpenFurnaceEndSequence);
        }

        [Fact]
        public void DtaNeedsHiResAndModulation()
        {
            _tga.HiResOption = true;
            _cortex.GetAuthorizedOptions();
            Host.WaitUntil(() => _cortex.IsHiResEnabled);
            Assert.False(_cortex.IsDtaEnabled);
            // Hi-res alone leaves DTA off, and signal 56 is not in the basic signals.
            Assert.DoesNotContain(56, _cortex.GetBasicSignals());

            _tga.ModulationOption = true;
            _cortex.GetAuthorizedOptions();

            // Once modulation is also authorized, DTA is on and signal 56 appears in new
            // procedures and in the service-level real-time list.
            Assert.True(_cortex.IsDtaEnabled);
            Assert.Contains(56, _instrument.GetProcedureOfType(MercuryProcedureType.RampProcedure, 600, 30).SignalSection);
            Assert.Equal(new[] { 90, 104, 56, 2, 3, 60, 4, 124, 59, 123, 125 }, _instrument.GetRealTimeSignalList(ApplicationUserLevel.ServiceUnauthorized));
            Assert.Equal(TgaSignalLists.ModulatedTGASignals, _cortex.GetModulatedExtendedSignals());
            Assert.Equal(TgaSignalLists.ExtendedList, _cortex.GetExtendedSignals());
        }

        [Fact]
        public void CalibrationRequestsAreAnsweredWithTheirRegisteredResponses()
        {
            var transducer = (TGATransducerNode)_instrument.Transducer;
            var calibrations = _cortex.SupportedCalibrations.Concat(transducer.SupportedCalibrations).ToList();
            Assert.Equal(new[] { CalibrationTypes.TemperaturePrimary, CalibrationTypes.RoomTemperature, CalibrationTypes.DtaCalibration, CalibrationTypes.MagnetCalibration }, calibrations.Select(c => c.Key));

            // The simulator accepts every one of these get and set commands without filling or
            // storing anything. So only the result and the response type registered in
            // CommandDefinitions are checked.
            foreach (var calibration in calibrations.Select(c => c.Value))
            {
                var get = _instrument.SendCommand(calibration.GetRequest);
                Assert.Equal(InstrumentCommandResult.Success, get.Result);
                Assert.Equal(_instrument.CommandDefinitions.Single(d => d.Command.Id == calibration.GetRequest.Id).Response.GetType(), get.Response.GetType());
                Assert.Equal(InstrumentCommandResult.Success, _instrument.SendCommand(calibration.SetRequest).Result);
            }
        }

        [Fact]
        public void BlendingGdmChannelsFollowRealTimeSignals()
        {
            // With BlendingGdmFitted, the simulator's HasBoard reports a blending GDM board.
            var tga = new SimulatedTga { BlendingGdmFitted = true };
            var instrument = Host.Connect(tga);
            var changed = new List<string>();
            instrument.TGABlendingGDM.PropertyChanged += (s, e) => { lock (changed) changed.Add(e.PropertyName); };
            Assert.Equal(new[] { 139, 141, 140, 142 }, instrument.GetAccessoryBasedSignals());
            Assert.Contains(142, instrument.GetRealTimeSignalList(ApplicationUserLevel.UserUnauthorized));

            // Index 140 feeds channel A and 141 channel B, as the assertions below show.
            tga.Signals[140] = 30;
            tga.Signals[141] = 70;
            tga.PublishRealTimeSignals();

            Host.WaitUntil(() => instrument.TGABlendingGDM.CurrentChannelBPercent == 70);
            Assert.Equal(30, instrument.TGABlendingGDM.CurrentChannelAPercent);
            // Exactly two change notifications are expected, channel A before channel B.
            lock (changed) Assert.Equal(new[] { "CurrentChannelAPercent", "CurrentChannelBPercent" }, changed);

            // A list of 141 values has no index 141, while index 140 holds 0; both channels must
            // keep 30 and 70 rather than change.
            tga.Signals = new List<float>(new float[141]);
            tga.PublishRealTimeSignals();
            Host.WaitUntil(() => instrument.Cortex.RealTimeSignalsStatus is InstrumentMercuryTypes.Statuses.MercuryRealTimeSignalsStatus s && s.SignalList.Count == 141);
            // The wait only proves the Cortex saw the short list, so the short pause gives the GDM
            // node time to react before the values are checked.
            System.Threading.Thread.Sleep(50);
            Assert.Equal((30f, 70f), (instrument.TGABlendingGDM.CurrentChannelAPercent, instrument.TGABlendingGDM.CurrentChannelBPercent));
        }

        [Fact]
        public void CannotRunWhileTheCortexIsBusy()
        {
            // The setter publishes a progress-mode status; the checks follow with no wait.
            _tga.ProgressMode = MercuryProgressMode.Running;
            Assert.False(_instrument.ValidateInstrumentCanRun());
            Assert.Equal((false, "Running"), (_instrument.CanRun, _instrument.CanRunString));

            _tga.ProgressMode = MercuryProgressMode.Idle;
            Assert.True(_instrument.ValidateInstrumentCanRun());
            Assert.True(_instrument.CanRun);
        }
    }
}
