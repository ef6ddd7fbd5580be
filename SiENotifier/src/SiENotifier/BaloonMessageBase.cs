/*
 * Defines balloon-tip messages for a tray NotifyIcon, one subclass per event, each filling in the
 * icon, title and text and usually showing the tip for 5000 ms. Most texts come from
 * LanguagesManager under the "SiENotifier" section, and some insert
 * ProjectSettings.ApplicationName. MyParams carries event data and is read only by BMConnected and
 * BMTrialExpire; NullMessage shows nothing.
 */
using System;
using System.Windows.Forms;

namespace SiENotifier
{
    public abstract class BaloonMessageBase
    {
        public abstract void ShowMessage(ref NotifyIcon _ni, Object[] MyParams);
    }
    public class NullMessage : BaloonMessageBase
    {
           public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
        {
            
        }
     }

    public class BMConnected : BaloonMessageBase
    {
        public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
       {
            // Both entries must be boxed uint; a boxed int or any other type makes the unboxing
            // cast throw InvalidCastException.
            uint MonitoringState = (uint)MyParams[0];
            uint TrustedDeviceCount = (uint)MyParams[1];
            // The balloon appears only when MonitoringState is exactly 1 and no trusted devices
            // are counted. For example, (1, 0) shows it, while (1, 2) or (0, 0) returns at once.
            if (MonitoringState != 1 || TrustedDeviceCount > 0)
                return;
            Languages.LanguagesManager LM = Languages.LanguagesManager.GetInstance();
            _ni.BalloonTipIcon = ToolTipIcon.Error;
            _ni.BalloonTipText = LM.Translate("SiENotifier","DeviceConnectedText");
            _ni.BalloonTipTitle = LM.Translate("SiENotifier", "DeviceConnectedTitle");
            _ni.ShowBalloonTip(5000);
        }
    }

    public class BMPanicMode : BaloonMessageBase
    {
        public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
        {
            Languages.LanguagesManager LM = Languages.LanguagesManager.GetInstance();
            _ni.BalloonTipIcon = ToolTipIcon.Error;
            _ni.BalloonTipText = string.Format(LM.Translate("SiENotifier", "PanicModeText"), PRIDEVIO.ProjectSettings.ApplicationName);
            _ni.BalloonTipTitle = LM.Translate("SiENotifier", "PanicModeTitle");
            _ni.ShowBalloonTip(5000);
        }
    }
    public class BMNeedReboot : BaloonMessageBase
    {
        public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
        {
            _ni.BalloonTipIcon = ToolTipIcon.Error;
            // This text and title are fixed English strings, not looked up through
            // LanguagesManager.
            _ni.BalloonTipText = PRIDEVIO.ProjectSettings.ApplicationName  +" detected that you need to restart your system fo the latest device rights to be applied.";
            _ni.BalloonTipTitle = "Restart needed";
            _ni.ShowBalloonTip(5000);
        }
    }

    public class BMDisconnected : BaloonMessageBase
    {
        public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
        {
            Languages.LanguagesManager LM = Languages.LanguagesManager.GetInstance();
            _ni.BalloonTipIcon = ToolTipIcon.Error;
            _ni.BalloonTipText = LM.Translate("SiENotifier", "DeviceDisconnectedText");
            _ni.BalloonTipTitle = LM.Translate("SiENotifier", "DeviceDisconnectedTitle");
            _ni.ShowBalloonTip(5000);
        }
    }

    public class BMTrustedDevice : BaloonMessageBase
    {
        public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
        {
            Languages.LanguagesManager LM = Languages.LanguagesManager.GetInstance();
            _ni.BalloonTipIcon = ToolTipIcon.Error;
            _ni.BalloonTipText = LM.Translate("SiENotifier", "TrustedDeviceText");
            _ni.BalloonTipTitle = LM.Translate("SiENotifier", "TrustedDeviceTitle");
            // If only the title translated, it is copied into the text, and the balloon is shown
            // only when both end up non-empty. For example, text "" with title "Trusted" shows
            // "Trusted" in both places, while an empty title shows nothing.
            if (_ni.BalloonTipText.Length == 0)
            {
                if (_ni.BalloonTipTitle.Length != 0)
                    _ni.BalloonTipText = _ni.BalloonTipTitle;
            }

            if (_ni.BalloonTipText.Length != 0 && _ni.BalloonTipTitle.Length != 0)
            {
                _ni.ShowBalloonTip(5000);
            }
        }
    }

    public class BMTrialExpired : BaloonMessageBase
    {
        public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
        {
            Languages.LanguagesManager LM = Languages.LanguagesManager.GetInstance();
            _ni.BalloonTipIcon = ToolTipIcon.Error;
            _ni.BalloonTipText = string.Format(LM.Translate("SiENotifier", "TrialExpiredMessage"), PRIDEVIO.ProjectSettings.ApplicationName);
            _ni.BalloonTipTitle = LM.Translate("SiENotifier", "TrialTitle");
            _ni.ShowBalloonTip(5000);
        }
    }

    public class BMTrialExpire : BaloonMessageBase
    {
        public override void ShowMessage(ref NotifyIcon _ni, Object[] MyParams)
        {
            // Throttles the reminder to once per 6 hours: one shown at 09:00 allows the next at
            // 15:00. A Tag that is not a DateTime counts as never shown.
            TimeSpan TimeToExpire = TimeSpan.FromHours(6);
            DateTime LastMessageTime;
            try
            {
                LastMessageTime = (DateTime)_ni.Tag;
            }
            catch (Exception)
            {
                LastMessageTime = DateTime.MinValue;
            }
            if (LastMessageTime.Add(TimeToExpire) <= DateTime.Now)
            {
                // The timestamp is stored before TrialDays is checked, so even a zero-day call
                // that shows nothing restarts the 6-hour window.
                _ni.Tag = DateTime.Now;
                uint TrialDays = 0;
                try
                {
                    // MyParams[0] is read through its text form, so 3 or "3" gives 3. Null,
                    // negative or non-numeric values throw and fall back to 0.
                    TrialDays = Convert.ToUInt32(MyParams[0].ToString());
                }
                catch (Exception)
                {
                    TrialDays = 0;
                }
                Languages.LanguagesManager LM = Languages.LanguagesManager.GetInstance();
                string s = LM.Translate("SiENotifier", "TrialDaysWord");
                // Only exactly one day uses the singular word; 0 and 2 or more use the plural.
                if (TrialDays == 1)
                    s = LM.Translate("SiENotifier", "TrialDayWord");
                _ni.BalloonTipIcon = ToolTipIcon.Info;
                // The day count fills the TrialMessage format, then a space and the day word are
                // appended. For example, 3 days gives the formatted message, a space and the
                // plural word.
                _ni.BalloonTipText = string.Format(LM.Translate("SiENotifier", "TrialMessage"), TrialDays) + " " + s;
                _ni.BalloonTipTitle = LM.Translate("SiENotifier", "TrialTitle");
                // With 0 days, whether real or from a failed parse, the balloon fields are set but
                // nothing is shown.
                if(TrialDays > 0)
                    _ni.ShowBalloonTip(5000);
            }
        }
    }

}
