/*
 * Runs pre-weigh and weight calibration on the transducer node of a connected SimulatedTga,
 * checking which commands reach the simulator, in what order, and the states the nodes pass
 * through. Each test builds a fresh simulator and connection in the constructor. Refusals are set
 * through the simulator's Refused set before the call under test.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentMercuryTypesTga.Constants.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.Simulation;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Pre-weigh and weight calibration.</summary>
    public class PreWeighAndWeightCalTests
    {
        private readonly SimulatedTga _tga = new SimulatedTga();
        private readonly TGATransducerNode _transducer;

        public PreWeighAndWeightCalTests()
        {
            _transducer = (TGATransducerNode)Host.Connect(_tga).Transducer;
        }

        /// <summary>
        /// Ids the simulator has received, in send order, read anew at each use.
        /// </summary>
        private List<uint> SentIds => _tga.Received.Select(r => r.Id).ToList();

        [Fact]
        public void PreWeighWeighsTheSelectedPans()
        {
            var preWeigh = _transducer.PreWeigh;
            // PreWeighPans is zero-based with tray numbers 1 to 25, so index 2 is tray 3 and index
            // 6 is tray 7; the simulator's PanWeights uses the same indexes.
            Assert.Equal(Enumerable.Range(1, 25), preWeigh.PreWeighPans.Select(p => p.TrayNumber));
            _tga.PanWeights[2] = 12.5f;
            _tga.PanWeights[6] = 45.25f;
            preWeigh.PreWeighPans[2].IsSelected = true;
            preWeigh.PreWeighPans[6].IsSelected = true;
            var seen = new List<string>();
            // The transducer raises this change under the name PreWeightActive, while the value is
            // read from the pre-weigh node.
            _transducer.PropertyChanged += (s, e) => { if (e.PropertyName == "PreWeightActive") seen.Add("active " + preWeigh.PreWeighActive); };
            preWeigh.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(preWeigh.CurrentPanPreWeighing)) seen.Add("pan " + preWeigh.CurrentPanPreWeighing); };

            Assert.True(preWeigh.StartPreWeigh());

            // Only the selected trays, 3 and 7, are sent as the pan list, and the start action is
            // the last id sent.
            Assert.Equal(new[] { 3, 7 }, _tga.Received.Select(r => r.Item).OfType<TGATransducerSetPanListForPreWeighCommand>().Single().TrayLocations);
            Assert.Equal(DeviceActionKey.PreweighStart, SentIds.Last());
            // The run reports active, then each pan in tray order, then inactive, and finally the
            // current pan back at 0.
            Assert.Equal(new[] { "active True", "pan 3", "pan 7", "active False", "pan 0" }, seen);
            Assert.Equal(new[] { 12.5f, 45.25f }, preWeigh.PreWeighPans.Where(p => p.Available && p.IsSelected).Select(p => p.MeasuredWeightMg));
            Assert.Equal((PreWeightState.Complete, 0), (preWeigh.PreWeighState, preWeigh.CyclesRemaining));

            // Weighing one pan replaces the selection with that tray alone and sends a new pan
            // list holding only it.
            preWeigh.PreWeighOnePan(5);
            Assert.Equal(new[] { 5 }, preWeigh.PreWeighPans.Where(p => p.IsSelected).Select(p => p.TrayNumber));
            Assert.Equal(new[] { 5 }, _tga.Received.Select(r => r.Item).OfType<TGATransducerSetPanListForPreWeighCommand>().Last().TrayLocations);

            Assert.True(preWeigh.StopPreWeigh());
            // Stopping sends the cancel action and leaves the state Cancelled.
            Assert.Equal((DeviceActionKey.PreweighCancel, PreWeightState.Cancelled), (SentIds.Last(), preWeigh.PreWeighState));
        }

        [Fact]
        public void RefusedPanListStartsNothing()
        {
            // If the pan list is refused, the start action must not follow it.
            _tga.Refused.Add(new TGATransducerSetPanListForPreWeighCommand().Id);

            Assert.False(_transducer.PreWeigh.StartPreWeigh());
            Assert.DoesNotContain(DeviceActionKey.PreweighStart, SentIds);
        }

        [Fact]
        public void ChangedReferenceInputsAreSent()
        {
            // Setting a reference weight sends it at once; after the manual change the simulator
            // still holds the earlier auto value of 500.
            _transducer.WeightCal.AutoWeightParameters.AutoLowWeight = 500;
            Assert.Equal(500, _tga.ReferenceWeights.AutoLowWeight);

            _transducer.WeightCal.ManualWeightInput.ManualHighWeight = 1500;
            Assert.Equal((500.0, 1500.0), (_tga.ReferenceWeights.AutoLowWeight, _tga.ReferenceWeights.ManualHighWeight));
        }

        [Fact]
        public void WeightCalibrationStepsToCompletionAndReadsTheCalibrationBack()
        {
            var weightCal = _transducer.WeightCal;
            weightCal.ManualWeightInput.ManualLowWeight = 150;
            // Count of ids already sent, so only what StartWeightCal sends is compared.
            var ids = SentIds.Count;

            Assert.True(weightCal.StartWeightCal(WeightCalibrationModes.Manual));

            // Reference weights go out before the begin action.
            Assert.Equal(new[] { new TGATransducerSetReferenceWeightsCommand().Id, DeviceActionKey.BeginTransducerUserWeightCal }, SentIds.Skip(ids));
            Assert.Equal(WeightCalibrationModes.Manual, _tga.Received.Select(r => r.Item).OfType<TGATransducerStartWeightCalCommand>().Single().CalMode);
            // The first entry is the state straight after start, and each of the three continues
            // adds one more.
            var steps = new List<(WeightCalStep, WeightCalibrationStates)> { (weightCal.CurrentCalibrationPoint, _transducer.CurrentCalibrationState) };
            for (var i = 0; i < 3; i++)
            {
                Assert.True(weightCal.ContinueWeightCal());
                steps.Add((weightCal.CurrentCalibrationPoint, _transducer.CurrentCalibrationState));
            }

            Assert.Equal(WeightCalibrationModes.Manual, weightCal.CurrentCalMode);
            // Manual mode steps Empty, Lower, Upper, and the third continue completes at Upper.
            Assert.Equal(new[]
            {
                (WeightCalStep.Empty, WeightCalibrationStates.InProgress), (WeightCalStep.Lower, WeightCalibrationStates.InProgress),
                (WeightCalStep.Upper, WeightCalibrationStates.InProgress), (WeightCalStep.Upper, WeightCalibrationStates.CalibrationComplete)
            }, steps);
            // The applied calibration read back carries the mode and the low weight of 150 set
            // before start.
            Assert.Equal((WeightCalibrationModes.Manual, 150.0), (weightCal.AppliedCalibration.CalType, weightCal.AppliedCalibration.ManualLowWeight));
            // A continue after completion gives false.
            Assert.False(weightCal.ContinueWeightCal());
        }

        [Fact]
        public void WeightCalibrationIsCancelledAndRefusalsGiveFalse()
        {
            Assert.True(_transducer.WeightCal.StartWeightCal(WeightCalibrationModes.Auto));
            // Stopping through the transducer marks the calibration Cancelled; stopping through
            // the weight cal node sends the cancel action.
            Assert.True(_transducer.StopWeightCal());
            Assert.Equal(WeightCalibrationStates.Cancelled, _transducer.CurrentCalibrationState);
            Assert.True(_transducer.WeightCal.StopWeightCal());
            Assert.Equal(DeviceActionKey.CancelTransducerUserWeightCal, SentIds.Last());

            _tga.Refused.Add(DeviceActionKey.BeginTransducerUserWeightCal);
            // With the begin action refused, start gives false, and continue gives false as well.
            Assert.False(_transducer.WeightCal.StartWeightCal(WeightCalibrationModes.Auto));
            Assert.False(_transducer.WeightCal.ContinueWeightCal());
        }
    }
}
