/*
 * Checks what an unconnected TGAInstrument reports about itself: its names, signal ids and lists,
 * pan range, pan types and run checks. Each fact gets a fresh instance from the field initializer,
 * so no test here needs a link or depends on another test.
 */
using System.Linq;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Describing the instrument to the host, before any connection.</summary>
    public class DescribeInstrumentTests
    {
        private readonly TGAInstrument _instrument = new TGAInstrument();

        [Fact]
        public void NamesTypeSignalsAndPans()
        {
            Assert.Equal("Mercury TGA", _instrument.InstrumentTypeName);
            Assert.Equal("TGA", _instrument.GetInstrumentTypeUserString);
            Assert.Equal(MercuryInstrumentTypes.TGA, _instrument.GetInstrumentType);
            // Round trip: id 37 is turned into its name and that name back into 37, so the two
            // lookups must agree.
            Assert.Equal(37, _instrument.SignalNameToId(_instrument.SignalIdToName(37)));
            Assert.Equal(System.Enum.GetNames(typeof(TgaSignalIds)), _instrument.GetSupportedSignalNames());
            Assert.Equal(new[] { 37, 90, 104 }, new[] { _instrument.GetTemperatureEnum(), _instrument.GetControlTemperatureEnum(), _instrument.GetWeightEnum() });
            Assert.Equal("Weight", _instrument.GetSignalEnumToString(104));
            Assert.Equal((1, 25), (_instrument.MinPanNumber, _instrument.MaxPanNumber));
            Assert.Empty(_instrument.MfgSignals);
            Assert.Empty(_instrument.GetAccessoryBasedSignals());
            Assert.Equal(50f, _instrument.GetDefaultGdmFlow());
        }

        [Fact]
        public void RealTimeSignalsDependOnUserLevel()
        {
            var all = _instrument.GetRealTimeSignalList(ApplicationUserLevel.UserAuthorized);
            // Authorized users get every TgaSignalIds value in declaration order except 0 and 145,
            // and the Tempcon level on the next line must give the same sequence.
            Assert.Equal(System.Enum.GetValues(typeof(TgaSignalIds)).Cast<int>().Where(id => id != 0 && id != 145), all);
            Assert.Equal(all, _instrument.GetRealTimeSignalList(ApplicationUserLevel.Tempcon));
            // Unauthorized users get only these seven ids, and their order is checked too.
            Assert.Equal(new[] { 90, 104, 2, 3, 60, 4, 59 }, _instrument.GetRealTimeSignalList(ApplicationUserLevel.UserUnauthorized));
        }

        [Fact]
        public void PanTypesLeaveOutSealedAluminumWithoutPanPunch()
        {
            // Unconnected, the list holds seven types and leaves SealedAluminum out; the connected
            // simulator in PcuTests, which reports a pan punch, lists it.
            var panTypes = _instrument.PanTypesList.Select(p => p.PanType).ToList();
            Assert.Equal(7, panTypes.Count);
            Assert.DoesNotContain(MercuryPanTypesEnum.SealedAluminum, panTypes);
            Assert.Equal(MercuryPanTypesEnum.Platinum, _instrument.GetDefaultPanType().PanType);
            // The instrument id for a pan is its MercuryPanTypesEnum value as an int.
            Assert.Equal((int)MercuryPanTypesEnum.Alumina250uL, _instrument.MercuryPanToInstrumentId(_instrument.PanTypesList.Single(p => p.PanType == MercuryPanTypesEnum.Alumina250uL)));
        }

        [Fact]
        public void RunChecksAllowModesSegmentsAndPans()
        {
            // Each check passes back an empty reason string when it allows the run.
            Assert.True(_instrument.CanRunMode(MercuryTestMode.Standard, out var reason) && reason == "");
            Assert.True(_instrument.CanRunPanType(MercuryPanTypesEnum.Platinum, out reason) && reason == "");
            Assert.True(_instrument.CanRunSegment(new InstrumentMercuryTypes.Segments.MercuryRampSegment(), out reason) && reason == "");
        }
    }
}
