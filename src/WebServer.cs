/*
 * Answers every HTTP request on the given port with the current bitmap encoded as JPEG. Start
 * opens the listener and queues one asynchronous accept, and each callback answers its request
 * before queuing the next, so requests are handled one after another. The bitmap is set from
 * outside and read on the callback's thread. Stop aborts the listener, ending the chain.
 */
using System;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;

namespace InGameCam {
    class WebServer {
        public WebServer(int thePort) {
            if (!HttpListener.IsSupported)
                throw new HttpListenerException(0,"You need Windows XP Service Pack 2 or Windows Server 2003 to use the Webserver");
            m_Server = new HttpListener();
            m_ServerBitmap = null;
            //listen on all wildcard interfaces
            m_Server.Prefixes.Add("http://*:" + thePort.ToString() + "/");
        }

        public void Start() {
            m_Server.Start();
            // The instance is passed as state and read back from the result in the callback.
            m_Server.BeginGetContext(new AsyncCallback(onReceiveConnection), this);
        }

        public void Stop() {
            // A pending accept then ends with an exception, which the callback catches.
            m_Server.Abort();
        }

        public Bitmap ServerBitmap {
            set {
                m_ServerBitmap = value;
            }
        }

        private void onReceiveConnection(IAsyncResult result) {
            WebServer svr = (WebServer) result.AsyncState;
            HttpListenerContext context;
            try {
                context = svr.m_Server.EndGetContext(result);
            } catch (Exception e) {
                Debug.WriteLine(e.Message);
                return;
            }
            HttpListenerResponse response = context.Response;
            Stream output = response.OutputStream;
            try {
                // Without a bitmap the response is closed with an empty body.
                if (svr.m_ServerBitmap != null)
                    svr.m_ServerBitmap.Save(output, ImageFormat.Jpeg);
                output.Close();
            } catch (Exception e) {
                Debug.WriteLine(e.Message);
                response.Abort();
            }
            try {
                // Queues the next accept; after Stop this throws, and the chain ends here.
                svr.m_Server.BeginGetContext(new AsyncCallback(onReceiveConnection), this);
            } catch (ObjectDisposedException e) {
                Debug.WriteLine(e.Message);
            }
        }

        private HttpListener m_Server;
        private Bitmap m_ServerBitmap;

    }
}
