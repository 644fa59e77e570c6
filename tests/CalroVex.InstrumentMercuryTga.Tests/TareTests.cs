/*
 * Exercises tare, tray configuration, balance state and furnace hours on the transducer node of a
 * connected SimulatedTga. Tare work runs on the driver's own tasks, so state changes are collected
 * from PropertyChanged and awaited with Host.WaitUntil. Board errors and a busy progress mode set
 * on the simulator must make tare calls return false, log the reason and send nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CalroVex.InstrumentMercury.Constants;
using CalroVex.InstrumentMercury.DataModel;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Constants.Nodes;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.Simulation;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Tare and balance state, and the furnace lifespan.</summary>
    public class TareTests
    {
        /// <summary>
        /// The hours are set before Connect, so the transducer already holds 80 without a refresh.
        /// </summary>
        private readonly SimulatedTga _tga = new SimulatedTga { FurnaceHours = 80 };
        private readonly TGAInstrument _instrument;
        private readonly TGATransducerNode _transducer;

        public TareTests()
        {
            _instrument = Host.Connect(_tga);
            _transducer = (TGATransducerNode)_instrument.Transducer;
        }

        /// <summary>
        /// A snapshot of the instrument log's lines at the time of reading.
        /// </summary>
        private List<string> Log => ((MercuryLog)_instrument.Log).Lines.ToList();

        [Fact]
        public void TareSinglePanTaresItAndFollowsTheSequence()
        {
            // Index 5 is tray 6, the pan tared below.
            _tga.PanWeights[5] = 55.5f;
            var states = new List<(TareSequenceStates, uint?, int)>();
            _transducer.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(_transducer.TareSequenceState)) states.Add((_transducer.TareSequenceState, _transducer.CurrentSamplePanTaring?.TrayLocation, _transducer.TareCyclesRemaining));
            };

            Assert.True(_transducer.TareSinglePan(6));

            // The two state changes come from the driver's tasks, so they are waited for.
            Host.WaitUntil(() => states.Count == 2);
            var sent = _tga.Received.Select(r => r.Id).ToList();
            Assert.Equal(new uint[] { 6 }, _tga.Received.Select(r => r.Item).OfType<TGATransducerSetPanListForTareCommand>().Single().TrayLocations);
            // The pan list must be sent before the begin-tare action.
            Assert.True(sent.IndexOf(DeviceActionKey.TransducerBeginTareSequence) > sent.IndexOf(new TGATransducerSetPanListForTareCommand().Id));
            // Taring reports tray 6 as the current pan with no cycles left, and completion clears
            // the current pan to null.
            Assert.Equal(new (TareSequenceStates, uint?, int)[] { (TareSequenceStates.Taring, 6, 0), (TareSequenceStates.Complete, null, 0) }, states);
            // The tare item for tray 6 is waited on too, and then it holds the weight set in the
            // simulator.
            Host.WaitUntil(() => _transducer.TareItems[5].SensorLocation == MercurySensorLocation.Tray);
            Assert.Equal(55.5f, _transducer.TareItems[5].TareWeight);
        }

        [Fact]
        public void ApplyTrayConfigurationSendsTheSelectedPansAndRefreshesThem()
        {
            // Items 1 and 3 are trays 2 and 4; the simulator's PanTypes uses the same indexes.
            _transducer.TareItems[1].SelectForTare = true;
            _transducer.TareItems[3].SelectForTare = true;
            _tga.PanTypes[1] = MercuryPanTypesEnum.Alumina;
            var done = new ManualResetEventSlim();
            var outcome = false;

            Assert.True(_transducer.ApplyTrayConfiguration(ok => { outcome = ok; done.Set(); }));

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)) && outcome);
            // Only the selected trays are sent; after the callback the items carry the pan types
            // read back from the simulator and keep their selections.
            Assert.Equal(new uint[] { 2, 4 }, _tga.Received.Select(r => r.Item).OfType<TGATransducerSetPanListForTareCommand>().Single().TrayLocations);
            Assert.Equal(MercuryPanTypesEnum.Alumina, _transducer.TareItems[1].PanType);
            Assert.Equal(new uint[] { 2, 4 }, _transducer.TareItems.Where(i => i.SelectForTare).Select(i => i.TrayLocation));

            _tga.PanTypes[0] = MercuryPanTypesEnum.PlatinumHT;
            var before = _transducer.TareItems;
            // Refreshing replaces the item collection with a new one instead of updating it in
            // place.
            Assert.True(_transducer.RefreshTareItems());
            Assert.NotSame(before, _transducer.TareItems);
            Assert.Equal(MercuryPanTypesEnum.PlatinumHT, _transducer.TareItems[0].PanType);

            var cycles = new List<(TareSequenceStates, int)>();
            _transducer.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(_transducer.TareSequenceState)) cycles.Add((_transducer.TareSequenceState, _transducer.TareCyclesRemaining)); };
            Assert.True(_transducer.StartTareCalibration());
            Host.WaitUntil(() => cycles.Count == 3);
            // Here the calibration runs two cycles, counting down 1 then 0, before Complete.
            Assert.Equal(new[] { (TareSequenceStates.Taring, 1), (TareSequenceStates.Taring, 0), (TareSequenceStates.Complete, 0) }, cycles);
        }

        [Fact]
        public void TareIsRefusedOnErrorsOrWhileBusy()
        {
            Assert.True(_instrument.CanTare);
            // An error on the Cortex board blocks the tare calibration and names the board in the
            // log.
            _tga.SetBoardErrors(MercuryNodeRole.Cortex, true, false);
            Assert.False(_transducer.StartTareCalibration());
            Assert.Contains(Log, line => line.Contains("Cortex Has Errors."));
            _tga.SetBoardErrors(MercuryNodeRole.Cortex, false, false);

            // A PCU error given through the second flag clears CanTare and blocks a single-pan
            // tare.
            _tga.SetBoardErrors(MercuryNodeRole.PCU, false, true);
            Assert.False(_instrument.CanTare);
            Assert.False(_transducer.TareSinglePan(1));
            Assert.Contains(Log, line => line.Contains("PCU Has Errors."));
            _tga.SetBoardErrors(MercuryNodeRole.PCU, false, false);

            // A running progress mode counts as busy.
            _tga.ProgressMode = MercuryProgressMode.Running;
            Assert.False(_instrument.CanTare);
            Assert.False(_transducer.StartTareCalibration());
            Assert.Contains(Log, line => line.Contains("Cortex is busy: Running"));

            // None of the refused attempts sent a pan list or a begin-tare action.
            Assert.DoesNotContain(_tga.Received, r => r.Item is TGATransducerSetPanListForTareCommand || r.Id == DeviceActionKey.TransducerBeginTareSequence);
            // An instrument that was never connected cannot apply a tray configuration.
            Assert.False(new TGAInstrument(new SimulatedTga()).Transducer is TGATransducerNode idle && idle.ApplyTrayConfiguration());
        }

        [Fact]
        public void BalanceStatusSetsBalanceState()
        {
            var changed = new List<string>();
            _transducer.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The balance state is checked right after the change, with no wait.
            _tga.BalanceState = BalanceStates.Open;

            Assert.Equal(BalanceStates.Open, _transducer.BalanceState);
            Assert.Contains(nameof(_transducer.BalanceState), changed);
        }

        [Fact]
        public void FurnaceHoursAreReadAndReset()
        {
            Assert.Equal(80f, _transducer.Hours);
            _tga.FurnaceHours = 96;
            Assert.True(_transducer.RefreshFurnaceHours());
            Assert.Equal(96f, _transducer.Hours);

            // Resetting the lifespan zeroes the hours on both the simulator and the node.
            _transducer.ResetFurnaceLifespan();
            Assert.Equal((0f, 0f), (_tga.FurnaceHours, _transducer.Hours));

            _tga.FurnaceHours = 5;
            // With this request refused, the refresh fails and the node keeps its old value of 0
            // instead of the simulator's 5.
            _tga.Refused.Add(DeviceRequestKey.GetTransducerUserMaxTemperature);
            Assert.False(_transducer.RefreshFurnaceHours());
            Assert.Equal(0f, _transducer.Hours);
        }
    }
}
