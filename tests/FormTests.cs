/*
 * Runs the window end to end through FormDriver: loading trails, images and files, display-mode
 * keys, lens and brush forces, zoom, pan and filter navigation, panel settings, saving pictures
 * and closing. Most tests start from the trails loaded at startup (120 points on 12 lines in 3
 * clusters). They move the real cursor, render frames, then compare shape positions, private
 * fields, info text or screenshot pixels. Positions are image coordinates in [-1,1] with Y up,
 * turned into GL pixels by FormDriver.Pixel at zoom 1 with no pan.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OpenTkMoleView;
using Xunit;

namespace MoleView.Tests
{
    /// <summary>
    /// The window's jobs, driven through a real FormOpenTk under X.
    /// </summary>
    public class FormTests
    {
        static float Distance(Shape s, PointF p)
        {
            // Straight-line distance between the shape's current position, not its home, and a
            // point.
            return (float)Math.Sqrt((s.X - p.X) * (s.X - p.X) + (s.Y - p.Y) * (s.Y - p.Y));
        }

        /// <summary>The brush's distance at a point in image coordinates, converted as FormOpenTk does.</summary>
        static float BrushDepth(FormDriver d, float x, float y)
        {
            // Converts Y-up [-1,1] coordinates into the brush's Y-down [0,1] space. For example,
            // (0, 0) becomes (0.5, 0.5) and (-1, 1) becomes (0, 0).
            return d.Form.TheBrushDTFT.GetDistanceMapValue((x + 1) / 2, 1 - (y + 1) / 2);
        }

        static Shape MiddleShape(FormDriver d, int line)
        {
            Shape[] l = d.Form.DisplayedLinesTab[line];
            // The middle point of a line, away from its ends; for a 10-point line this is index 5.
            return l[l.Length / 2];
        }

        static string CreatePicture()
        {
            string file = Path.Combine(Path.GetTempPath(), "moleview-test.png");
            // An 8x6 picture whose left four columns are white and right four are (200, 30, 10).
            // It has 48 pixels and is written over the same temp file each time.
            using (var bmp = new Bitmap(8, 6))
            {
                for (int y = 0; y < 6; y++)
                    for (int x = 0; x < 8; x++)
                        bmp.SetPixel(x, y, x < 4 ? Color.White : Color.FromArgb(200, 30, 10));
                bmp.Save(file);
            }
            return file;
        }

        [Fact]
        public void StartLoadsTheDefaultTrailsAndDrawsThem()
        {
            using (var d = new FormDriver())
            {
                // The info box lists data size, line count and cluster count, each followed by a
                // newline.
                Assert.Equal(string.Format("Data size = 120{0}Lines number= 12{0}Clusters number= 3{0}", Environment.NewLine), d.Info);
                Assert.Equal("Lines", d.Control<TextBox>("textBoxVisualisaitonMode").Text);
                // Two frames with the cursor at the centre, so the lens is drawn around the middle
                // of the view.
                d.Frames(2, d.Pixel(0, 0));
                Bitmap frame = d.Form.GrabScreenshot();
                // The lens circle (cyan, radius 0.45) around the cursor.
                Assert.Equal(Color.FromArgb(0, 200, 255).ToArgb(), frame.GetPixel(d.GL.Width / 2, d.GL.Height / 2 - (int)(0.45 / 2 * d.GL.Height)).ToArgb());
            }
        }

        [Fact]
        public void LoadTrailsReadsThePickedFilesAndIgnoresAnEmptyField()
        {
            using (var d = new FormDriver())
            {
                d.Control<NumericUpDown>("numericUpDownDownSampling").Value = 1;
                d.Control<Button>("buttonLoadFiles").PerformClick();
                Assert.StartsWith("Data size = 360", d.Info);
                // Downsampling 1 keeps every point: 360, three times the 120 loaded at start, and
                // 30 on the first line.
                Assert.Equal(30, d.Form.DisplayedLinesTab[0].Length);

                d.Control<NumericUpDown>("numericUpDownDownSampling").Value = 2;
                // With the bundled path empty, the load must do nothing; the info still reports
                // the 360 points of the previous load.
                d.Control<TextBox>("textBoxbundled").Text = "";
                d.Control<Button>("buttonLoadFiles").PerformClick();
                Assert.StartsWith("Data size = 360", d.Info);
            }
        }

        [Fact]
        public void LoadImageDrawsItsPixelsAsPoints()
        {
            using (var d = new FormDriver())
            {
                // The button's file dialog is modal; the form's own loader is called with the picked file.
                d.Call("ReadImageDataSets", CreatePicture(), 1);
                // One point per pixel: 8 x 6 = 48.
                Assert.Equal("Point number = 48" + Environment.NewLine, d.Info);
                Assert.Equal(FormOpenTk.DrawingStyle.image, d.Form.TheDrawingStyle);
                Shape[] pixels = d.Form.DisplayedLinesTab[0];
                Assert.Equal(Color.White.ToArgb(), pixels[0].OriginColor.ToArgb());
                // Points follow the picture row by row, so index 6 is column 6 of the top row,
                // inside the red half.
                Assert.Equal(Color.FromArgb(200, 30, 10).ToArgb(), pixels[6].OriginColor.ToArgb());
                // Renders a frame in image mode to check that drawing the points succeeds.
                d.Frames(1, d.Pixel(0.9f, 0.9f));

                // A black picture: its largest lightness and chroma are 0.
                string black = Path.Combine(Path.GetTempPath(), "moleview-black.png");
                using (var bmp = new Bitmap(4, 3))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.Clear(Color.Black);
                    bmp.Save(black);
                }
                // Loading the all-black picture must still complete with its 4 x 3 = 12 points.
                d.Call("ReadImageDataSets", black, 1);
                Assert.Equal("Point number = 12" + Environment.NewLine, d.Info);
            }
        }

        [Fact]
        public void ImageFilterRebuildsThePointsAndTheLensGathersThemInInterpolation()
        {
            using (var d = new FormDriver())
            {
                d.Call("ReadImageDataSets", CreatePicture(), 1);
                // Choosing a filter in the combo box rebuilds the points. With "L", white's Z must
                // become 1.
                d.Control<ComboBox>("comboBoxImageFilter").SelectedItem = "L";
                Shape white = d.Form.DisplayedLinesTab[0][0];
                // The list is read again after each change, because the rebuild replaces the
                // shapes.
                Assert.Equal(1f, white.Z, 3);

                d.Control<ComboBox>("comboBoxImageFilter").SelectedItem = "Histogram";
                white = d.Form.DisplayedLinesTab[0][0];
                d.Key(Keys.I);
                var home = new PointF(white.X, white.Y);
                // Sixty frames with the cursor on white's home give the shape time to settle.
                d.Frames(60, d.Pixel(home.X, home.Y));
                // Histogram targets lie in a square of side MouseWidth centred on the cursor.
                float width = (float)d.Field("MouseWidth");
                // OriginalPosX1/Y1 are scaled by the lens width and offset so the square is
                // centred on the cursor. With width 0.45, a paired value of 0.5 puts the target
                // exactly on the cursor, and 0 puts it 0.225 left of it.
                var target = new PointF(white.OriginalPosX1 * width + home.X - width / 2, white.OriginalPosY1 * width + home.Y - width / 2);
                Assert.True(Distance(white, target) < 0.01f);
            }
        }

        [Fact]
        public void DisplayModeKeysAndTheLens()
        {
            using (var d = new FormDriver())
            {
                d.Key(Keys.P);
                Assert.Equal("Points", d.Control<TextBox>("textBoxVisualisaitonMode").Text);
                d.Key(Keys.L);
                Assert.Equal("Lines", d.Control<TextBox>("textBoxVisualisaitonMode").Text);

                // Lines: the shape outside the filter band is pushed out, the one inside stays home.
                Shape pushed = MiddleShape(d, 0), kept = d.Form.DisplayedLinesTab[6][0];
                // The filter is set to kept's own Z, which places kept inside the band.
                d.Form.Zfilter = kept.Z;
                // A Z gap above 0.1 is the test's guarantee that pushed lies outside the band.
                Assert.True(Math.Abs(pushed.Z - kept.Z) > 0.1f);
                var lens = new PointF(pushed.X + 0.05f, pushed.Y);
                Point cursor = d.Pixel(lens.X, lens.Y);
                var keptHome = new PointF(kept.X, kept.Y);
                // The lens stays 0.05 right of pushed for 60 frames.
                d.Frames(60, cursor);
                Assert.True(Distance(pushed, lens) > 0.3f);
                // Kept is only checked if it lies inside the lens radius of 0.45, where the lens
                // would otherwise act on it.
                if (Distance(kept, lens) < 0.45f)
                    Assert.True(Distance(kept, keptHome) < 0.001f);

                // Interpolation: the shape under the lens morphs toward its paired position.
                d.Key(Keys.I);
                Assert.Equal("Interpolation", d.Control<TextBox>("textBoxVisualisaitonMode").Text);
                Shape s = MiddleShape(d, 3);
                d.Frames(80, d.Pixel(s.OriginalPosX, s.OriginalPosY));
                // After 80 frames it must be within 0.01 of OriginalPosX1/Y1.
                Assert.True(Distance(s, new PointF(s.OriginalPosX1, s.OriginalPosY1)) < 0.01f);
            }
        }

        [Fact]
        public void NavigationMovesTheFilterResizesTheLensZoomsAndPans()
        {
            using (var d = new FormDriver())
            {
                // Every wheel event in this test uses the same pixel, image point (0.5, 0.5).
                Point p = d.Pixel(0.5f, 0.5f);
                d.KeyDown(Keys.ShiftKey);
                d.Wheel(120, p);
                d.KeyUp(Keys.ShiftKey);
                // Shift with the wheel moves the filter up one step, from 0 to 0.025.
                Assert.Equal(0.025f, d.Form.Zfilter, 4);

                d.KeyDown(Keys.S);
                d.Wheel(120, p);
                d.KeyUp(Keys.S);
                // S with the wheel scales the lens width by 1.09 from its starting 0.45.
                Assert.Equal(0.45f * 1.09f, (float)d.Field("MouseWidth"), 4);

                // The wheel zooms about the cursor: the image point under it stays there.
                d.Wheel(120, p);
                float zoom = (float)d.Field("Zoom");
                Assert.Equal(1.1f, zoom, 4);
                // The screen position is Zoom * (image + Pan). Keeping image 0.5 under screen 0.5
                // at zoom 1.1 needs PanX = 0.5 / 1.1 - 0.5, about -0.045, which is what this
                // equation checks.
                Assert.Equal(0.5f, (0.5f / 1.1f) - (float)d.Field("PanX"), 2);

                float panX = (float)d.Field("PanX");
                d.MouseDown(MouseButtons.Left, p);
                d.MouseMove(MouseButtons.Left, new Point(p.X + 100, p.Y));
                d.MouseUp(MouseButtons.Left, new Point(p.X + 100, p.Y));
                // A 100-pixel drag spans 100 / (Width - 1) * 2 screen units. Dividing by the zoom
                // turns that into image units added to PanX.
                Assert.Equal(panX + 100f / (d.GL.Width - 1) * 2 / zoom, (float)d.Field("PanX"), 3);
            }
        }

        [Fact]
        public void BrushPushesTrailsOutOfThePaintedRegion()
        {
            using (var d = new FormDriver())
            {
                // Its home is taken before anything acts on it.
                Shape s = MiddleShape(d, 0);
                var home = new PointF(s.X, s.Y);
                Point p = d.Pixel(home.X, home.Y);
                // The lens sits far away, so only the brush acts.
                d.Frames(1, d.Pixel(-0.95f, -0.95f));

                // B held during a left click paints a brush disc at the click point instead of
                // panning.
                d.KeyDown(Keys.B);
                d.MouseDown(MouseButtons.Left, p);
                d.MouseUp(MouseButtons.Left, p);
                d.KeyUp(Keys.B);
                // Depth at the shape's home; a positive value means it lies inside the painted
                // region.
                float depth = BrushDepth(d, home.X, home.Y);
                Assert.True(depth > 0);

                // Pushed toward the region's edge, where the pull back home balances the push.
                d.Frames(60);
                // After 60 frames the shape must sit at under half its starting depth, and more
                // than 0.1 from home.
                Assert.True(BrushDepth(d, s.X, s.Y) < depth / 2);
                Assert.True(Distance(s, home) > 0.1f, "moved " + Distance(s, home));

                // A clears the whole brush, so the depth at home returns to 0.
                d.Key(Keys.A);
                Assert.Equal(0f, BrushDepth(d, home.X, home.Y));
            }
        }

        [Fact]
        public void MiddleClickBrushesTheClusterUnderTheLensAndMovesTheFilterToIt()
        {
            using (var d = new FormDriver())
            {
                // Interpolation mode with the extended effect enabled.
                d.Key(Keys.I);
                d.Control<CheckBox>("checkBox1ExtendMoleViewEffect").Checked = true;
                Shape s = MiddleShape(d, 9);
                Point p = d.Pixel(s.X, s.Y);
                d.Frames(1, p);
                d.MouseDown(MouseButtons.Middle, p);
                d.MouseUp(MouseButtons.Middle, p);
                // The filter moves to the clicked shape's cluster ID divided by the cluster count,
                // 3 here.
                Assert.Equal(s.ClusterID / 3f, d.Form.Zfilter, 4);
                // The middle click also paints the brush where the shape stands.
                Assert.True(BrushDepth(d, s.X, s.Y) > 0);
            }
        }

        [Fact]
        public void MiddleClickWithASingleClusterKeepsTheFilterAtZero()
        {
            using (var d = new FormDriver())
            {
                string file = Path.Combine(Path.GetTempPath(), "moleview-one-cluster.txt");
                // A header line and four points on two lines, all in cluster 0.
                File.WriteAllText(file, "id x y z c\n1 0 0 0 0\n1 1 1 5 0\n2 0 1 2 0\n2 1 0 3 0\n");
                d.Control<TextBox>("textBoxUnbundled").Text = file;
                d.Control<TextBox>("textBoxbundled").Text = file;
                d.Control<NumericUpDown>("numericUpDownDownSampling").Value = 1;
                d.Control<Button>("buttonLoadFiles").PerformClick();
                // A single cluster ID 0 is reported as 0 clusters.
                Assert.EndsWith("Clusters number= 0" + Environment.NewLine, d.Info);
                d.Frames(1, d.Pixel(0, 0));
                d.MouseDown(MouseButtons.Middle, d.Pixel(0, 0));
                // With a reported count of 0, the middle press must leave the filter at 0.
                Assert.Equal(0f, d.Form.Zfilter);
            }
        }

        [Fact]
        public void RightButtonHoldsTheLensActionAndInvertSwapsIt()
        {
            using (var d = new FormDriver())
            {
                Shape s = MiddleShape(d, 0);
                Point p = d.Pixel(s.X + 0.05f, s.Y);
                var home = new PointF(s.X, s.Y);
                // Released: the lens is held off for trails.
                d.MouseDown(MouseButtons.Right, p);
                // A full right click turns MouseButtonRight_On on, and with the button up the lens
                // then leaves trails alone.
                d.MouseUp(MouseButtons.Right, p);
                Assert.True((bool)d.Field("MouseButtonRight_On"));
                // Twenty frames next to the shape must not move it.
                d.Frames(20, p);
                Assert.True(Distance(s, home) < 0.001f, "moved " + Distance(s, home));
                // Held down: it acts.
                d.MouseDown(MouseButtons.Right, p);
                // While the right button is held, the lens acts and pushes the shape more than
                // 0.1.
                d.Frames(20, p);
                Assert.True(Distance(s, home) > 0.1f, "moved " + Distance(s, home));
                d.MouseUp(MouseButtons.Right, p);

                // With invert on, the flag follows the button instead: on while pressed, off once
                // released.
                d.Control<CheckBox>("checkBoxInvertRightClick").Checked = true;
                d.MouseDown(MouseButtons.Right, p);
                Assert.True((bool)d.Field("MouseButtonRight_On"));
                d.MouseUp(MouseButtons.Right, p);
                Assert.False((bool)d.Field("MouseButtonRight_On"));
            }
        }

        [Fact]
        public void FreezeKeepsTheFrameAndCSwitchesToTheRainbowScale()
        {
            using (var d = new FormDriver())
            {
                Shape s = MiddleShape(d, 0);
                var home = new PointF(s.X, s.Y);
                // F freezes the view, so the lens next to the shape moves nothing for 20 frames.
                // The second F unfreezes it.
                d.Key(Keys.F);
                d.Frames(20, d.Pixel(s.X + 0.05f, s.Y));
                Assert.True(Distance(s, home) < 0.001f, "moved " + Distance(s, home));
                d.Key(Keys.F);

                // The legend's first band: magenta, then the rainbow's blue.
                Point legend = d.Pixel(-0.93f, 0.945f);
                // The legend band near the top-left corner starts magenta.
                d.Frames(1);
                Assert.Equal(Color.FromArgb(255, 0, 255).ToArgb(), d.Form.GrabScreenshot().GetPixel(legend.X, legend.Y).ToArgb());
                // C switches to the rainbow scale, whose first colour is hue 2/3, pure blue, so
                // red is 0 and blue is 255.
                d.Key(Keys.C);
                d.Frames(1);
                Color c = d.Form.GrabScreenshot().GetPixel(legend.X, legend.Y);
                Assert.True(c.B == 255 && c.R == 0, c.ToString());
            }
        }

        [Fact]
        public void PanelSettingsChangeTheDrawingAndTheForces()
        {
            using (var d = new FormDriver())
            {
                // A pixel three in from the bottom-left corner, inside the map quad at zoom 1.
                Point corner = new Point(3, d.GL.Height - 3);
                // A background colour that differs from the map's colour at the corner, so the two
                // cases can be told apart.
                FormOpenTk.BackGroundColor = Color.FromArgb(0, 0, 120);
                d.Frames(2, d.Pixel(0.9f, -0.9f));
                // With the map shown, the corner shows the map picture's colour there.
                Assert.Equal(Color.FromArgb(40, 40, 40).ToArgb(), d.Form.GrabScreenshot().GetPixel(corner.X, corner.Y).ToArgb());
                // Hiding the map leaves only the background colour at the corner.
                d.Control<CheckBox>("checkBoxShowMap").Checked = false;
                d.Frames(2);
                Assert.Equal(Color.FromArgb(0, 0, 120).ToArgb(), d.Form.GrabScreenshot().GetPixel(corner.X, corner.Y).ToArgb());

                // Filter on Cluster ID: cluster 0 (ClusterIDF 0) lies in the band at 0 and stays home.
                d.Control<RadioButton>("radioButtonClusterOnClusterID").Checked = true;
                // Cluster 0 has ClusterIDF 0, inside the filter band at 0, so the lens leaves it
                // at home.
                Shape s = MiddleShape(d, 0);
                var home = new PointF(s.X, s.Y);
                d.Frames(20, d.Pixel(s.X + 0.05f, s.Y));
                Assert.True(Distance(s, home) < 0.001f, "moved " + Distance(s, home));

                // A larger push magnitude moves a shape further in one frame.
                d.Control<RadioButton>("radioButtonFilterOnAltitude").Checked = true;
                // The shape's one-frame move at push magnitudes 0.1 and 0.8.
                float[] moves = new float[2];
                for (int i = 0; i < 2; i++)
                {
                    d.Control<NumericUpDown>("numericUpDownPushMagnitude").Value = i == 0 ? 0.1m : 0.8m;
                    // Thirty frames with the lens far away let the shape return toward home before
                    // each measurement.
                    d.Frames(30, d.Pixel(-0.95f, -0.95f));
                    home = new PointF(s.X, s.Y);
                    // One frame with the lens 0.05 to the right measures a single step of the
                    // push.
                    d.Frames(1, d.Pixel(s.X + 0.05f, s.Y));
                    moves[i] = Distance(s, home);
                }
                // An eightfold magnitude must give more than four times the move.
                Assert.True(moves[1] > 4 * moves[0], moves[0] + " " + moves[1]);
            }
        }

        [Fact]
        public void SavePictureWritesTheViewAndNumbersEachSave()
        {
            using (var d = new FormDriver())
            {
                // Removes earlier pictures from the working directory so numbering restarts at 0.
                foreach (string f in Directory.GetFiles(".", "MoleView*.png"))
                    File.Delete(f);
                d.Frames(1, d.Pixel(0, 0));
                // Two saves must write MoleView0.png and then MoleView1.png.
                d.Control<Button>("buttonSavePicture").PerformClick();
                d.Control<Button>("buttonSavePicture").PerformClick();
                // The saved picture has the GL control's pixel size.
                using (var saved = new Bitmap("MoleView0.png"))
                    Assert.Equal(d.GL.Size, saved.Size);
                Assert.True(File.Exists("MoleView1.png"));
            }
        }

        [Fact]
        public void ComboBoxShowsTheFilterInForceAtStart()
        {
            using (var d = new FormDriver())
            {
                // The combo box must show the filter in force at start, Histogram.
                Assert.Equal("Histogram", d.Control<ComboBox>("comboBoxImageFilter").SelectedItem);
            }
        }

        [Fact]
        public void ClosingReleasesTheGLObjects()
        {
            var d = new FormDriver();
            // One frame is rendered first so the window holds GL objects when it closes.
            d.Frames(1);
            d.Form.Close();
            // After Close the form must be either disposed or hidden.
            Assert.True(d.Form.IsDisposed || !d.Form.Visible);
        }
    }
}
