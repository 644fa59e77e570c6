// Stand-in for the host framework (CalroVex.InstrumentSupport.TrayAndPans): pan types.
namespace CalroVex.InstrumentSupport.TrayAndPans
{
    /// <summary>Pan types as the instrument numbers them (not contiguous).</summary>
    public enum MercuryPanTypesEnum
    {
        Pan = 0,
        Platinum = 1,
        Alumina = 2,
        SealedAluminum = 4,
        Platinum50uL = 5,
        PlatinumHT = 6,
        Alumina100uL = 7,
        Alumina250uL = 8,
        Other1 = 20
    }

    public class MercuryPanType
    {
        public MercuryPanType(MercuryPanTypesEnum panType, string name)
        {
            PanType = panType;
            Name = name;
        }

        public MercuryPanTypesEnum PanType { get; }
        public string Name { get; }
    }
}
