namespace PRIDEVIO
{
    /// <summary>
    /// Fixed names of the pipe messages. Each property always returns the same literal, so a change
    /// here must be matched wherever these strings are received.
    /// </summary>
    class SiEPipeMessages
    {
        /// <summary>
        /// device changed message
        /// </summary>
        public static string SiEMessageDeviceChanged
        {
            get
            {
                return "sie_device_changed";
            }
        }
        /// <summary>
        /// trial message
        /// </summary>
        public static string SiEMessageTrial
        {
            get
            {
                return "sie_trial";
            }
        }
        /// <summary>
        /// expired trial message
        /// </summary>
        public static string SiEMessageTrialExpired
        {
            get
            {
                return "sie_trial_expired";
            }
        }
        /// <summary>
        /// td edit application message
        /// </summary>
        public static string SiEMessageTdApp
        {
            get
            {
                return "sie_td_app";
            }
        }
        /// <summary>
        /// td device message
        /// </summary>
        public static string SiEMessageTd
        {
            get
            {
                return "sie_device_td";
            }
        }
    }
}
