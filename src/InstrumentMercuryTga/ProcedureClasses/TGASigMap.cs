namespace CalroVex.InstrumentMercuryTga.ProcedureClasses
{
  /// <summary>
  /// Signal ids the TGA procedures record or monitor, in the instrument's signal numbering.
  /// </summary>
  public enum TGASigMap
  {
    SIGNAL_SEGMENTNUMBER = 1,
    SIGNAL_WEIGHTCHANGE = 5,
    SIGNAL_CURRENTISODURATION = 6,
    SIGNAL_UI_AUTOZEROPASS = 7,
    SIGNAL_CURRENTISOSTATE = 8,
    SIGNAL_TARGETTEMPERATURE = 9,
    SIGNAL_COUNTALARMSTATUS = 10,
    SIGNAL_CURIESTATE = 11,
    SIGNAL_EFFECTIVEPOWER = 12,
    SIGNAL_EFFECTIVEPOWERREFERENCE = 13,
    SIGNAL_SAMPLETEMPERATURE = 37
  }
}
