// Stand-in for the host framework (CalroVex.InstrumentSupport): the host's enumerations.
namespace CalroVex.InstrumentSupport
{
    public enum ApplicationUserLevel { Undefined, UserUnauthorized, UserAuthorized, ServiceUnauthorized, ServiceAuthorized, Tempcon }

    public enum CalibrationTypes { TemperaturePrimary, RoomTemperature, DtaCalibration, MagnetCalibration }

    public enum MercuryNodeRole { Cortex, PCU, Transducer, AutoSampler, GDM, BlendingGDM }

    public enum MercuryInstrumentTypes { TGA }

    public enum MercuryExothermDirectionEnum { Unknown, Up, Down }

    public enum MercuryProgressMode { Idle, Running, Taring, PreWeighing, WeightCalibrating }

    public enum MercuryTestMode { Standard }

    public enum MercurySolenoidState { Closed, Open }

    public enum MercurySourceTwoGasType { None, Nitrogen, Air }

    public enum WeightCalibrationStates { Idle, InProgress, CalibrationComplete, Cancelled }

    public enum MercuryProcedureType
    {
        CustomProcedure, HeatAndHoldProcedure, RampProcedure, IrBulbCheckProcedure, ISOTemperatureProcedure,
        CuriePointProcedure, HiRes, ConstantHiRes, NickelCo2Calibration, MagnetCalibration, CalDtaCalibration,
        MtgaTuningProcedure, MtgaCalibration, MfcCurveData,
        TgaStandardCustom, HeatHoldStandard, DynamicStandard, IRFurnaceCheck, StepwiseISOStandard, CurieStandard,
        HiResDynamicStandard, HiResConstantRateStandard, TgaCurieCalibration, CalibrationMagnet,
        TgaStandardTempCalibration, ModulatedHighResTGA, ModulatedTGAStandard, TgaStandardTempVerification,
        TemperatureVerification
    }
}
