/*
 * Drives the PCU node of a TGAInstrument against a SimulatedTga that reports a pan punch and fixed
 * punch sensor readings. Option setters are checked before connecting, where they only change
 * local state, and after connecting, where each is sent and kept only if the simulator accepts it.
 * Motion calls report through a callback, which the Outcome helper turns into a bool. Ids added to
 * the simulator's Refused set make those calls fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Simulation;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Autosampler and PCU options, moving pans and the furnace.</summary>
    public class PcuTests
    {
        /// <summary>
        /// Each test gets its own simulator; the force and voltage set here come back through the
        /// node after PunchPan.
        /// </summary>
        private readonly SimulatedTga _tga = new SimulatedTga { PanPunchAvailable = true, PunchSensorForce = 12.5f, PunchSensorVoltage = 3.3f };

        /// <summary>
        /// Runs a callback-style call and waits up to ten seconds for its result, failing the test
        /// if the callback never comes; the event is needed because the driver can call back from
        /// its own tasks.
        /// </summary>
        private static bool Outcome(Action<Action<bool>> call)
        {
            var done = new ManualResetEventSlim();
            var outcome = false;
            call(ok => { outcome = ok; done.Set(); });
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            return outcome;
        }

        [Fact]
        public void AutoSamplerOptionIsKeptLocallyWhileDisconnected()
        {
            var instrument = new TGAInstrument(_tga);
            var pcu = (TGAPCUNode)instrument.PCU;

            // While disconnected, the option drives local state only: AutoMaterialView gives one
            // tray location with no editable pans or autosampler, and AutoLoad gives 25 locations
            // with both.
            pcu.SelectedAutoSamplerOption = TGAAutoSamplerOption.AutoMaterialView;
            Assert.Equal((false, false, 1), (pcu.CanEditPanLocations, instrument.AutoSampler.IsAvailable, pcu.NumberTrayLocations));
            pcu.SelectedAutoSamplerOption = TGAAutoSamplerOption.AutoLoad;
            Assert.Equal((true, true, 25), (pcu.CanEditPanLocations, instrument.AutoSampler.IsAvailable, pcu.NumberTrayLocations));
            // Nothing may reach the simulator before Connect.
            Assert.Empty(_tga.Received);
        }

        [Fact]
        public void OptionsAreSentAndKeptOnlyWhenAccepted()
        {
            var instrument = Host.Connect(_tga);
            var pcu = (TGAPCUNode)instrument.PCU;
            // Connected to a simulator with a pan punch, SealedAluminum is offered, unlike on the
            // unconnected instrument.
            Assert.Contains(MercuryPanTypesEnum.SealedAluminum, instrument.PanTypesList.Select(p => p.PanType));

            pcu.SelectedAutoSamplerOption = TGAAutoSamplerOption.AutoLoad;
            pcu.AuxiliaryHeaterEnabled = true;
            pcu.PanPunchAvailable = false;
            Assert.Equal((TGAAutoSamplerOption.AutoLoad, true, false), (_tga.AutoSamplerOption, _tga.AuxiliaryHeaterEnabled, _tga.PanPunchAvailable));
            Assert.True(instrument.AutoSampler.IsAvailable);

            // From here the simulator refuses all three option commands, so each setter below must
            // leave its earlier value in place.
            foreach (var refused in new MercuryCommand[] { new TGAPCUSetAutoSamplerOption(), new TGAPCUSetAuxiliaryHeaterEnableCommand(), new TGAPCUSetPanPunchAvailableCommand() })
            {
                _tga.Refused.Add(refused.Id);
            }
            pcu.SelectedAutoSamplerOption = TGAAutoSamplerOption.AutoMaterialView;
            pcu.AuxiliaryHeaterEnabled = false;
            pcu.PanPunchAvailable = true;
            // CanEditPanLocations stays true because the option stayed AutoLoad.
            Assert.Equal((TGAAutoSamplerOption.AutoLoad, true, false, true), (pcu.SelectedAutoSamplerOption, pcu.AuxiliaryHeaterEnabled, pcu.PanPunchAvailable, pcu.CanEditPanLocations));
        }

        [Fact]
        public void PanPunchCalibrationIsNullWhenRefused()
        {
            var pcu = (TGAPCUNode)Host.Connect(_tga).PCU;
            Assert.IsType<TGAPCUGetPanPunchCalResponse>(pcu.GetPanPunchCalibration());

            // A refused request yields null instead of a response.
            _tga.Refused.Add(new TGAPCUGetPanPunchCalCommand().Id);
            Assert.Null(pcu.GetPanPunchCalibration());
        }

        [Fact]
        public void LoadSampleMovesThePanAndReportsIt()
        {
            // PanTypes is zero-based while pan numbers start at 1, so index 4 is pan 5, and
            // loading pan 5 must then report Alumina100uL as the loaded type.
            _tga.PanTypes[4] = MercuryPanTypesEnum.Alumina100uL;
            var pcu = (TGAPCUNode)Host.Connect(_tga).PCU;
            var seen = new List<(PanMoveStatuses, bool)>();
            // Records the move status at each IsInMotion change, giving the sequence checked
            // below.
            pcu.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(pcu.IsInMotion)) seen.Add((pcu.PanMoveStatus, pcu.IsInMotion)); };

            Assert.True(Outcome(done => pcu.LoadSample(5, done)));

            Assert.Equal(5, _tga.Received.Select(r => r.Item).OfType<TGAPCUSetLoadPanCommand>().Single().PanNumber);
            // One move raises exactly two changes: moving with IsInMotion true, then stopped with
            // it false.
            Assert.Equal(new[] { (PanMoveStatuses.PAN_MOVE_MOYING, true), (PanMoveStatuses.PAN_MOVE_STOPPED, false) }, seen);
            Assert.Equal(5, pcu.CurrentMovingPan);
            Assert.Equal((5, MercuryPanTypesEnum.Alumina100uL), (pcu.SampleReturnLocation, pcu.LoadedPanTypesEnum));
            Assert.True(Outcome(done => pcu.UnloadSample(done)));
            // Unloading clears the return location to 0.
            Assert.Equal(0, pcu.SampleReturnLocation);
        }

        [Fact]
        public void MotionCommandsReachTheInstrument()
        {
            var pcu = (TGAPCUNode)Host.Connect(_tga).PCU;

            Assert.True(Outcome(done => pcu.PanToFront(8, done)));
            Assert.True(Outcome(done => pcu.PunchPan(9, done)));
            Assert.True(Outcome(done => pcu.OpenFurnace(done)));
            Assert.True(_tga.FurnaceOpen);
            Assert.True(Outcome(done => pcu.CloseFurnace(done)));
            Assert.True(Outcome(done => pcu.StopMotion(done)));
            Assert.True(Outcome(done => pcu.Reset(done)));

            var sent = _tga.Received.Select(r => r.Item).ToList();
            Assert.Equal(8, sent.OfType<TGAPCUSetPanToFrontCommand>().Single().PanNumber);
            Assert.Equal(9, sent.OfType<TGAPCUSetPunchPanCommand>().Single().PanNumber);
            Assert.Equal((12.5f, 3.3f), (pcu.PunchSensorForce, pcu.PunchSensorVoltage));
            Assert.False(_tga.FurnaceOpen);
            Assert.Single(sent.OfType<TGAPCUStopMotionCommand>());
            // Reset is seen by its raw command id, the same id the refusal test below refuses to
            // make Reset fail.
            Assert.Contains(_tga.Received, r => r.Id == 0x03013019u);
            Assert.False(pcu.IsInMotion);
        }

        [Fact]
        public void RefusedMotionCallsBackFalse()
        {
            var pcu = (TGAPCUNode)Host.Connect(_tga).PCU;
            // Every motion command id is refused, including the generic action Reset sends, so
            // each call below must still call back, and with false.
            foreach (var refused in new MercuryCommand[] { new TGAPCUSetLoadPanCommand(), new TGAPCUSetUnloadPanCommand(), new TGAPCUSetPanToFrontCommand(), new TGAPCUSetPunchPanCommand(), new TGAPCUOpenFurnaceCommand(), new TGAPCUCloseFurnaceCommand(), new TGAPCUStopMotionCommand(), new MercuryGenericAction(0x03013019u, "GenericAction") })
            {
                _tga.Refused.Add(refused.Id);
            }

            Assert.False(Outcome(done => pcu.LoadSample(1, done)));
            Assert.False(Outcome(done => pcu.UnloadSample(done)));
            Assert.False(Outcome(done => pcu.PanToFront(1, done)));
            Assert.False(Outcome(done => pcu.PunchPan(1, done)));
            Assert.False(Outcome(done => pcu.OpenFurnace(done)));
            Assert.False(Outcome(done => pcu.CloseFurnace(done)));
            Assert.False(Outcome(done => pcu.StopMotion(done)));
            Assert.False(Outcome(done => pcu.Reset(done)));
            // A refused load also leaves a log line.
            Assert.Contains(((CalroVex.InstrumentSupport.MercuryLog)pcu.Instrument.Log).Lines, line => line.StartsWith("Failed to set Load Pan Command"));
        }
    }
}
