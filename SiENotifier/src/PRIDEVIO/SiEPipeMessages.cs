/*
 * Names the fixed strings used as pipe messages, one static read-only property per message kind,
 * each returning the same literal on every read.
 */
namespace PRIDEVIO
{
    class SiEPipeMessages
    {
        public static string SiEMessageDeviceChanged { get { return "sie_device_changed"; } }
        public static string SiEMessageTrial { get { return "sie_trial"; } }
        public static string SiEMessageTrialExpired { get { return "sie_trial_expired"; } }
        public static string SiEMessageTdApp { get { return "sie_td_app"; } }
        public static string SiEMessageTd { get { return "sie_device_td"; } }
      
    }
}
