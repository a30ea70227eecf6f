namespace FenvoVel
{
    /// <summary>
    /// Pressure control type of a plan, stored in PubData.Param.ctrlType.
    /// </summary>
    public static class ControlValve
    {
        public const byte CT_FA = 0;    //差压阀
        public const byte CT_BENG = 1;  //泵
    }

    public static class SW_CMD_TYPE
    {
        /// <summary>
        /// Number of channels of the control board, passed as channelNum of SwitchDevChannel.
        /// </summary>
        public const int SW_CH = 32;
    }
}
