using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpenTkMoleView;
using Xunit;

namespace MoleView.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartLoadsTheDefaultTrailsAndDrawsThem()
        {
            using (var d = new FormDriver())
            {
                Assert.Equal("Data size = 120\r\nLines number= 12\r\nClusters number= 3\r\n".Replace("\r\n", Environment.NewLine), d.Info);
                Assert.Equal("Lines", d.Control<TextBox>("textBoxVisualisaitonMode").Text);
                d.Frames(2, d.Pixel(0, 0));
                Bitmap frame = d.Form.GrabScreenshot();
                Assert.Equal(Color.FromArgb(0, 200, 255).ToArgb(), frame.GetPixel(d.GL.Width / 2, d.GL.Height / 2 - (int)(0.45 / 2 * d.GL.Height)).ToArgb());
            }
        }
    }
}
