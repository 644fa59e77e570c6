// Stand-in for the host framework (CalroVex.ThermalResources): the pan-type display names.
namespace CalroVex.ThermalResources.Properties
{
    public static class Resources
    {
        public static string Platinum100ul => "Platinum 100 uL";
        public static string Aluminum => "Alumina";
        public static string Alumina100uL => "Alumina 100 uL";
        public static string Alumina250uL => "Alumina 250 uL";
        public static string Platinum50uL => "Platinum 50 uL";
        public static string PlatinumHT => "Platinum HT";
        public static string SealedAluminum => "Sealed Aluminum";
        public static string Other => "Other";
    }
}
