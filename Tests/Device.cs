using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Tests
{
    /// <summary>
    /// What the phone's stand-ins said while a test acted (standard output of the managed ones,
    /// standard error of Coredll), and strokes drawn as lines.
    /// </summary>
    static class Device
    {
        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int open(string path, int flags, int mode);
        [DllImport("libc")] static extern int close(int fd);

        public static string Output(Action action)
        {
            string file = Path.GetTempFileName();
            StringWriter managed = new StringWriter();
            TextWriter console = Console.Out;
            int savedError = dup(2);
            int fd = open(file, 1 | 0x200, 0); // O_WRONLY | O_TRUNC
            dup2(fd, 2);
            close(fd);
            Console.SetOut(managed);
            try { action(); }
            finally
            {
                Console.SetOut(console);
                dup2(savedError, 2);
                close(savedError);
            }
            string said = managed + File.ReadAllText(file);
            File.Delete(file);
            return said;
        }

        /// <summary>
        /// A stroke from (x0, y0) to (x1, y1), 21 points, with a wobble of "wobble" pixels
        /// </summary>
        public static Point[] Line(int x0, int y0, int x1, int y1, int wobble = 0)
        {
            Point[] points = new Point[21];
            for (int i = 0; i <= 20; i++)
                points[i] = new Point(x0 + (x1 - x0) * i / 20 + (i % 2) * wobble, y0 + (y1 - y0) * i / 20 - (i % 2) * wobble);
            return points;
        }
    }
}
