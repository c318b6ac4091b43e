/*
 * Runs one WebServer over HTTP on port 18080 and expects an empty body without a bitmap, a JPEG of
 * the bitmap's size on any path, and failed requests after Stop.
 */
using System.Drawing;
using System.IO;
using System.Net;
using Xunit;

namespace InGameCam {
    public class WebServerTests {
        [Fact]
        public void ServesTheBitmapAsJpegUntilStopped() {
            WebServer server = new WebServer(18080);
            server.Start();
            WebClient client = new WebClient();
            // No bitmap has been assigned yet, so the body must be empty.
            Assert.Empty(client.DownloadData("http://localhost:18080/"));
            server.ServerBitmap = new Bitmap(40, 30);
            foreach (string path in new[] { "/", "/any/path" }) {
                Bitmap got = new Bitmap(new MemoryStream(client.DownloadData("http://localhost:18080" + path)));
                Assert.Equal(new Size(40, 30), got.Size);
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, got.RawFormat);
            }
            server.Stop();
            Assert.Throws<WebException>(() => client.DownloadData("http://localhost:18080/"));
        }
    }
}
