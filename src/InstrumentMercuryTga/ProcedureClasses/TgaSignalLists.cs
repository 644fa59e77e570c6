/*
 * Holds shared signal-number lists that procedures add into their signal sections, as the Curie
 * and DTA calibration procedures do with CalibrationSignals. The fundamental list names its
 * entries through TGASigMap, while the extended, modulated and calibration lists use raw numbers.
 * The custom and diagnostic lists start empty.
 */
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses
{
  /// <summary>
  /// This class provides global input for signal sections for all TGA procedures
  /// </summary>
  public static class TgaSignalLists
  {
    public static List<int> FundamentalList = new List<int> { (int) TGASigMap.SIGNAL_WEIGHTCHANGE, (int)TGASigMap.SIGNAL_SAMPLETEMPERATURE, (int)TGASigMap.SIGNAL_CURRENTISODURATION, (int)TGASigMap.SIGNAL_UI_AUTOZEROPASS,
        (int)TGASigMap.SIGNAL_SEGMENTNUMBER, (int)TGASigMap.SIGNAL_CURRENTISOSTATE, (int)TGASigMap.SIGNAL_TARGETTEMPERATURE, (int)TGASigMap.SIGNAL_COUNTALARMSTATUS, (int)TGASigMap.SIGNAL_CURIESTATE};

    /// <summary>
    /// These are public, non-readonly static fields, so any code can replace or modify a list, and
    /// every procedure that reads it afterwards sees the change.
    /// </summary>
    public static List<int> StandardCustomList = new List<int>();

    public static List<int> ExtendedList = new List<int> { 14, 54, 36, 35, 59 };

    public static List<int> DiagnosticSignals = new List<int>();

    public static List<int> ModulatedTGASignals = new List<int>{ 124, 102, 119,
     120, 115, 123, 125,
     91, 105, 116 };

    public static List<int> CalibrationSignals = new List<int>{ 35, 55, 135 };
  }
}
