using System;
using System.Diagnostics;
using System.Threading;
using CalroVex.Simulation;

namespace CalroVex.InstrumentMercuryTga.Tests
{
    /// <summary>Does the host's part: a TGAInstrument on a SimulatedTga link, connected.</summary>
    internal static class Host
    {
        public static TGAInstrument Connect(SimulatedTga tga)
        {
            var instrument = new TGAInstrument(tga);
            Assert.True(instrument.Connect());
            return instrument;
        }

        /// <summary>Waits for what the driver does on its own tasks.</summary>
        public static void WaitUntil(Func<bool> condition)
        {
            // Polls every 5 ms and fails the test after 10 seconds, so a driver that never reaches
            // the condition cannot hang the whole run.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out waiting for the driver");
                Thread.Sleep(5);
            }
        }
    }
}
