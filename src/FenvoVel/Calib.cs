namespace FenvoVel
{
    /// <summary>
    /// Calibration set points and raw readings loaded from a calibration database, for the
    /// pressure computation (Calc_LoadData / Calc_Press). Set points are held scaled by the
    /// CALIB_*_COEFF factors.
    /// </summary>
    public class Calib
    {
        public static readonly int CALIB_T_COEFF = PubData.CALIB_T_COEFF;
        public static readonly int CALIB_A_COEFF = PubData.CALIB_A_COEFF;
        public static readonly int CALIB_P_COEFF = PubData.CALIB_P_COEFF;
        public static readonly int CALIB_T_MAX_NUM = PubData.CALIB_TEMP_NUM;
        public static readonly int CALIB_A_MAX_NUM = PubData.CALIB_CURRENT_NUM;
        public static readonly int CALIB_P_MAX_NUM = PubData.CALIB_PRES_NUM;

        public class CalibDevice
        {
            public bool bValid;
            public int[] chipTemp = new int[CALIB_T_MAX_NUM];
            public int[,] realAoVal = new int[CALIB_T_MAX_NUM, CALIB_A_MAX_NUM];
            public int[] senTempAdc = new int[CALIB_T_MAX_NUM];
            public int[,] senPressAdc = new int[CALIB_T_MAX_NUM, CALIB_P_MAX_NUM];
            // One entry per row of the device's pressure test sheet.
            public double[] CPCPress = new double[CALIB_T_MAX_NUM * CALIB_P_MAX_NUM];
            public int[] testPressAdc = new int[CALIB_T_MAX_NUM * CALIB_P_MAX_NUM];
            public int[] testSenAdc = new int[CALIB_T_MAX_NUM * CALIB_P_MAX_NUM];
        }

        public int tempNum;
        public int aoNum;
        public int pressNum;
        public int deviceNum;
        public int[] calibTempVal = new int[CALIB_T_MAX_NUM];
        public int[] calibAoVal = new int[CALIB_A_MAX_NUM];
        public int[] calibPressVal = new int[CALIB_P_MAX_NUM];
        public CalibDevice[] mCalibData = new CalibDevice[PubData.DEVICE_MAX_NUM];

        public Calib()
        {
            for (int i = 0; i < mCalibData.Length; i++)
            {
                mCalibData[i] = new CalibDevice();
            }
        }
    }
}
