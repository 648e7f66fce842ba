using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MainSolution {

    /// <summary>
    /// Spectrum waterfall: each AddData puts a new line at the top and scrolls the older ones down.
    /// The colour goes from blue (GlobalVar.MinValControlWaterfall) to red (MaxValControlWaterfall).
    /// AddData runs on the measurement thread, painting on the UI thread: the pixel buffer is locked.
    /// </summary>
    public class EvrivexWaterfall : UserControl
    {
        #region Variables
        private static readonly Color[] Palette = BuildPalette();
        private readonly object sync = new object();
        private int[] pixels = new int[0];      // ARGB, row 0 = latest sweep
        private int bufWidth, bufHeight;
        #endregion

        public EvrivexWaterfall()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            DoubleBuffered = true;
            ResetBuffer();
        }

        #region Data
        /// <summary>
        /// Adds one line from the first len points of data, spread over the control's width.
        /// </summary>
        public void AddData(double[] data, int len)
        {
            lock (sync)
            {
                if (bufWidth == 0 || bufHeight == 0 || len <= 0) return;
                Array.Copy(pixels, 0, pixels, bufWidth, bufWidth * (bufHeight - 1));
                for (int x = 0; x < bufWidth; x++)
                    pixels[x] = ColorFromLevel(data[(int)((long)x * len / bufWidth)]).ToArgb();
            }
        }

        /// <summary>
        /// Level -> colour between MinValControlWaterfall and MaxValControlWaterfall; outside it, the end colours.
        /// </summary>
        internal static Color ColorFromLevel(double level)
        {
            double min = GlobalVar.MinValControlWaterfall, max = GlobalVar.MaxValControlWaterfall;
            double t = (level - min) / (max - min);
            if (!(t > 0)) t = 0;
            if (t > 1) t = 1;
            return Palette[(int)(t * (Palette.Length - 1))];
        }

        private static Color[] BuildPalette()
        {
            Color[] stops = { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red };
            Color[] pal = new Color[256];
            for (int i = 0; i < pal.Length; i++)
            {
                double p = (double)i / (pal.Length - 1) * (stops.Length - 1);
                int s = Math.Min((int)p, stops.Length - 2);
                double f = p - s;
                Color a = stops[s], b = stops[s + 1];
                pal[i] = Color.FromArgb((int)(a.R + (b.R - a.R) * f), (int)(a.G + (b.G - a.G) * f), (int)(a.B + (b.B - a.B) * f));
            }
            return pal;
        }
        #endregion

        #region Drawing
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResetBuffer();
            Invalidate();
        }

        // history restarts at the new size
        private void ResetBuffer()
        {
            lock (sync)
            {
                bufWidth = Math.Max(0, ClientSize.Width);
                bufHeight = Math.Max(0, ClientSize.Height);
                pixels = new int[bufWidth * bufHeight];
                int black = Color.Black.ToArgb();
                for (int i = 0; i < pixels.Length; i++) pixels[i] = black;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                lock (sync)
                {
                    if (bufWidth == 0 || bufHeight == 0) return;
                    using (Bitmap bmp = new Bitmap(bufWidth, bufHeight, PixelFormat.Format32bppArgb))
                    {
                        BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bufWidth, bufHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                        for (int y = 0; y < bufHeight; y++)
                            Marshal.Copy(pixels, y * bufWidth, bd.Scan0 + y * bd.Stride, bufWidth);
                        bmp.UnlockBits(bd);
                        e.Graphics.DrawImageUnscaled(bmp, 0, 0);
                    }
                }
            }
            catch (Exception)
            {
                // a drawing error leaves this frame as it is; the next paint draws again
            }
        }
        #endregion
    }
}
