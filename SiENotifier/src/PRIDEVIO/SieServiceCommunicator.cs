/*
 * Sends a request string through the native pipe call to the "service" or "notifier" endpoint and
 * returns the reply. The reply arrives in chunks through a callback that appends each chunk to
 * m_buf. Both methods clear and reuse that one buffer, so an instance must not run two requests at
 * once.
 */
using System.Text;
using System.Runtime.InteropServices;


namespace PRIDEVIO
{
    class SieServiceCommunicator
    {
        public string GetReplyTo(string request)
        {
            m_buf.Remove(0, m_buf.Length);
            System.Runtime.InteropServices.GCHandle callbackLifetime;
            SiENativeImports.ProcessRelpyDelegate callback = new SiENativeImports.ProcessRelpyDelegate(GetReplyFromService);
            // The GCHandle keeps the callback delegate from being collected while native code may
            // still call it.
            callbackLifetime = System.Runtime.InteropServices.GCHandle.Alloc(callback);
            SiENativeImports.SieSendPipeRequest("service", request, callback);
            callbackLifetime.Free();
            return m_buf.ToString();
        }

        private void GetReplyFromService(string replyChunk, int charCount)
        {
            m_buf.Append(replyChunk);
        }

        public string SendMessageToNotifier(string request)
        {
            m_buf.Remove(0, m_buf.Length);
            System.Runtime.InteropServices.GCHandle callbackLifetime;
            SiENativeImports.ProcessRelpyDelegate callback = new SiENativeImports.ProcessRelpyDelegate(GetReplyFromService);
            callbackLifetime = System.Runtime.InteropServices.GCHandle.Alloc(callback);
            SiENativeImports.SieSendPipeRequest("notifier", request, callback);
            callbackLifetime.Free();
            return m_buf.ToString();
        }

        private StringBuilder m_buf = new StringBuilder();
    }
}
