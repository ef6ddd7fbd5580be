// Stand-in for System.ServiceProcess.ServiceController, Windows service control (mono's throws on
// Linux): only what the settings console calls. The device service counts as Running while its
// "service" pipe answers, and as Stopped when nobody serves it.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : System.ComponentModel.Component
    {
        public ServiceController(string name)
        {
        }

        public ServiceControllerStatus Status
        {
            get
            {
                return PRIDEVIO.SiENativeImports.SieSendPipeRequest("service", "GET:REGISTERED", null) == 0
                    ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
        }
    }
}
