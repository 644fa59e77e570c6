// Stand-in for the host framework (CalroVex.InstrumentMercury.Constants / .DataModel): balance and tare data.
namespace CalroVex.InstrumentMercury.Constants
{
    public enum BalanceStates { Open, Closed }
}

namespace CalroVex.InstrumentMercury.DataModel
{
    using CalroVex.InstrumentSupport.TrayAndPans;

    public enum MercurySensorLocation { Tray, Sample, Reference }

    public enum TareSequenceStates { Idle, Taring, Complete, Cancelled }

    /// <summary>One tray location as the tare sequence sees it.</summary>
    public class MercuryTareStatusItem
    {
        public uint TrayLocation { get; set; }
        public MercuryPanTypesEnum PanType { get; set; }
        public MercurySensorLocation SensorLocation { get; set; }
        public bool SelectForTare { get; set; }
        public float TareWeight { get; set; }

        public void Set(MercuryTareStatusItem other)
        {
            TrayLocation = other.TrayLocation;
            PanType = other.PanType;
            SensorLocation = other.SensorLocation;
            SelectForTare = other.SelectForTare;
            TareWeight = other.TareWeight;
        }
    }
}
