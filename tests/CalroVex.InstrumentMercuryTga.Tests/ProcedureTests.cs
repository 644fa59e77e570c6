/*
 * Builds each procedure type through GetProcedureOfType on an unconnected TGAInstrument and checks
 * the class, template, calibration flag, segments in order and signal section that come back. One
 * theory covers the table of types. Separate facts check that the temperature argument reaches the
 * segments, that MfcCurveData is empty and that an unsupported type throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.InstrumentMercuryTga.ProcedureClasses;
using CalroVex.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Building each procedure type.</summary>
    public class ProcedureTests
    {
        private readonly TGAInstrument _instrument = new TGAInstrument();

        /// <summary>
        /// Each row holds the requested type, the expected class name, its template type, whether
        /// it is a calibration, and its segment types in procedure order.
        /// </summary>
        public static IEnumerable<object[]> Procedures => new[]
        {
            new object[] { MercuryProcedureType.CustomProcedure, "TGAStandardCustomProcedure", MercuryProcedureType.TgaStandardCustom, false, new Type[0] },
            new object[] { MercuryProcedureType.HeatAndHoldProcedure, "TGAHeatHoldStandardProcedure", MercuryProcedureType.HeatHoldStandard, false, new[] { typeof(MercuryRampSegment), typeof(MercuryIsothermalSegment) } },
            new object[] { MercuryProcedureType.RampProcedure, "TGARampStandardProcedure", MercuryProcedureType.DynamicStandard, false, new[] { typeof(MercuryRampSegment) } },
            new object[] { MercuryProcedureType.IrBulbCheckProcedure, "TGAIRBulbCheckStandardProcedure", MercuryProcedureType.IRFurnaceCheck, false, new[] { typeof(MercuryEquilibrateSegment), typeof(MercuryDataOnOffSegment), typeof(MercuryIsothermalSegment), typeof(MercuryIRFurnaceBulbCheckSegment) } },
            new object[] { MercuryProcedureType.ISOTemperatureProcedure, "TGAStepwiseIsoStandardProcedure", MercuryProcedureType.StepwiseISOStandard, false, new[] { typeof(MercuryAbortSegment), typeof(MercuryRampSegment), typeof(MercuryAbortSegment), typeof(MercuryIsothermalSegment), typeof(MercuryRepeatUntilSegment) } },
            new object[] { MercuryProcedureType.CuriePointProcedure, "TGACuriePointStandardProcedure", MercuryProcedureType.CurieStandard, false, new[] { typeof(MercuryEquilibrateSegment), typeof(MercuryElectroMagnetSegment), typeof(MercuryRampSegment) } },
            new object[] { MercuryProcedureType.HiRes, "TGAHiResDynamicStandardProcedure", MercuryProcedureType.HiResDynamicStandard, false, new[] { typeof(MercuryHiResSegment) } },
            new object[] { MercuryProcedureType.ConstantHiRes, "TGAHiResConstantStandardProcedure", MercuryProcedureType.HiResConstantRateStandard, false, new[] { typeof(MercuryHiResSegment) } },
            new object[] { MercuryProcedureType.NickelCo2Calibration, "TGACalibrationCurieProcedure", MercuryProcedureType.TgaCurieCalibration, true, new[] { typeof(MercuryEquilibrateSegment), typeof(MercuryElectroMagnetSegment), typeof(MercuryRampSegment) } },
            new object[] { MercuryProcedureType.MagnetCalibration, "TGACalibrationMagnetProcedure", MercuryProcedureType.CalibrationMagnet, true, new[] { typeof(MercuryDataOnOffSegment), typeof(MercuryJumpSegment), typeof(MercuryIsothermalSegment), typeof(MercuryEquilibrateSegment), typeof(MercuryDataOnOffSegment), typeof(MercuryIsothermalSegment), typeof(MercuryDataOnOffSegment), typeof(MercuryJumpSegment), typeof(MercuryIsothermalSegment) } },
            new object[] { MercuryProcedureType.CalDtaCalibration, "TGADTACalibrationProcedure", MercuryProcedureType.TgaStandardTempCalibration, true, new[] { typeof(MercuryRampSegment) } },
            new object[] { MercuryProcedureType.MtgaTuningProcedure, "TGAModHiResProcedure", MercuryProcedureType.ModulatedHighResTGA, false, new[] { typeof(MercuryModulateTemperatureSegment), typeof(MercuryHiResSegment) } },
            new object[] { MercuryProcedureType.MtgaCalibration, "TGAModStandardProcedure", MercuryProcedureType.ModulatedTGAStandard, false, new[] { typeof(MercuryModulateTemperatureSegment), typeof(MercuryRampSegment) } },
        };

        [Theory]
        [MemberData(nameof(Procedures))]
        public void EachTypeGivesItsClassSegmentsAndSignals(MercuryProcedureType type, string className, MercuryProcedureType template, bool calibration, Type[] segments)
        {
            // The first number becomes the ramp's final temperature, as LimitsReachTheSegments
            // shows; the same 900 and 30 are used for every row.
            var procedure = _instrument.GetProcedureOfType(type, 900, 30);

            Assert.Equal(className, procedure.GetType().Name);
            Assert.Equal(template, procedure.TemplateType);
            Assert.Equal(calibration, procedure.IsCalibration);
            // Enumerating a procedure yields its segments, so the types are compared in order.
            Assert.Equal(segments, procedure.Select(s => s.GetType()));
            // Builds the expected signal section in the order it must come back: the effective
            // power pair for MagnetCalibration, the calibration signals for NickelCo2Calibration
            // and CalDtaCalibration, the fundamental list for every type, then the modulated
            // signals for the two MTGA types.
            var expected = new List<int>();
            if (type == MercuryProcedureType.MagnetCalibration) expected.AddRange(new[] { (int)TGASigMap.SIGNAL_EFFECTIVEPOWER, (int)TGASigMap.SIGNAL_EFFECTIVEPOWERREFERENCE });
            if (type == MercuryProcedureType.NickelCo2Calibration || type == MercuryProcedureType.CalDtaCalibration) expected.AddRange(TgaSignalLists.CalibrationSignals);
            expected.AddRange(TgaSignalLists.FundamentalList);
            if (type == MercuryProcedureType.MtgaTuningProcedure || type == MercuryProcedureType.MtgaCalibration) expected.AddRange(TgaSignalLists.ModulatedTGASignals);
            Assert.Equal(expected, procedure.SignalSection);
        }

        [Fact]
        public void LimitsReachTheSegments()
        {
            // A ramp procedure holds one ramp segment, whose final temperature is the 900 passed
            // in.
            var ramp = (MercuryRampSegment)_instrument.GetProcedureOfType(MercuryProcedureType.RampProcedure, 900, 30).Single();
            Assert.Equal(900, ramp.FinalTemperature);
            var iso = _instrument.GetProcedureOfType(MercuryProcedureType.ISOTemperatureProcedure, 700, 30);
            // For the stepwise iso procedure the temperature passed in, 700, becomes the
            // repeat-until threshold, and both abort segments watch the weight change signal.
            Assert.Equal(700, iso.OfType<MercuryRepeatUntilSegment>().Single().ThresholdTemperature);
            Assert.All(iso.OfType<MercuryAbortSegment>(), abort => Assert.Equal((uint)TGASigMap.SIGNAL_WEIGHTCHANGE, abort.SignalToMonitor));
        }

        [Fact]
        public void MfcCurveDataHasNoSignals()
        {
            // MfcCurveData is built with no segments and no signals.
            var procedure = _instrument.GetProcedureOfType(MercuryProcedureType.MfcCurveData, 900, 30);
            Assert.Empty(procedure);
            Assert.Empty(procedure.SignalSection);
        }

        [Fact]
        public void UnknownTypeThrows()
        {
            // TgaStandardCustom is a template type in the table, not a type this method builds, so
            // asking for it throws.
            Assert.Throws<UnknownProcedureTypeException>(() => _instrument.GetProcedureOfType(MercuryProcedureType.TgaStandardCustom, 900, 30));
        }
    }
}
