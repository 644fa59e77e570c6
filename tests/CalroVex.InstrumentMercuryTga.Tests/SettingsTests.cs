/*
 * Checks that TGAInstrumentSettings survives a round trip through a binary stream and that Clone
 * copies it.
 */
using System.Collections.Generic;
using System.IO;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>The driver's settings.</summary>
    public class SettingsTests
    {
        [Fact]
        public void WrittenToBinaryAndReadBack()
        {
            var settings = new TGAInstrumentSettings { AutoSamplerEnabled = false, Data = 42 };
            var stream = new MemoryStream();
            // The same number is passed to write and read, and the stream is rewound before
            // reading.
            settings.WriteToBinary(new BinaryWriter(stream), 1);
            stream.Position = 0;

            var read = new TGAInstrumentSettings();
            read.ReadFromBinary(new BinaryReader(stream), 1);

            Assert.False(read.AutoSamplerEnabled);
            Assert.Equal(42, read.Data);
        }

        [Fact]
        public void CloneCopiesAndNotifies()
        {
            var settings = new TGAInstrumentSettings { AutoSamplerEnabled = false, Data = 3 };
            var changed = new List<string>();
            // Subscribing after the initializer means only the later Data change is recorded, so
            // Clone must add no event to the original.
            settings.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            settings.Data = 4;

            var clone = (TGAInstrumentSettings)settings.Clone();

            Assert.Equal(new[] { "Data" }, changed);
            Assert.NotSame(settings, clone);
            // The copy is a separate object carrying the values set on the original.
            Assert.Equal((false, 4), (clone.AutoSamplerEnabled, clone.Data));
        }
    }
}
