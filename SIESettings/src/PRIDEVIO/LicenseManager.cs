/*
 * Reads the application's registration state and trial days, and submits a serial, by asking a
 * SieServiceCommunicator first and calling the RegInfo.dll exports when the service's reply is
 * unusable. Each public method builds a command string, reads one reply and decides from
 * substrings in that reply whether to trust it or fall back to the native call.
 */
using System;
using System.Runtime.InteropServices;

namespace PRIDEVIO
{
    class LicenseManager
    {
        #region CGI_relative_functions
        #region DLL_import
        [DllImport("RegInfo.dll", CharSet = CharSet.Auto)]
        private static extern Boolean AppIsRegistered();

        [DllImport("RegInfo.dll", CharSet = CharSet.Auto)]
        private static extern UInt32 AppRemainingDays();

        [DllImport("RegInfo.dll", CharSet = CharSet.Auto)]
        private static extern Boolean AppSetSerial(String serial);
        #endregion
        #endregion
        #region Static_Methods
        #region General
        /// <summary>
        /// pregleda dali e aplikacijata registrirana ili ne
        /// </summary>
        /// <returns> true - da e registrirana, false - vo slucaj deka e na trial</returns>
        public static Boolean GetAppRegistered()
        {
            string cmd = "GET:REGISTERED";
            SieServiceCommunicator myclnt = new SieServiceCommunicator();
            
            String reply = myclnt.GetReplyTo(cmd);
            // A reply that contains ERROR, or is empty, is answered by the native AppIsRegistered
            // instead; any other reply counts as registered only if it contains YES.
            if (reply.IndexOf("ERROR") != -1 || reply == null || reply.Length == 0)
            {
                return AppIsRegistered();
            }
            else
                if (reply.IndexOf("YES") != -1)
                {
                    return true;
                }
            return false;

        }

        /// <summary>
        /// go dava brojot na preostanati denovi
        /// </summary>
        /// <returns>broj na preostanati denovi</returns>
        public static UInt32 GetAppRemainingDays()
        {
            string cmd = "GET:DAYSREMAINING";
            SieServiceCommunicator myclnt = new SieServiceCommunicator();

            String reply = myclnt.GetReplyTo(cmd);
            // Falls back to the native count when the reply contains ERROR or is not a plain
            // unsigned number; for example a reply of "14" returns 14.
            if (reply.IndexOf("ERROR") != -1)
            {
                return AppRemainingDays();
            }
            else
            {
                try
                {
                    return Convert.ToUInt32(reply);
                }
                catch (FormatException)
                {
                    return AppRemainingDays();
                }
            }
        }

        /// <summary>
        /// go setira serijal za potvrduvanje deka aplikacijata e kupena
        /// </summary>
        public static Boolean SetAppSerial(String serial)
        {
            // The serial is appended to the command unchanged.
            string cmd = "PUT:SERIAL:"+serial;
            SieServiceCommunicator myclnt = new SieServiceCommunicator();

            String reply = myclnt.GetReplyTo(cmd);

            Boolean rez = false;
            // A reply containing OK counts as success; otherwise the native AppSetSerial decides
            // the result.
            if (reply.IndexOf("OK") == -1)
            {
                rez = AppSetSerial(serial);
            }
            else rez = true;

            return rez;
        }
        #endregion
        #endregion
    }
}
