/*
 * Serves the image file named by the second argument through WebServer on the port in the first,
 * until Enter is pressed.
 */
using System;
using System.Drawing;

namespace InGameCam {
    class Program {
        static void Main(string[] args) {
            WebServer server = new WebServer(int.Parse(args[0]));
            server.ServerBitmap = new Bitmap(args[1]);
            server.Start();
            Console.WriteLine("Serving " + args[1] + " on port " + args[0] + ", Enter stops it");
            Console.ReadLine();
            server.Stop();
        }
    }
}
