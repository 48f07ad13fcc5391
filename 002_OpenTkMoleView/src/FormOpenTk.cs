/*
 * Shows point data as coloured trails or image pixels in an OpenGL control, and moves the points
 * each frame under spring-like forces. Each point is pulled toward a rest position, pushed out of
 * a circular lens around the mouse, and pushed away from a painted brush. Form1_Load sets the GL
 * state and builds the data, VBO, shader, map and font. After that, each Idle or Paint event calls
 * Render. Render runs DoInterpolation/DoActiveTest or DoMouseMagnifier on every Shape, writes its
 * position and colour into VBOData, uploads the buffer and draws the overlays. Mouse and key
 * handlers only change shared fields such as Zoom, PanX/PanY, MouseWidth, Zfilter and the brush,
 * and the next frame reads them. VBOData must be reallocated after each InitVBO, because the
 * index-list builder sets pointNumber.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using Point = System.Drawing.Point;
using OpenTkMoleView.Images;


namespace OpenTkMoleView
{

    public partial class FormOpenTk : Form
    {
        #region Attributs

        /// <summary>
        /// Lines and Points push points out of the lens (DoMouseMagnifier); Interpolation pulls
        /// them toward their second position (DoInterpolation). The value is also passed to
        /// MyVBO.DrawVBO.
        /// </summary>
        public enum DisplayModes
        {
            Points,
            Lines,
            Interpolation
        };

        /// <summary>
        /// Render uses trails, DataCube and Squares for neighbour-aware trail colouring, and image
        /// for per-pixel colouring. The loaders set it: ReadDataSets sets trails, CreateImageShape
        /// sets image and ReadDataCube sets DataCube.
        /// </summary>
        public enum DrawingStyle
        {
            trails,
            image,
            DataCube,
            Squares
        }

        /// <summary>
        /// Chooses which ImageData field CreateImageShape stores as each pixel's Z. L, H, R, G and
        /// B pick the field of the same name. Histogram uses HistoLY as Z and the histogram
        /// coordinates as targets.
        /// </summary>
        public enum ImageFiltering
        {
            L,
            H,
            R,
            G,
            B,
            Histogram
        }


        /// <summary>
        /// Besides building the shapes, DoInterpolation and DrawMoleViewCircle use this to pick
        /// between the square histogram layout and the rotating polar layout.
        /// </summary>
        public ImageFiltering TheImageFiltering = ImageFiltering.Histogram;


        /// <summary>
        /// Half-width of the band around Zfilter in StepFilter. With Zfilter 0.5, shapes with a z
        /// strictly between 0.4 and 0.6 get a ratio of 0 and are not pushed.
        /// </summary>
        public float Zmargin = 0.1f;
        /// <summary>
        /// Step used by the wheel to change Zfilter, and the size of one legend or arc segment in
        /// value units. At 0.025, the range [0,1] is about 40 segments.
        /// </summary>
        public float Zinc = 0.025f;

        DisplayModes TheDisplayMode = DisplayModes.Lines;


        #endregion
        #region FormMethodes
  

        /// <summary>
        /// The GL control is built in code after the designer controls, with a 32-bit colour
        /// buffer, 24-bit depth, 8-bit stencil and 4 samples.
        /// </summary>
        public FormOpenTk()
        {
            InitializeComponent();
            GLControl = new OpenTK.GLControl(new OpenTK.Graphics.GraphicsMode(32, 24, 8, 4));

            Controls.Add(GLControl);
            GLControl.Location = new Point(0, 0);
            // Sized to the whole form at first. Setting the size raises Resize, which shrinks the
            // control to a square.
            GLControl.Size = new Size(Width, Height);
            GLControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            GLControl.Paint += new PaintEventHandler(GLControl_Paint);
            GLControl.Resize += new EventHandler(GLControl_Resize);
            GLControl.MouseMove += new MouseEventHandler(GLControl_MouseMove);
            GLControl.MouseUp += new MouseEventHandler(GLControl_MouseUp);
            GLControl.MouseDown += new MouseEventHandler(GLControl_MouseDown);
            GLControl.MouseWheel += new MouseEventHandler(GLcontrol_MouseWheel);
            GLControl.KeyDown += new KeyEventHandler(GLControl_KeyDown);
            GLControl.KeyUp += new KeyEventHandler(GLControl_KeyUp);

        }

        /// <summary>
        /// Resize the GLControl making it automatically having a square format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void GLControl_Resize(object sender, EventArgs e)
        {
            // Squares the control to the smaller side: a 1276×986 control becomes 986×986. The
            // viewport therefore maps [-1,1] equally on both axes and circles stay round.
            OpenTK.GLControl myGLControl = sender as OpenTK.GLControl;

            int minInitSize = Math.Min(myGLControl.Width, myGLControl.Height);

            Size clientSize = myGLControl.ClientSize;


            if (clientSize.Height == 0)
                myGLControl.ClientSize = new System.Drawing.Size(
                      myGLControl.ClientSize.Width, 1);

            myGLControl.Width = minInitSize;
            myGLControl.Height = minInitSize;
            GL.Viewport(0, 0, minInitSize, minInitSize);
            // Each resize replaces the brush with a new one at the full control size, so any
            // painted brush and its distance map are lost. Form1_Load later replaces it with a
            // quarter-size one.
            TheBrushDTFT = new BrushDTFT(myGLControl.Width, myGLControl.Height);
        }

        protected override void OnClosing(CancelEventArgs e)
        {

            // Unhooked before release so that no Idle-driven Render can touch the shader or VBO
            // after ReleaseAll frees them.
            Application.Idle -= Application_Idle;

            ReleaseAll();

            base.OnClosing(e);
        }

        void Application_Idle(object sender, EventArgs e)
        {
            // One frame is drawn per idle event, and idle events keep coming while no window
            // messages are waiting. This gives continuous animation without a timer. (Under Mono,
            // GLControl.IsIdle stays true while messages wait, so a loop on it never returns.)
            // FPS counts these frames until timerFPS resets it every second.
            if (GLControl.IsIdle)
            {

                Render();
            }
        }

        /// <summary>
        /// With the designer's 1000 ms interval, the count that Render accumulates between ticks is
        /// frames per second. It is shown in the title and then zeroed.
        /// </summary>
        private void timerFPS_Tick(object sender, EventArgs e)
        {
            this.Text = "MoleView: Alex Martin 2011"+" ("+FPS+" Fps )";
            FPS = 0;

        }
        /// <summary>
        /// Change the alpha value of unselected trails
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trackBarAlpha_Scroll(object sender, EventArgs e)
        {
            // The trackbar spans 0..255. The value becomes the default alpha for trail colours and
            // the in-lens alpha for image pixels.
            Alpha = trackBarAlpha.Value;
        }
        /// <summary>
        /// Enable or disable MoleView effet local action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox1OnlyLocalMouseAction_CheckedChanged(object sender, EventArgs e)
        {
            // When true, DoActiveTest runs in interpolation mode and marks lines and clusters
            // touched by the lens.
            LocalMouseAction = checkBox1ExtendMoleViewEffect.Checked;
        }
        /// <summary>
        /// Disable MoleView effect outside the area of interaction
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxDisableMoleViewAction_CheckedChanged(object sender, EventArgs e)
        {
            // Read by DoInterpolation: when true, points inside the lens are not pulled, and only
            // active-cluster points outside it are.
            DisableMoleViewAction = checkBoxDisableMoleViewAction.Checked;
        }

        /// <summary>
        /// Only the reference changes: the VBO and VBOData are not rebuilt. Both arrays therefore
        /// need the same number of lines and points, which ReadDataSets gives by building them from
        /// the same two files.
        /// </summary>
        private void checkBoxInvertBundleUnbundled_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxInvertBundleUnbundled.Checked)
            {
                DisplayedLinesTab = LinesTab_UnBundledBundled;
            }
            else
            {
                DisplayedLinesTab = LinesTab_BundledUnBundled;
            }
        }
        #endregion
        #region Shortcuts

        private void GLControl_KeyDown(object sender, KeyEventArgs e)
        {

            //Freeze the current animation
            if (e.KeyCode == Keys.F)
            {
                // While frozen, Render returns at once, so no point moves and FPS stays at zero.
                IsFreezed = !IsFreezed;
            }
            //brush management
            if (e.KeyCode == Keys.A)
                TheBrushDTFT.ClearBrush();
            // B and E are held keys: their flags stay true until KeyUp. MouseMove paints or erases
            // only while a mouse button is also down.
            if (e.KeyCode == Keys.B)
                IsBrushKeyPressed = true;
            if (e.KeyCode == Keys.E)
                IsErazeBrushPressed = true;
            //get the ctrl key state
            if (e.KeyCode == Keys.ShiftKey)
                IsCtrlPressed = true;
            //get the size key state
            if (e.KeyCode == Keys.S)
                IsSizeKeyPressed = true;

            //switch display mode to point mode
            if (e.KeyCode == Keys.P)
                TheDisplayMode = DisplayModes.Points;
            //switch display mode to lines mode
            if (e.KeyCode == Keys.L)
                TheDisplayMode = DisplayModes.Lines;
            //switch display mode to interpolation mode
            if (e.KeyCode == Keys.I)
                TheDisplayMode = DisplayModes.Interpolation;

            // Switches GetColor between the rainbow lookup and the magenta-to-green ramp. This
            // affects trails, the legend and the filter arc together.
            if (e.KeyCode == Keys.C)
                UseRainbowScale = !UseRainbowScale;

            //Update the text info
            textBoxVisualisaitonMode.Text = TheDisplayMode.ToString();
        }

        private void GLControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ShiftKey)
                IsCtrlPressed = false;
            if (e.KeyCode == Keys.S)
                IsSizeKeyPressed = false;
            if (e.KeyCode == Keys.B)
                IsBrushKeyPressed=false;
            if (e.KeyCode == Keys.E)
                IsErazeBrushPressed = false;
        }

        #endregion
        #region OpenGLMethodes

        private void GLControl_Paint(object sender, PaintEventArgs e)
        {
            Render();
        }


        /// <summary>
        /// Render the scene with OpenTK and OpenGL
        /// </summary>
        void Render()
        {
            // Returns before any GL call, FPS count or force step, so nothing is drawn and no
            // point moves while frozen.
            if (IsFreezed) return;

            // Grows by 0.01 per frame and caps at 1, so it takes 100 frames to go from 0 to 1.
            // Mouse down and up reset it. With StaggedAnimation on, shapes whose ClusterIDF
            // exceeds it are held still.
            AnimStageIndex += 0.01f;
            if (AnimStageIndex > 1) AnimStageIndex = 1;

            FPS++;
            // Makes the control's context current before any GL call of this frame.
            GLControl.MakeCurrent();

            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.StencilBufferBit | ClearBufferMask.DepthBufferBit);

            // The cursor is converted from client pixels to [-1,1] GL coordinates and then through
            // zoom and pan into image coordinates, which is the space the shapes live in.
            System.Drawing.PointF MouseScreenPos = GetOpenTKMousePostion(GetLocalMousePos());
            System.Drawing.PointF MouseImagePos = GetImageCoordinates(MouseScreenPos.X, MouseScreenPos.Y);

            //Reset the active line of shapes when interpolation mode
            if (TheDisplayMode == DisplayModes.Interpolation&&ActiveLineOfShapes!=null)
            {
                for (int i = 0; i < ActiveLineOfShapes.Length; i++)
                {
                    ActiveLineOfShapes[i] = false;
                }
                //Set the active cluster tab to false
                for (int i = 0; i < ActiveClusters.Length; i++)
                {
                    ActiveClusters[i] = false;
                }
            }
            //Add a shape and a color in the VBO
            int shapesIndex = 0;
            // shapesIndex runs over all lines in array order. This matches the consecutive vertex
            // numbering that CreateIndexList assumes.
            for (int i = 0; i < DisplayedLinesTab.GetLength(0); i++)
            {
                for (int j = 0; j < DisplayedLinesTab[i].Length; j++)
                {
                    Shape shape = DisplayedLinesTab[i][j];
                    //Test active line for each point
                    if (TheDisplayMode == DisplayModes.Interpolation)
                    {
                        // DoActiveTest runs before DoInterpolation for the same point, so a point
                        // that lies inside the lens already counts as active when its own force is
                        // computed.
                        if (LocalMouseAction)
                        {
                            DoActiveTest(shape, MouseImagePos,i);
                        }
                        //Compute interpolation if TheDisplayMode is set to interpolation
                        DoInterpolation(shape, MouseImagePos, i);


                    }
                    else
                    {
                        // In Points and Lines modes the lens pushes points away instead of pulling
                        // them to a second position.
                        DoMouseMagnifier(shape, MouseImagePos);
                    }



                    //if the display drawing style is trails we have to retrieve the previous and next position in this shape line
                    if (TheDrawingStyle == DrawingStyle.trails || TheDrawingStyle==DrawingStyle.DataCube|| TheDrawingStyle==DrawingStyle.Squares)
                    {
                        Shape nextShape=null;
                        Shape prevShape=null;
                        // The first and last points of a line get a null neighbour.
                        // SetVertexColorTrails then reuses the point's own displacement for that
                        // side.
                        if(j<DisplayedLinesTab[i].Length-1)
                        {
                            nextShape=DisplayedLinesTab[i][j+1];
                        }
                        if(j>0)
                        {
                            prevShape=DisplayedLinesTab[i][j-1];
                        }
                        //We use the same color for this shape
                        SetVertexColorTrails(shape,nextShape, prevShape, shapesIndex, i, Alpha, MouseImagePos);
                    }
                    else 
                    {
                        SetVertexColorImage(shape, shapesIndex,i, Alpha, MouseImagePos);
                    }
                    shapesIndex++;//increment number of displayed points
                }


            }


            // Set after this frame's Clear, so a new background colour shows from the next frame
            // on.
            GL.ClearColor(BackGroundColor);
            MyShader.SetPanAndZoom(PanX, PanY, Zoom);

            // Drawn first, so the brush, trails and lens are blended over the map.
            if (ShowMap)
                TheMap.Draw(Zoom, PanX, PanY);
            //Draw the brush
            TheBrushDTFT.Draw(-1f, -1f, 2f, 2f);

            //Update VBO content
            MyVBO.UpdateVBO(VBOData);
            // Face culling is on for the buffer draw and off for the lens and legend, so those
            // immediate-mode quads show whatever their winding. Form1_Load turns culling on at the
            // start.
            GL.Enable(EnableCap.CullFace);
            MyVBO.DrawVBO(TheDisplayMode,TheDrawingStyle);

            //Draw the MoleView circle and mouse interaction
            GL.Disable(EnableCap.CullFace);
            DrawMoleViewCircle(MouseImagePos, MouseWidth);

            DrawLegend();

            GLControl.SwapBuffers();
        }

        /// <summary>
        /// Set the color of the displayed shape for the image drawing style
        /// </summary>
        /// <param name="item"></param>
        /// <param name="indexe"></param>
        /// <param name="indexShape"></param>
        /// <param name="defaultAlpha"></param>
        /// <param name="Ms"></param>
        private void SetVertexColorImage(Shape item, int indexe, int indexShape, float defaultAlpha, PointF Ms)
        {
            // Distance from the pixel to the lens centre, in image units. Inside the lens the
            // pixel takes the trackbar alpha; outside it is opaque. The colour always comes from
            // the source pixel, whatever the filter.
            float magnitude = (float)(Math.Sqrt((item.X - Ms.X) * (item.X - Ms.X) + (item.Y - Ms.Y) * (item.Y - Ms.Y)));

            VBOData[indexe].Position.X = item.X;
            VBOData[indexe].Position.Y = item.Y;

            if (magnitude <= MouseWidth)
            {
                VBOData[indexe].A = (byte)defaultAlpha;
            }
            else
                VBOData[indexe].A = 255;

            VBOData[indexe].R = item.OriginColor.R;
            VBOData[indexe].G = item.OriginColor.G;
            VBOData[indexe].B = item.OriginColor.B;
        }
        /// <summary>
        /// Set the color of the displayed shape for the Trails drawing style
        /// </summary>
        /// <param name="item"></param>
        /// <param name="nextItem">Next point in shape line, can be null</param>
        /// <param name="prevItem">Previous point in shape line, can be null</param>
        /// <param name="indexe"></param>
        /// <param name="indexShape"></param>
        /// <param name="defaultAlpha"></param>
        /// <param name="Ms"></param>
        private void SetVertexColorTrails(Shape item, Shape nextItem, Shape prevItem, int indexe, int indexShape, float defaultAlpha, PointF Ms)
        {
            // Starts from the trackbar alpha. Outside interpolation mode it fades by how far the
            // point, or either neighbour, has moved from its rest position.
            float newAlpha = defaultAlpha;
            //Alpha value falloff according to MoleView displacement
            if (TheDisplayMode != DisplayModes.Interpolation)
            {
                // Squared displacement. The larger of the point's and its neighbours' values is
                // used, so both ends of a moved segment fade alike.
                float movingDistance = (item.X - item.OriginalPosX) * (item.X - item.OriginalPosX) + (item.Y - item.OriginalPosY) * (item.Y - item.OriginalPosY);
                float movingDistanceNeigh1 = movingDistance;
                float movingDistanceNeigh2 = movingDistance;
                if (nextItem != null)
                    movingDistanceNeigh1 = (nextItem.X - nextItem.OriginalPosX) * (nextItem.X - nextItem.OriginalPosX) +
                                          (nextItem.Y - nextItem.OriginalPosY) * (nextItem.Y - nextItem.OriginalPosY);
                if (prevItem != null)
                    movingDistanceNeigh2 = (prevItem.X - prevItem.OriginalPosX) * (prevItem.X - prevItem.OriginalPosX) +
                                          (prevItem.Y - prevItem.OriginalPosY) * (prevItem.Y - prevItem.OriginalPosY);

                movingDistance = Math.Max(movingDistance, movingDistanceNeigh1);
                movingDistance = Math.Max(movingDistance, movingDistanceNeigh2);
                //Remove alpha falloff for the data cube
                if (TheDrawingStyle != DrawingStyle.DataCube)
                    newAlpha = defaultAlpha - movingDistance / (MouseWidth * MouseWidth) * 4 * defaultAlpha;
                if (newAlpha < 0)
                    newAlpha = 0;
            }
            //Trail position
            VBOData[indexe].Position.X = item.X;
            VBOData[indexe].Position.Y = item.Y;
            //Computing Trail color
            System.Drawing.Color c = GetColorShape(item, (int)newAlpha, indexShape);
            
            
            // With de-saturation on, points outside the lens on inactive lines are turned grey by
            // averaging the channels. For example, (255,0,255) becomes 170 on all three.
            if (UseHue)
            {
                float magnitude = (float)(Math.Sqrt((item.X - Ms.X) * (item.X - Ms.X) + (item.Y - Ms.Y) * (item.Y - Ms.Y)));

                if (magnitude > MouseWidth && !ActiveLineOfShapes[indexShape])
                {
                    int ch = (c.R + c.G + c.B) / 3;

                    VBOData[indexe].A = c.A;

                    VBOData[indexe].R = (byte)ch;
                    VBOData[indexe].G = (byte)ch;
                    VBOData[indexe].B = (byte)ch;
                }
                else
                {
                    VBOData[indexe].A = c.A;
                    VBOData[indexe].R = c.R;
                    VBOData[indexe].G = c.G;
                    VBOData[indexe].B = c.B;

                }

            }
            else
            {
                VBOData[indexe].A = c.A;
                VBOData[indexe].R = c.R;
                VBOData[indexe].G = c.G;
                VBOData[indexe].B = c.B;
            }
            // Squares dims colours by cluster: luminosity runs from 0.5 at ClusterIDF 0 to 1 at
            // ClusterIDF 1. At 0.5 the factor is 0.75, so R 200 becomes 150.
            if(TheDrawingStyle==DrawingStyle.Squares)
            {
                float luminosity =( item.ClusterIDF*0.5f)+0.5f;
                VBOData[indexe].R = (byte)(luminosity*VBOData[indexe].R);
                VBOData[indexe].G = (byte)(luminosity * VBOData[indexe].G);
                VBOData[indexe].B = (byte)(luminosity * VBOData[indexe].B);
            }

        }

        /// <summary>
        /// Draws a vertical colour bar at the top left of the screen, from (-0.95, 0.95) and 0.4
        /// units downward, with value labels. Every corner goes through GetImageCoordinates, so the
        /// bar stays fixed on screen under pan and zoom.
        /// </summary>
        private void DrawLegend()
        {
            GL.Begin(BeginMode.Quads);
            PointF pf;

            float x = -0.95f;
            float y = 0.95f;

            float sizeX = 0.04f;

            float sizeFilter = -0.4f;
            // One quad per Zinc step of value. Each quad spans values i to i+Zinc, and both edges
            // use the colour of i.
            for (float i = 0; i < 1 - Zinc; i += Zinc)
            {
                GL.Color4(GetColor(255, i));
                pf = GetImageCoordinates(x, y + i * sizeFilter);
                GL.Vertex2(pf.X, pf.Y);

                pf = GetImageCoordinates(x + sizeX, y + i * sizeFilter);
                GL.Vertex2(pf.X, pf.Y);

                pf = GetImageCoordinates(x + sizeX, y + (i + Zinc) * sizeFilter);
                GL.Vertex2(pf.X, pf.Y);

                pf = GetImageCoordinates(x, y + (i + Zinc) * sizeFilter);
                GL.Vertex2(pf.X, pf.Y);

            }
            GL.End();
            // A label every 2·Zinc of value, which is 0.05 at the default. Text scale is divided
            // by Zoom so labels keep their on-screen size, and the negative y scale flips the
            // glyphs upright.
            for (float i = 0; i < 1 + Zinc; i += Zinc * 2)
            {
                pf = GetImageCoordinates(x + sizeX, y + i * sizeFilter + 0.025f);
                TheFont.drawString(pf.X, pf.Y, i.ToString("0.00"), 0.001f / Zoom, -0.001f / Zoom, 0);
            }



        }

        /// <summary>
        /// Draws the lens outline, a coloured band showing the active filter range or the image-hue
        /// ring, and the mode and range text.
        /// </summary>
        private void DrawMoleViewCircle(System.Drawing.PointF center, float radius)
        {
            GL.LineWidth(3);


            int nbr_pts = 50;
            // Half-thickness of the band: 2% of the radius, but at least 0.01. A radius of 0.45
            // gives 0.009, so 0.01 is used.
            float shift = Math.Max(0.01f, radius * 0.02f);



            float angle = 0;

            GL.Begin(BeginMode.LineStrip);
            DrawCircle(center, radius, nbr_pts, 0, (float)Math.PI * 2);
            GL.End();

            PointF start;
            PointF end;

            start = new PointF(0, 0);
            end = new PointF(0, 0);

            // The range shown is the StepFilter band, clipped to [0,1]. Zinc is taken off the top
            // because each arc quad covers i to i+Zinc. With Zfilter 0.5, this shows 0.40 - 0.575.
            float minFilter = Math.Max(Zfilter - Zmargin, 0);
            float maxFilter = Math.Min(Zfilter + Zmargin - Zinc, 1);


            // For image interpolation with a channel filter, a full rainbow ring is drawn. It
            // starts at π + Zfilter·2π, so it turns with the same Zfilter·2π that DoInterpolation
            // adds when placing pixels.
            if (TheDrawingStyle == DrawingStyle.image && TheDisplayMode==DisplayModes.Interpolation && TheImageFiltering!=ImageFiltering.Histogram)
            {
                GL.LineWidth(1);
                GL.Begin(BeginMode.Quads);

                angle = (float)(Math.PI + Zfilter * Math.PI * 2.0f);
                const int nbrStep = 100;

                for (int i = 0; i < nbrStep; i++)
                {
                    start.X = (float)(center.X + (radius - shift) * Math.Cos(angle));
                    start.Y = (float)(center.Y + (radius - shift) * Math.Sin(angle));
                    end.X = (float)(center.X + (radius + shift) * Math.Cos(angle));
                    end.Y = (float)(center.Y + (radius + shift) * Math.Sin(angle));

                    // Spreads the 100 ring steps over the whole RainbowScale: step i uses entry
                    // i/100·(Length−1).
                    System.Drawing.Color tmpColor = RainbowScale[(int)(((float)i / (float)nbrStep) * (RainbowScale.Length - 1))];
                    GL.Color4(System.Drawing.Color.FromArgb(255, tmpColor.R, tmpColor.G, tmpColor.B));
                    GL.Vertex2(start.X, start.Y);
                    GL.Vertex2(end.X, end.Y);

                    angle += (float)(Math.PI * 2 / (float)nbrStep);

                    start.X = (float)(center.X + (radius - shift) * Math.Cos(angle));
                    start.Y = (float)(center.Y + (radius - shift) * Math.Sin(angle));
                    end.X = (float)(center.X + (radius + shift) * Math.Cos(angle));
                    end.Y = (float)(center.Y + (radius + shift) * Math.Sin(angle));

                    GL.Vertex2(end.X, end.Y);
                    GL.Vertex2(start.X, start.Y);
                }


                GL.End();

                // After the loop the angle has gone round a full turn, back to the start. The
                // three spokes, 120° apart in red, green and blue, point from the centre out past
                // the ring by 0.05.
                GL.Begin(BeginMode.Lines);

                GL.Color4(System.Drawing.Color.FromArgb(100, 255, 0, 0));
                const float length = 0.05f;

                GL.Vertex2(center.X, center.Y);
                GL.Vertex2((float)(center.X + (radius + length) * Math.Cos(angle)),
                           (float)(center.Y + (radius + length) * Math.Sin(angle)));

                GL.Color4(System.Drawing.Color.FromArgb(100, 0, 255, 0));
                GL.Vertex2(center.X, center.Y);
                GL.Vertex2((float)(center.X + (radius + length) * Math.Cos(angle + 2 * Math.PI / 3)),
                           (float)(center.Y + (radius + length) * Math.Sin(angle + 2 * Math.PI / 3)));

                GL.Color4(System.Drawing.Color.FromArgb(100, 0, 0, 255));
                GL.Vertex2(center.X, center.Y);
                GL.Vertex2((float)(center.X + (radius + length) * Math.Cos(angle - 2 * Math.PI / 3)),
                           (float)(center.Y + (radius + length) * Math.Sin(angle - 2 * Math.PI / 3)));

                GL.End();

            }

            // Outside interpolation mode, the filter band is drawn on the right half of the ring.
            // Value v sits at angle v·π − π/2, so 0 is at the bottom, 0.5 at the far right and 1
            // at the top. The arc uses the same GetColor as the trails.
            if (TheDisplayMode != DisplayModes.Interpolation)
            {
                GL.Begin(BeginMode.Quads);
                for (float i = minFilter; i < maxFilter; i += Zinc)
                {
                    angle = (float)(i * Math.PI) - (float)(Math.PI / 2);
                    start.X = (float)(center.X + (radius - shift) * Math.Cos(angle));
                    start.Y = (float)(center.Y + (radius - shift) * Math.Sin(angle));


                    end.X = (float)(center.X + (radius + shift) * Math.Cos(angle));
                    end.Y = (float)(center.Y + (radius + shift) * Math.Sin(angle));
                    GL.Color4(GetColor(255, i));
                    GL.Vertex2(start.X, start.Y);
                    GL.Vertex2(end.X, end.Y);

                    angle = (float)((i + Zinc) * Math.PI) - (float)(Math.PI / 2);

                    GL.Color4(GetColor(255, Math.Min(1, i + Zinc)));
                    start.X = (float)(center.X + (radius - shift) * Math.Cos(angle));
                    start.Y = (float)(center.Y + (radius - shift) * Math.Sin(angle));


                    end.X = (float)(center.X + (radius + shift) * Math.Cos(angle));
                    end.Y = (float)(center.Y + (radius + shift) * Math.Sin(angle));
                    GL.Vertex2(end.X, end.Y);
                    GL.Vertex2(start.X, start.Y);

                }

                GL.End();
            }
            GL.LineWidth(3);
            DrawCircle(center, radius - shift, nbr_pts, (float)(-Math.PI / 2), (float)(Math.PI / 2));
            DrawCircle(center, radius + shift, nbr_pts, (float)(Math.PI / 2), (float)(-Math.PI / 2));


            GL.LineWidth(1);
            string opstr = " ";
            // The text names the mode. Lines mode is labelled "Filter", because there the lens
            // pushes everything outside the band.
            switch (TheDisplayMode)
            {
                case DisplayModes.Points: opstr = "Points"; break;
                case DisplayModes.Lines: opstr = "Filter"; break;
                case DisplayModes.Interpolation: opstr = "Interpolation"; break;
            }

            //Draw mode and filter values
            float offset = 0;
            // The mode name goes at the top of the lens and the range just below it. Both scales
            // are divided by Zoom so the text keeps a constant screen size.
            float offset2 = 0.07f / Zoom;
            TheFont.drawString(center.X - offset, center.Y - radius, opstr, 0.002f / Zoom, -0.002f / Zoom, 2);
            TheFont.drawString(center.X - offset, center.Y + radius + offset2, minFilter.ToString("0.00")+" - "+maxFilter.ToString("0.00"), 0.002f / Zoom, -0.002f / Zoom, 2);


        }

        /// <summary>
        /// Emits vertices only, in a fixed cyan, so the caller has to wrap it in GL.Begin/GL.End.
        /// Counter-clockwise spans step (end−start)/(n−1) to include both ends: 0..2π with 50
        /// points steps 2π/49. Clockwise spans step by /n and stop before the end angle.
        /// </summary>
        private void DrawCircle(System.Drawing.PointF center, float radius, int nbr_pts, float startAngle, float endAngle)
        {
            PointF final_line_pt;

            final_line_pt = new PointF(0, 0);
            GL.Color4(System.Drawing.Color.FromArgb(255, 0, 200, 255));
            if (startAngle < endAngle)
            {

                for (float angle = startAngle; angle <= endAngle; angle += ((endAngle - startAngle) / (nbr_pts - 1)))
                {
                    final_line_pt.X = (float)(center.X + radius * Math.Cos(angle));
                    final_line_pt.Y = (float)(center.Y + radius * Math.Sin(angle));
                    GL.Vertex2(final_line_pt.X, final_line_pt.Y);
                }
            }
            else
            {
                for (float angle = startAngle; angle > endAngle; angle -= ((startAngle - endAngle) / nbr_pts))
                {
                    final_line_pt.X = (float)(center.X + radius * Math.Cos(angle));
                    final_line_pt.Y = (float)(center.Y + radius * Math.Sin(angle));
                    GL.Vertex2(final_line_pt.X, final_line_pt.Y);
                }
            }
        }
        /// <summary>
        /// Return a color according to the displayed line color strategy
        /// </summary>
        /// <param name="s"></param>
        /// <param name="alpha"></param>
        /// <param name="indexShape"></param>
        /// <returns></returns>
        System.Drawing.Color GetColorShape(Shape s, int alpha, int indexShape)
        {
            float zVal = 0;
            // The value behind the colour follows the radio buttons: ClusterIDF with the cluster
            // option, Z otherwise. StepFilter uses the same choice.
            if (radioButtonClusterOnClusterID.Checked)
                zVal = s.ClusterIDF;
            else
                zVal = s.Z;


            if (ActiveLineOfShapes[indexShape])
            {
                // Lines marked active always get alpha 100, whatever the trackbar or fading gives.
                alpha = Math.Min(255, 100);

            }
            return GetColor(alpha, zVal);
        }
        /// <summary>
        /// Return a color according to a filtering value in [0,1]
        /// </summary>
        /// <param name="alpha"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        System.Drawing.Color GetColor(int alpha, float z)
        {
            // z must be in [0,1]. The rainbow index is z·(Length−1), and the ramp components must
            // stay in 0..255 for Color.FromArgb.
            if (UseRainbowScale == true)
            {
                System.Drawing.Color tmpColor = RainbowScale[(int)(z * (RainbowScale.Length - 1))];
                return System.Drawing.Color.FromArgb(alpha,tmpColor.R, tmpColor.G, tmpColor.B);
            }
            else
            return System.Drawing.Color.FromArgb(alpha, (int)((1.0f - z) * 255), (int)(z * 255), (int)((1.0f - z) * 255));
        }

        /// <summary>
        /// Compute the force to push away a line from the displayed area
        /// </summary>
        /// <param name="s"></param>
        /// <param name="dir"></param>
        /// <param name="dist"></param>
        /// <param name="fliedWidth"></param>
        /// <returns></returns>
        Vector2 GetForce(Shape s,Vector2 dir,float dist,float fliedWidth)
        {
            // Push out of the lens. The shape's size is converted to image units, so the push
            // reaches MouseWidth plus the shape's radius. Inside that range, the push is the
            // overlap times StepFilter times kMouse, directed opposite to dir.
            Vector2 push_force=new Vector2(0,0);

            float speedRatio,angleRatio;

            //Convert the shape radius into image coordinate width to height ratio
            PointF imageCoordinatesSize = GetImageCoordinates(GetSize(s.Z), GetSize(s.Z));
            // GetImageCoordinates(r,r).X minus GetImageCoordinates(0,0).X is r/Zoom. With
            // DisplaySize off, r is 0.01, so at zoom 2 the radius is 0.005.
            float imageShapeRadius = imageCoordinatesSize.X-GetImageCoordinates(0, 0).X;

            // Example: MouseWidth 0.45, radius 0.01, dist 0.3, kMouse 0.4 and StepFilter 1 give a
            // push of size 0.16·0.4 = 0.064. Shapes inside the Zfilter band get StepFilter 0, so
            // they are not pushed and stay visible in the lens.
            if(dist<fliedWidth+imageShapeRadius&&!MouseButtonRight_On)
            {
                speedRatio = StepFilter(s);
                 angleRatio=speedRatio*kMouse;
            
                push_force = Vector2.Multiply(dir, -(fliedWidth + imageShapeRadius - dist) * angleRatio);
            }

            return push_force;
        }
        /// <summary>
        /// Lens-push step for Points and Lines modes. It adds a spring toward the rest position,
        /// the lens push and a brush push, then applies them all once.
        /// </summary>
        private void DoMouseMagnifier(Shape s, PointF M)
        {

            //Set the shape point in check position
            System.Drawing.PointF LocalP = new System.Drawing.PointF(s.X, s.Y);


            //Get the force to keep the shap in its initial position
            PointF LocalVOriginal = new System.Drawing.PointF(s.OriginalPosX, s.OriginalPosY);
            Vector2 DiffO = new Vector2(LocalP, LocalVOriginal);

            // The return value of Normalize is used as the distance. The spring then scales with
            // Korigine: a point 0.2 from rest with Korigine 0.1 gets a pull of 0.02.
            float dist = DiffO.Normalize();
            float stretch = Korigine * dist;
            Vector2 VelOriginal = Vector2.Multiply(DiffO, stretch);


            //Get the distance between the mouse and the shape
            Vector2 Diff = new Vector2(LocalP, M);
            float magnitude = Diff.Normalize();


            //Compute the force to keep the shap in its initial position
            s.AddForce(VelOriginal);

            //Compute the displacement away from the MoleView circle
            Diff = new Vector2(LocalP, M);

            magnitude= Diff.Normalize();
            
            s.AddForce(GetForce(s, Diff, magnitude, MouseWidth));


            //Get the distance to the drawn brush
            magnitude = TheBrushDTFT.GetDistanceMapValue((LocalP.X + 1) / 2, 1 - (LocalP.Y + 1) / 2);

            // Only points where the brush distance map is nonzero are pushed, and only while the
            // right-button flag is off.
            if (magnitude != 0 && !MouseButtonRight_On)
            {
                System.Drawing.PointF nearestPoint = TheBrushDTFT.GetClosestPoint((LocalP.X + 1) / 2, 1 - (LocalP.Y + 1) / 2);
                // Converts the closest brush point back to image space: x = 2x'−1 and y = 1−2y'.
                // (0.75, 0.25) returns to (0.5, 0.5).
                nearestPoint.X = nearestPoint.X * 2 - 1;
                nearestPoint.Y = -1 - (nearestPoint.Y - 1) * 2;

                magnitude = TheBrushDTFT.GetDistanceMapValue((LocalP.X + 1) / 2, 1 - (LocalP.Y + 1) / 2);

                //Get the displacement away from the brush area
                Vector2 In = new Vector2(nearestPoint, LocalP);
                float speedRatio = StepFilter(s);
                float angleRatio = speedRatio * kMouse;
                // The vector between the closest brush point and the shape is not normalised. The
                // push therefore grows with that distance, scaled by kMouse and by StepFilter, so
                // shapes inside the band ignore the brush.
                s.AddForce(Vector2.Multiply(In, -angleRatio));
            }
            // Forces gathered by the AddForce calls above are applied once per frame.
            s.ApplyForces();



        }

        /// <summary>
        /// Marks a line, and the cluster of the point, as active once any of its points is inside
        /// the lens. Once a line is active its other points are skipped. s.ClusterID must be below
        /// ActiveClusters.Length, which is MaxClusterID+1.
        /// </summary>
        private void DoActiveTest(Shape s, PointF M, int shapesIndex)
        {
            if (ActiveLineOfShapes[shapesIndex])
                return;
            PointF LocalP = new System.Drawing.PointF(s.X, s.Y);
            Vector2 Diff = new Vector2(LocalP, M);
            float magnitude = Diff.Normalize();
            if(magnitude<MouseWidth)
            {
                ActiveLineOfShapes[shapesIndex] = true;
                ActiveClusters[s.ClusterID] = true;
            }
            
        }

        /// <summary>
        /// Interpolation step. Points inside the lens, or in an active cluster, are pulled toward
        /// their second position (OriginalPosX1/Y1). All other points spring back to their rest
        /// position. Brush forces are then added and all forces applied together.
        /// </summary>
        private void DoInterpolation(Shape s, System.Drawing.PointF M,int shapesIndex)
        {
            System.Drawing.PointF LocalP = new System.Drawing.PointF(s.X, s.Y);

            Vector2 Diff = new Vector2(LocalP, M);
            float magnitude = Diff.Normalize();
            bool interpolated = false;

            // Outside the lens, only points of an active cluster are pulled. Inside the lens the
            // pull needs the right-button flag off and DisableMoleViewAction off.
            if (magnitude < MouseWidth || ActiveClusters[s.ClusterID])
            {

                if (!MouseButtonRight_On)
                {
                    if (!DisableMoleViewAction || magnitude > MouseWidth)
                    {
                        if (ActiveLineOfShapes[shapesIndex] || ActiveClusters[s.ClusterID])
                        {
                            // For active lines or clusters the distance is forced to at most 0.
                            // Any point that enters through an active cluster therefore gets the
                            // full pull, whatever its real distance.
                            magnitude = Math.Min(0, magnitude);
                        }
                        System.Drawing.PointF LocalVOriginal = new System.Drawing.PointF(s.OriginalPosX1, s.OriginalPosY1);
                        if (TheDrawingStyle == DrawingStyle.image)
                        {
                            if (TheImageFiltering == ImageFiltering.Histogram)
                            {
                                float recordedX = s.OriginalPosX1;
                                float recordedY = s.OriginalPosY1;
                                // Histogram layout: the stored values are scaled by MouseWidth
                                // into a square of side MouseWidth centred on the mouse, so values
                                // in [0,1] land inside the lens.
                                LocalVOriginal = new System.Drawing.PointF(recordedX * MouseWidth + M.X - MouseWidth / 2, recordedY * MouseWidth + M.Y - MouseWidth / 2);
                                magnitude = 0;
                            }
                            else
                            {
                                // Polar layout: angle = OriginalPosX1 + Zfilter·2π, radius = 0.7 −
                                // (1 − OriginalPosY1)/2, both scaled by MouseWidth around the
                                // mouse. OriginalPosY1 = 1 gives 0.7·w, which is 0.315 for w =
                                // 0.45, and 0 gives 0.2·w.
                                float angle = (float)(Zfilter * 2 * Math.PI);
                                float newX = 0.5f + (float)(Math.Cos(s.OriginalPosX1 + angle) * (0.7f - (1 - s.OriginalPosY1) / 2));
                                float newY = 0.5f + (float)(Math.Sin(s.OriginalPosX1 + angle) * (0.7f - (1 - s.OriginalPosY1) / 2));

                                LocalVOriginal = new System.Drawing.PointF(newX * MouseWidth + M.X - MouseWidth / 2, newY * MouseWidth + M.Y - MouseWidth / 2);
                                magnitude = 0;
                            }

                        }

                        float animStage = 1;
                        // With staggered animation, shapes whose ClusterIDF is above the current
                        // stage stay put. Clusters then start moving in ClusterIDF order as
                        // AnimStageIndex rises.
                        if (s.ClusterIDF > AnimStageIndex && StaggedAnimation)
                            animStage = 0;
                        Vector2 DiffOriginal = new Vector2(LocalP, LocalVOriginal);
                        float dist = DiffOriginal.Normalize();

                        float stretchOriginal = Korigine * 2 * dist * animStage;
                        // Pull = 2·Korigine·dist, scaled by (w − magnitude)/w: full at the lens
                        // centre, zero at the rim. With w 0.45, magnitude 0.225, dist 0.2 and
                        // Korigine 0.1, the pull is 0.1·2·0.2·0.5 = 0.02.
                        Vector2 VelOriginal = Vector2.Multiply(DiffOriginal, stretchOriginal * (-magnitude + MouseWidth) / MouseWidth);
                        s.AddForce(VelOriginal);

                        interpolated = true;
                    }
                }
            }
            //Get the force to bring the shape back to its initial position
            if (!interpolated)
            {
                System.Drawing.PointF LocalVOriginal = new System.Drawing.PointF(s.OriginalPosX, s.OriginalPosY);
                Vector2 DiffOriginal = new Vector2(LocalP, LocalVOriginal);
                float dist = DiffOriginal.Normalize();

                float animStage = 1;
                if (s.ClusterIDF > AnimStageIndex && StaggedAnimation)
                    animStage = 0;

                // The return pull uses Korigine alone, half the strength of the interpolation
                // pull.
                float stretchOriginal = Korigine * dist * animStage;
                Vector2 VelOriginal = Vector2.Multiply(DiffOriginal, stretchOriginal);
                s.AddForce(VelOriginal);
            }
            //Compute BrushTabForce
            magnitude = TheBrushDTFT.GetDistanceMapValue((LocalP.X + 1) / 2, 1 - (LocalP.Y + 1) / 2);

            // Unlike DoMouseMagnifier, this brush push does not check the right-button flag.
            if (magnitude != 0)
            {
                System.Drawing.PointF nearestPoint = TheBrushDTFT.GetClosestPoint((LocalP.X + 1) / 2, 1 - (LocalP.Y + 1) / 2);
                nearestPoint.X = nearestPoint.X * 2 - 1;
                nearestPoint.Y = -1 - (nearestPoint.Y - 1) * 2;

                magnitude = TheBrushDTFT.GetDistanceMapValue((LocalP.X + 1) / 2, 1 - (LocalP.Y + 1) / 2);

                Vector2 In = new Vector2(nearestPoint, LocalP);
                float speedRatio = StepFilter(s);
                float angleRatio = speedRatio * kMouse;
                s.AddForce(Vector2.Multiply(In, -angleRatio));
            }

            s.ApplyForces();

            // For images, a pixel whose rest position is outside the lens and whose brush value is
            // 0 is snapped exactly back. This is checked after ApplyForces.
            if (TheDrawingStyle == DrawingStyle.image)
            {
                float imagemagnitude = (float)Math.Sqrt((M.X - s.OriginalPosX) * (M.X - s.OriginalPosX) +
                    (M.Y - s.OriginalPosY) * (M.Y - s.OriginalPosY));
                if (imagemagnitude > MouseWidth && magnitude == 0)
                {
                    s.X = s.OriginalPosX;
                    s.Y = s.OriginalPosY;
                }
            }
        }
        /// <summary>
        /// Maps a client pixel to [-1,1] with y up. On a 986-pixel control, x = 0 gives −1, x = 985
        /// gives 1 and y = 0 gives 1.
        /// </summary>
        PointF GetOpenTKMousePostion(Point mouseScreenPos)
        {
            PointF mouse = new PointF();



            mouse.X = (float)mouseScreenPos.X / (float)(GLControl.Width - 1) * 2 - 1;
            mouse.Y = ((float)(GLControl.Height - 1 - mouseScreenPos.Y)) / (float)(GLControl.Height - 1) * 2 - 1;



            return mouse;

        }
        #endregion

        #region MouseInteraction

        /// <summary>
        /// switch visualisation mode or switch to line deletion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void GLcontrol_MouseWheel(object sender, MouseEventArgs e)
        {

            //check whether the user uses the ctrl key to control size and filter values or he uses the mouse to switch display modes
            if (IsCtrlPressed)
            {

                // With Shift held, the wheel moves Zfilter by one Zinc per notch, clamped to
                // [0,1].
                if (e.Delta > 0)
                {
                    Zfilter += Zinc;
                }
                else
                {
                    Zfilter -= Zinc;
                }
                if (Zfilter < 0)
                {
                    Zfilter = 0;
                }
                if (Zfilter > 1)
                {
                    Zfilter = 1;
                }

            }
            else if (IsSizeKeyPressed)
            {//check whether the user uses the size key to control the shape sizes
                if (e.Delta > 0)
                {
                    // With S held, the lens radius changes by 9% of itself per notch, clamped to
                    // [0.01,1]: 0.45 becomes 0.4905 or 0.4095.
                    MouseWidth = MouseWidth + 0.09f * MouseWidth;
                }
                else
                {
                    MouseWidth = MouseWidth - 0.09f * MouseWidth;
                }
                if (MouseWidth <= 0)
                {
                    MouseWidth = 0.01f;
                }
                if (MouseWidth > 1)
                {
                    MouseWidth = 1;
                }
                System.Console.WriteLine("Mouse Width : " + MouseWidth);
            }
            else
            {

                //Get the coordinate of the mouse in OpenTK coordiantes
                PointF Mouse = GetOpenTKMousePostion(new Point(e.X, e.Y));

                //Get the mouse position in "image" coordinates
                System.Drawing.PointF pf = GetImageCoordinates(Mouse.X, Mouse.Y);
                System.Console.WriteLine("orig x " + pf.X + " orig y " + pf.Y);

                //Modify the zoom
                if (e.Delta > 0)
                {
                    // Zoom changes by 10% of its current value, so one notch in and one out do not
                    // cancel: 1 becomes 0.9, then 0.99.
                    Zoom = Zoom + 0.1f * Zoom;

                }
                if (e.Delta < 0)
                {
                    Zoom = Zoom - 0.1f * Zoom;

                }
                if (Zoom < 0.1)
                {
                    Zoom = 0.1f;
                }
                if (Zoom > 20)
                {
                    Zoom = 20;
                }


                /*
                 * compute the difference between the same point before and after zoom
                 * to maintain pan at the same position
                 */

                System.Drawing.PointF after = GetScreenCoordinates(pf.X, pf.Y);
                // Keeps the image point under the cursor fixed. From screen = Zoom·(img + Pan),
                // subtracting (after − Mouse)/Zoom from Pan brings that point back to Mouse.
                // Example: zoom 1→1.1, mouse 0.5 and Pan 0 give Pan ≈ −0.0455, and 1.1·(0.5 −
                // 0.0455) ≈ 0.5.
                PanX = PanX - (after.X - Mouse.X) / Zoom;
                PanY = PanY - (after.Y - Mouse.Y) / Zoom;

                after = GetScreenCoordinates(Mouse.X, Mouse.Y);
            }
        }

        public void GLControl_MouseDown(object sender, MouseEventArgs e)
        {
            // A click gives the view the keyboard focus back (Mono does not), so the keys reach it.
            GLControl.Focus();
            //Get the coordinate of the mouse in OpenTK coordiantes
            PMouseDown = GetOpenTKMousePostion(new Point(e.X, e.Y));
            // Read by MouseMove: while true, dragging either pans or paints/erases with the brush.
            BMouseDown = true;

            // The right-button flag turns off the lens push and pull. For images, pressing sets it
            // (unless inverted) and releasing clears it. For other styles the sense is reversed,
            // so after the first right click the lens acts only while the right button is held.
            if (e.Button == MouseButtons.Right)
            {
                AnimStageIndex = 0;
                if (TheDrawingStyle == DrawingStyle.image)
                {
                    MouseButtonRight_On = !InvertRightClick;
                }
                else
                {
                    MouseButtonRight_On = InvertRightClick;
                }
            }
            //Clear user defined brush when middle button is pushed
            if (e.Button == MouseButtons.Middle)
            {
                // The middle button rebuilds the brush from every line whose first point belongs
                // to an active cluster, then recomputes the distance map. It also points Zfilter
                // at the last painted cluster: cluster 3 of 6 gives 0.5.
                TheBrushDTFT.ClearBrush();
                int btwID = 0;

                for (int i = 0; i < DisplayedLinesTab.GetLength(0); i++)
                {
                    if (DisplayedLinesTab[i].Length > 0)
                        if (ActiveClusters[DisplayedLinesTab[i][0].ClusterID])
                        {
                            TheBrushDTFT.Brush(DisplayedLinesTab[i], MouseWidth);
                            btwID = DisplayedLinesTab[i][0].ClusterID;
                        }
                }
                TheBrushDTFT.ComputeDistanceMap();

                // With a single cluster (MaxClusterID 0) the filter belongs at 0.
                Zfilter = MaxClusterID == 0 ? 0 : (float)(btwID) / (float)MaxClusterID;
            }

            // Runs the move handler right away so that a stroke or drag starts from the press
            // point.
            GLControl_MouseMove(this, e);
        }

        private void GLControl_MouseUp(object sender, MouseEventArgs e)
        {
            AnimStageIndex = 0;
            BMouseDown = false;

            // The distance map is only recomputed on release after painting or erasing. Forces use
            // the old brush while the stroke is in progress.
            if (IsBrushKeyPressed || IsErazeBrushPressed)
                TheBrushDTFT.ComputeDistanceMap();
            if (e.Button == MouseButtons.Right)
            {
                if (TheDrawingStyle == DrawingStyle.image)
                {
                    MouseButtonRight_On = InvertRightClick;
                }
                else
                {
                    MouseButtonRight_On = !InvertRightClick;
                }
            }


        }


        void GLControl_MouseMove(object sender, MouseEventArgs e)
        {
            //Get the coordinate of the mouse in OpenTK coordiantes
            PointF Mouse = GetOpenTKMousePostion(new Point(e.X, e.Y));

            //Get the mouse position in "image" coordinates
            PointF pf = GetImageCoordinates(Mouse.X, Mouse.Y);
            // [-1 1]
            pf = new PointF((pf.X + 1) / 2, 1 - ((pf.Y + 1) / 2));

            if (BMouseDown)
            {
                if (IsBrushKeyPressed == true)
                {
                    // Half of MouseWidth in the [0,1] brush space covers the same extent as
                    // MouseWidth in [-1,1] image space, so a stroke is as wide as the lens radius.
                    TheBrushDTFT.AddBrush(pf.X, pf.Y, MouseWidth / 2);
                }
                else if (IsErazeBrushPressed == true)
                {
                    TheBrushDTFT.RemoveBrush(pf.X, pf.Y, MouseWidth / 2);
                }
                else
                {

                    // Screen movement divided by Zoom gives image-space pan. PMouseDown is then
                    // moved to the current point, so each event adds only the latest step.
                    PanX += (Mouse.X - PMouseDown.X) / Zoom;
                    PanY += (Mouse.Y - PMouseDown.Y) / Zoom;
                    PMouseDown = GetOpenTKMousePostion(new Point(e.X, e.Y));
                }
            }




        }
        /// <summary>
        /// Compute the Screen coordinate from Image coordinate with zoom and pan
        /// </summary>
        /// <param name="Xi"></param>
        /// <param name="Yi"></param>
        /// <returns></returns>
        private PointF GetScreenCoordinates(float Xi, float Yi)
        {

            // screen = Zoom·(image + Pan). The inverse is GetImageCoordinates. The result is
            // written to the shared TmpScreenPos field, but PointF is a struct, so callers get
            // their own copy.
            TmpScreenPos.X = Zoom * (Xi + PanX);
            TmpScreenPos.Y = Zoom * (Yi + PanY);

            return TmpScreenPos;

        }
        /// <summary>
        /// Compute the image coordinate in function of screen coordinate taking zoom and pan into account
        /// </summary>
        /// <param name="Xs"></param>
        /// <param name="Ys"></param>
        /// <returns></returns>
        private PointF GetImageCoordinates(float Xs, float Ys)
        {
            // image = screen/Zoom − Pan. With Zoom 2 and PanX 0.1, screen 0.5 gives 0.15, and
            // GetScreenCoordinates maps 0.15 back to 0.5.
            TmpScreenPos.X = (Xs) / Zoom - PanX;
            TmpScreenPos.Y = (Ys) / Zoom - PanY;


            return TmpScreenPos;

        }
        /// <summary>
        /// Filter the lines with respect a specific filter value
        /// </summary>
        /// <param name="z"></param>
        /// <returns></returns>
        float StepFilter_old(float z)
        {
            // The same band test as StepFilter, on a raw value.
            if (Math.Abs(z - Zfilter) < Zmargin)
            {
                return 0;
            }
            else
                return 1;
        }
        /// <summary>
        /// Returns 0 for shapes inside the band |z − Zfilter| &lt; Zmargin and 1 otherwise. Both
        /// the lens and the brush push use it as a factor. With Zfilter 0.5, z 0.55 gives 0 and z
        /// 0.65 gives 1. If neither radio button is checked, z stays 0.
        /// </summary>
        float StepFilter(Shape s)
        {
            float z = 0;
            if (radioButtonClusterOnClusterID.Checked)
                z = s.ClusterIDF;

            if (radioButtonFilterOnAltitude.Checked)
                z = s.Z;


            if (Math.Abs(z - Zfilter) < Zmargin)
            {
                return 0;
            }
            else
                return 1;
        }

        float SizeTof(float d)
        {
            return d * Zoom;
        }
        public Point GetLocalMousePos()
        {
            // Relative to the form's client area. The GL control sits at (0,0) in the form, so
            // this is also its own pixel position.
            Point screenMousePos = MousePosition;

            return this.PointToClient(screenMousePos);
        }
        float GetSize(float p)
        {
            // With DisplaySize on, the size grows with the value: z·0.01. Otherwise every shape
            // counts as 0.01.
            if (DisplaySize)
            {
                return p * MaxDotSize;
            }
            return 0.01f;
        }





        #endregion





        #region Attibut

        /// <summary>
        /// Static, so it is shared by every instance. The colour picker changes it, and Render
        /// hands it to GL.ClearColor each frame.
        /// </summary>
        public static Color BackGroundColor = Color.Black;

        public DrawingStyle TheDrawingStyle;
        /// <summary>
        /// Centre of the filter band in [0,1]. The wheel with Shift or a middle click changes it.
        /// It also rotates the ring and the pixel layout in image interpolation.
        /// </summary>
        public float Zfilter;

        float Zoom = 1;
        float MaxDotSize = 0.01f;
        /// <summary>
        /// Korigine scales the pull toward rest or target positions, and kMouse scales the lens and
        /// brush pushes. The two up-down controls overwrite both whenever either changes.
        /// </summary>
        float Korigine = 0.1f;
        float kMouse = 0.4f;
        /// <summary>
        /// Lens radius in image units. The S+wheel handler keeps it within [0.01,1].
        /// </summary>
        float MouseWidth = 0.45f;
        int Alpha = 100;
        /// <summary>
        /// Scratch value written by both coordinate conversions.
        /// </summary>
        PointF TmpScreenPos = new PointF();

        OpenTK.GLControl GLControl;

        /// <summary>
        /// Built by ReadDataSets from the same two files. Each Shape keeps its own file's position
        /// in OriginalPosX/Y and the other file's position in OriginalPosX1/Y1.
        /// </summary>
        public Shape[][] LinesTab_BundledUnBundled;
        public Shape[][] LinesTab_UnBundledBundled;
        /// <summary>
        /// Refers to one of the two arrays above. Render, the index builders and the middle-click
        /// brush all walk this one.
        /// </summary>
        public Shape[][] DisplayedLinesTab;

        /// <summary>
        /// ActiveLineOfShapes is indexed by line and ActiveClusters by ClusterID. Render clears
        /// both every frame in interpolation mode.
        /// </summary>
        public bool[] ActiveLineOfShapes;
        public bool[] ActiveClusters;

        int FPS = 0;

        float PanX;
        float PanY;

        public bool DisplaySize = false;
        /// <summary>
        /// While true, lens pushes in DoMouseMagnifier and GetForce are off, and so is the
        /// interpolation pull.
        /// </summary>
        bool MouseButtonRight_On = false;
        System.Drawing.Color[] RainbowScale;
        bool UseRainbowScale = false;
        bool LocalMouseAction = false;

        bool ShowMap = true;
        bool IsBrushKeyPressed = false;
        bool IsErazeBrushPressed = false;
        bool DisableMoleViewAction = false;
        bool InvertRightClick = false;
        bool StaggedAnimation = false;


        public BrushDTFT TheBrushDTFT;

        int MaxClusterID = 0;
        VBO MyVBO;
        Shaders MyShader;
        Map TheMap;

        ImageReader TheImageReader = null;

        /// <summary>
        /// Vertex count set by the index-list builders. The loaders size VBOData from it.
        /// </summary>
        uint pointNumber = 0;

        /// <summary>
        /// One coloured vertex per displayed point, filled by the SetVertexColor methods in
        /// Render's order.
        /// </summary>
        VBO.VertexC4ubV2f[] VBOData;

        bool IsCtrlPressed = false;
        bool IsSizeKeyPressed = false;
        bool IsFreezed = false;
        PointF PMouseDown;
        bool BMouseDown = false;
        DateTime StartInterpolation;
        double ElapseMs;

        /// <summary>
        /// Stage for staggered animation in [0,1]. Mouse down and up reset it to 0, and Render
        /// raises it.
        /// </summary>
        float AnimStageIndex = 0.0f;
        TrueTypeFont TheFont;

        bool UseHue = false;

        /// <summary>
        /// Suffix of the next saved picture. It starts at 0 each run.
        /// </summary>
        int IndexPictureFileName = 0;
        #endregion
        #region Release and Init
        /// <summary>
        /// Frees GL resources held by the shader, VBO and map. OnClosing calls it after unhooking
        /// Idle.
        /// </summary>
        private void ReleaseAll()
        {
            MyShader.Release();
            MyVBO.Release();

            TheMap.Release();


        }
        /// <summary>
        /// Init VBO without index
        /// </summary>
        private void InitQuadVBO(int width,int height)
        {

            // Releases the old buffer and drops VBOData. The caller must allocate a new array
            // after pointNumber has been recomputed.
            if (MyVBO != null)
            {
                MyVBO.Release();
                VBOData = null;
            }
            //initVBO

            MyVBO = new VBO(CreateQuadsIndexList(width,height));
        }
        /// <summary>
        /// Init VBO with index
        /// </summary>
        private void InitVBO()
        {

            if (MyVBO != null)
            {
                MyVBO.Release();
                VBOData = null;
            }
            //initVBO

            MyVBO = new VBO(CreateIndexList());
        }
        /// <summary>
        /// Builds quad indices for grid data: each line is a width×height block at offset
        /// j·width·height, and every cell gives four corner indices. With width 4 and height 3
        /// there are two cells per line: (0,1,5,4) and (1,2,6,5).
        /// </summary>
        private uint[] CreateQuadsIndexList(int width,int height)
        {
            List<uint> IndexList = new List<uint>();

            uint currentIndex = 0;
            uint pointLinesNBR = 0;


            for (int j = 0; j < DisplayedLinesTab.GetLength(0); j++)
            {

                for (uint i = 0; i < width - 2; i++)
                {

                    for (uint k = 0; k < height - 2; k++)
                    {
                        currentIndex = (uint)(k * width + i+j*width*height);



                        IndexList.Add(currentIndex);
                        IndexList.Add(currentIndex + 1);
                        IndexList.Add(currentIndex + 1 + (uint)width);
                        IndexList.Add(currentIndex + (uint)width);

                        pointLinesNBR += 4;


                    }



                }
            }
            pointNumber = pointLinesNBR - 4;

            return IndexList.ToArray();
        }
        /// <summary>
        /// Builds GL line-pair indices (n, n+1) within each line. The extra increment at each
        /// line's end keeps any pair from joining one line's last point to the next line's first.
        /// Lines of 3 and 2 points give (0,1), (1,2), (3,4) and a pointNumber of 5.
        /// </summary>
        private uint[] CreateIndexList()
        {
            List<uint> IndexList = new List<uint>();

            uint currentIndex = 0;
            uint pointLinesNBR = 0;


            for (int j = 0; j < DisplayedLinesTab.GetLength(0); j++)
            {
                for (int i = 0; i < DisplayedLinesTab[j].Length - 1; i++)
                {

                    IndexList.Add(currentIndex++);
                    IndexList.Add(currentIndex);


                    pointLinesNBR++;


                }
                //curent Index See Line Strip
                pointLinesNBR++;
                // Skips the last vertex of the line so the next line starts on a fresh index.
                currentIndex++;
            }
            pointNumber = pointLinesNBR;

            return IndexList.ToArray();
        }

        /// <summary>
        /// load data, shaders, colors and textures
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            
            RainbowScale = ColorScaleGenerator.GetRainbowColorScale(300, 100);

            Application.Idle += new EventHandler(Application_Idle);


            GL.ClearColor(Color.Black);

            // Standard alpha blending, so the faded trails and the lens overlay mix with what is
            // drawn below them.
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            GL.Enable(EnableCap.Blend);
            GL.Enable(EnableCap.LineSmooth);
            GL.Enable(EnableCap.CullFace);
            GL.CullFace(CullFaceMode.Back);



            TheDisplayMode = DisplayModes.Lines;

            textBoxVisualisaitonMode.Text = TheDisplayMode.ToString();

            // A quarter-size brush: its distance map has a quarter of the control's resolution on
            // each side.
            TheBrushDTFT = new BrushDTFT(GLControl.Width / 4, GLControl.Height / 4);

            textBoxbundled.Text = "OneDayIFRBundleWithAFL.txt";
            textBoxUnbundled.Text = "OneDayIFRUnBundleWithAFL.txt";

            // The default files are looked up relative to the working directory. Each line is
            // downsampled by averaging groups of 3 points.
            ReadDataSets(textBoxbundled.Text, textBoxUnbundled.Text, 3, true);

            TheDrawingStyle = DrawingStyle.trails;

            StaggedAnimation = false;
            TheMap = new Map();

            MyShader = new Shaders();

            TheFont = new TrueTypeFont(new System.Drawing.Font("Times New Roman", 20.0f, System.Drawing.FontStyle.Bold), true);
            TheFont.color = new Vector3(1.0f, 1.0f, 1.0f);

            // The items are the enum names, so comboBoxImageFilter_SelectedIndexChanged can parse
            // each one back.
            foreach(string s in Enum.GetNames(typeof(ImageFiltering)))
            {
                comboBoxImageFilter.Items.Add(s);
            }

            // The items are strings, and SelectedIndexChanged casts SelectedItem to string.
            comboBoxImageFilter.SelectedItem = TheImageFiltering.ToString();

        }

        /// <summary>
        /// This only fills the path box. Loading happens on the Load trails button.
        /// </summary>
        private void buttonOpenFileUnbundbled_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxUnbundled.Text = openFileDialog.FileName;
            }
        }

        private void buttonOpenFileBundbled_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxbundled.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Loads only when both paths are set. The down-sampling box has a minimum of 1, so the
        /// averaging never divides by 0.
        /// </summary>
        private void buttonLoadFiles_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(textBoxbundled.Text) && !string.IsNullOrEmpty(textBoxUnbundled.Text))
            {
                ReadDataSets(textBoxbundled.Text, textBoxUnbundled.Text, (int)numericUpDownDownSampling.Value, true);
                TheDrawingStyle = DrawingStyle.trails;
            }

        }

        private void buttonLoadImage_Click(object sender, EventArgs e)
        {
            if (openFileDialogImage.ShowDialog() == DialogResult.OK)
            {

                ReadImageDataSets(openFileDialogImage.FileName,(int)numericUpDownDownSampling.Value);
            }
        }

        /// <summary>
        /// Turns every image pixel into one Shape in a single line, so CreateIndexList gives one
        /// index pair per neighbouring pixel. The active arrays have one entry each, so every pixel
        /// shape must have ClusterID 0.
        /// </summary>
        private void CreateImageShape(ImageFiltering filtering)
        {
            int dataSize = TheImageReader.ImageData.Length;

            Shape[][] shapes = new Shape[1][];

            shapes[0] = new Shape[dataSize];
            
            ActiveClusters = new bool[1];
            ActiveLineOfShapes = new bool[1];

            for (int i = 0; i < dataSize; i++)
            {

                switch (filtering)
                {
                    case ImageFiltering.L:
                        shapes[0][i] = new Shape(TheImageReader.ImageData[i].X, TheImageReader.ImageData[i].Y, TheImageReader.ImageData[i].L, 0);
                        break;
                    case ImageFiltering.H:
                        shapes[0][i] = new Shape(TheImageReader.ImageData[i].X, TheImageReader.ImageData[i].Y, TheImageReader.ImageData[i].H, 0);
                        break;
                    case ImageFiltering.R:
                        shapes[0][i] = new Shape(TheImageReader.ImageData[i].X, TheImageReader.ImageData[i].Y, TheImageReader.ImageData[i].R, 0);
                        break;
                    case ImageFiltering.G:
                        shapes[0][i] = new Shape(TheImageReader.ImageData[i].X, TheImageReader.ImageData[i].Y, TheImageReader.ImageData[i].G, 0);
                        break;
                    case ImageFiltering.B:
                        shapes[0][i] = new Shape(TheImageReader.ImageData[i].X, TheImageReader.ImageData[i].Y, TheImageReader.ImageData[i].B, 0);
                        break;
                    case ImageFiltering.Histogram:
                        shapes[0][i] = new Shape(TheImageReader.ImageData[i].X, TheImageReader.ImageData[i].Y, TheImageReader.ImageData[i].HistoLY, 0);
                        shapes[0][i].OriginalPosX1 = TheImageReader.ImageData[i].HistoLX;
                        shapes[0][i].OriginalPosY1 = TheImageReader.ImageData[i].HistoLY;
                        break;
                    default: break;
                }
                // For channel filters the second position holds C and H, which DoInterpolation
                // reads as an angle and a radius.
                if (filtering != ImageFiltering.Histogram)
                {
                    shapes[0][i].OriginalPosX1 = TheImageReader.ImageData[i].C;
                    shapes[0][i].OriginalPosY1 = TheImageReader.ImageData[i].H;
                }
                shapes[0][i].OriginColor = TheImageReader.ImageData[i].OriginColor;

            }

            // Both tabs refer to the same array, so the Bundled/Unbundled inversion changes
            // nothing for images.
            LinesTab_BundledUnBundled = shapes;
            LinesTab_UnBundledBundled = shapes;

            DisplayedLinesTab = LinesTab_BundledUnBundled;


            textBoxInfo.Text = "Point number = " + dataSize + Environment.NewLine;

            // With one non-empty line, CreateIndexList sets pointNumber to dataSize, which matches
            // this array length.
            InitVBO();

            VBOData = new VBO.VertexC4ubV2f[dataSize];

            TheDrawingStyle = DrawingStyle.image;

            // Turns off map drawing without changing the show-maps checkbox.
            ShowMap = false;
        }
        /// <summary>
        /// Read IFR image, buil shape points, initalize VBO, and set display mode to image (rainbow color and disable map display)
        /// </summary>
        /// <param name="imageFile"></param>
        /// <param name="downSampling"></param>
        private void ReadImageDataSets(string imageFile, int downSampling)
        {

            // Re-sampling happens in the reader, using the same down-sampling value as the trail
            // loader.
            TheImageReader = new ImageReader(imageFile, downSampling);

            CreateImageShape(TheImageFiltering);

            textBoxInfo.Text = "Point number = " + pointNumber + Environment.NewLine;

            InitVBO();

            VBOData = new VBO.VertexC4ubV2f[(int)pointNumber];

            TheDrawingStyle = DrawingStyle.image;

            ShowMap = false;
        }
        private void ReadDataSets(string sbundled, string sunbundled, int downSampling,bool useMean)
        {
            // Default column layout: id, x, y, z and cluster in columns 0 to 4. No quads, and no
            // grid size.
            ReadDataSets(sbundled, sunbundled, downSampling, 0, 1, 2, 3,4,useMean, false,0,0);



        }

        private void ReadDataCube(string filePath, int downSampling)
        {
            // ToArray makes two separate arrays, but they hold the same Shape objects, so both
            // tabs move together.
            DataCubeReader dataCube = new DataCubeReader(filePath, 1, 2, 3, 4, 7, downSampling);
            LinesTab_BundledUnBundled = new Shape[1][];
            LinesTab_BundledUnBundled[0] = dataCube.Points.ToArray();
            LinesTab_UnBundledBundled = new Shape[1][];
            LinesTab_UnBundledBundled[0] = dataCube.Points.ToArray();
            DisplayedLinesTab = LinesTab_BundledUnBundled;
            ActiveLineOfShapes = new bool[DisplayedLinesTab.GetLength(0)];
            // A single cluster 0, so ActiveClusters gets one entry.
            MaxClusterID = 0;
            ResetActiveCLusters();
            textBoxInfo.Text = "Data size = " + dataCube.Points.Count + Environment.NewLine;
            textBoxInfo.Text += "Lines number= " + DisplayedLinesTab.GetLength(0) + Environment.NewLine;
            InitVBO();

            VBOData = new VBO.VertexC4ubV2f[(int)pointNumber];

            TheDrawingStyle = DrawingStyle.DataCube;

            ShowMap = false;
        }
        /// <summary>
        /// Read the file, build the shape points, 
        /// </summary>
        /// <param name="sbundled"></param>
        /// <param name="sunbundled"></param>
        /// <param name="IndexId"></param>
        private void ReadDataSets(string sbundled, string sunbundled, int downSampling, int IndexId, int IndexX, int IndexY, int IndexZ,int clusterID,
            bool useMean, bool isQuad, int quadWidth, int quadHeight)
        {

            int dataSize = 0;


            // Each file's shapes carry their own positions as rest positions. MergeShapeList then
            // writes the other file's positions into OriginalPosX1/Y1.
            Shape[][] testBundled = ReadShapesLists(sbundled, IndexId, IndexX, IndexY, IndexZ, clusterID, downSampling, out dataSize, useMean);
            Shape[][] testUnBundled = ReadShapesLists(sunbundled, IndexId, IndexX, IndexY, IndexZ, clusterID, downSampling, out dataSize, useMean);

            int unbundledPointsNBR = MergeShapeList(testBundled, testUnBundled,false);

            LinesTab_BundledUnBundled = testBundled;
            // The bundled file is read again so that the unbundled-first tab gets its own Shape
            // objects. Otherwise, moving a point in one tab would move it in the other.
            testBundled = ReadShapesLists(sbundled, IndexId, IndexX, IndexY, IndexZ, clusterID, downSampling, out dataSize,useMean);
            // Here cluster IDs are copied too, so both tabs use the bundled file's clustering.
            unbundledPointsNBR = MergeShapeList(testUnBundled, testBundled,true);

            LinesTab_UnBundledBundled = testUnBundled;
            //Default
            DisplayedLinesTab = LinesTab_BundledUnBundled;
            ActiveLineOfShapes = new bool[DisplayedLinesTab.GetLength(0)];


            MaxClusterID = 0;


            // MaxClusterID is taken from the first point of each line, so all points of a line are
            // expected to share a cluster. Empty lines are skipped.
            foreach (Shape[] s in DisplayedLinesTab)
            {
                if (s.Length == 0)
                    continue;
                if (s[0].ClusterID > MaxClusterID)
                {
                    MaxClusterID = s[0].ClusterID;
                }
            }


            // Must follow the MaxClusterID scan, because the array is sized MaxClusterID+1.
            ResetActiveCLusters();


            textBoxInfo.Text = "Data size = " + unbundledPointsNBR + Environment.NewLine;
            textBoxInfo.Text += "Lines number= " + DisplayedLinesTab.GetLength(0) + Environment.NewLine;
            textBoxInfo.Text += "Clusters number= " + MaxClusterID + Environment.NewLine;


            if (!isQuad)
                InitVBO();
            else
                InitQuadVBO(quadWidth, quadHeight);

            // Allocated after InitVBO/InitQuadVBO, because they set pointNumber.
            VBOData = new VBO.VertexC4ubV2f[(int)pointNumber];

            TheDrawingStyle = DrawingStyle.trails;
            ShowMap = true;
        }

        private void ResetActiveCLusters()
        {
            // Sized so that every ClusterID from 0 to MaxClusterID is a valid index.
            ActiveClusters = new bool[MaxClusterID + 1];
            for (int i = 0; i < ActiveClusters.Length; i++)
            {
                ActiveClusters[i] = false;
            }
        }

        /// <summary>
        /// Copies each deformation point's rest position into main's second position, pairing them
        /// by line and point index. deformation needs at least as many lines and points as main.
        /// Returns the number of points in main.
        /// </summary>
        private int MergeShapeList(Shape[][] main, Shape[][] deformation, bool copyClusterID)
        {
            int size = 0;

            for (int k = 0; k < main.GetLength(0); k++)
            {

                for (int j = 0; j < main[k].Length; j++)
                {
                    main[k][j].OriginalPosX1 = deformation[k][j].OriginalPosX;
                    main[k][j].OriginalPosY1 = deformation[k][j].OriginalPosY;
                    if (copyClusterID)
                    {

                        main[k][j].ClusterID = deformation[k][j].ClusterID;
                        main[k][j].ClusterIDF = deformation[k][j].ClusterIDF;
                    }
                    size++;
                }

            }
            return size;

        }


        private Shape[][] ReadShapesLists(string filename, int IndexId, int IndexX, int IndexY, int IndexZ, int clusterID, int datasetDeducingRatio, out int pointNBR,bool useMean)
        {
            pointNBR = 0;
            // Only the averaging path sets pointNBR. The other one leaves it at 0.
            if (useMean)
                return ReadShapesListsMean(filename, IndexId, IndexX, IndexY, IndexZ, clusterID, datasetDeducingRatio, out pointNBR);
            else
                return ReadShapesListsNoMean(filename, IndexId, IndexX, IndexY, IndexZ, clusterID, datasetDeducingRatio, false);
        }

        /// <summary>
        /// Downsamples each line by the ratio r: point i reuses sp[i·r] and averages the positions
        /// and Z of r consecutive points into it. With r = 3, a 10-point line keeps 3 points, from
        /// points 0–2, 3–5 and 6–8. Point 9 and any line shorter than r are dropped.
        /// </summary>
        private Shape[][] ReadShapesListsMean(string filename, int IndexId, int IndexX, int IndexY, int IndexZ, int clusterID, int datasetDeducingRatio, out int pointNBR)
        {
            MyTextReader Text = new MyTextReader(filename, IndexId, IndexX, IndexY, IndexZ, clusterID);
            pointNBR = 0;


            Shape[][] shapes = new Shape[Text.Lines.Count][];
            int tabIndex = 0;

            foreach (List<Shape> sp in Text.Lines)
            {
                int tmpsize = sp.Count / datasetDeducingRatio;
                shapes[tabIndex] = new Shape[tmpsize];
                for (int i = 0; i < tmpsize; i++)
                {

                    shapes[tabIndex][i] = sp[i * datasetDeducingRatio];


                    for (int k = 1; k < datasetDeducingRatio; k++)
                    {
                        shapes[tabIndex][i].OriginalPosX += sp[i * datasetDeducingRatio + k].OriginalPosX;
                        shapes[tabIndex][i].OriginalPosY += sp[i * datasetDeducingRatio + k].OriginalPosY;
                        shapes[tabIndex][i].Z += sp[i * datasetDeducingRatio + k].Z;

                    }
                    shapes[tabIndex][i].OriginalPosX /= datasetDeducingRatio;
                    shapes[tabIndex][i].OriginalPosY /= datasetDeducingRatio;
                    shapes[tabIndex][i].Z /= datasetDeducingRatio;



                    // The current position starts at the averaged rest position, so the point
                    // begins with no displacement.
                    shapes[tabIndex][i].X = shapes[tabIndex][i].OriginalPosX;
                    shapes[tabIndex][i].Y = shapes[tabIndex][i].OriginalPosY;

                    pointNBR=pointNBR+1;




                }
                tabIndex++;



            }
            System.Console.WriteLine("Point NBR = " + pointNBR);
            return shapes;
        }

        /// <summary>
        /// Here the ratio thins whole lines instead of points: only the first Lines.Count / r lines
        /// are kept, each complete. With 100 lines and r 4, that is the first 25.
        /// </summary>
        private Shape[][] ReadShapesListsNoMean(string filename, int IndexId, int IndexX, int IndexY, int IndexZ, int clusteID, int datasetDeducingRatio, bool isQuads)
        {
            MyTextReader Text = new MyTextReader(filename, IndexId, IndexX, IndexY, IndexZ, clusteID);

            int pointCount=0;

            int maximum = Text.Lines.Count / datasetDeducingRatio;

            Shape[][] shapes=new Shape[maximum][];
                int tabIndex=0;
                foreach (List<Shape> sp in Text.Lines)
                {
                    shapes[tabIndex] = sp.ToArray();
                    pointCount += shapes[tabIndex].Length;
                    tabIndex++;
                    if (tabIndex >= maximum)
                    {
                        break;
                    }
                }

            System.Console.WriteLine("Point NBR = " + pointCount);
            return shapes;
        }



        #endregion

        #region Generator

        private void checkBoxSaturation_CheckedChanged(object sender, EventArgs e)
        {
            // Turns on greying in SetVertexColorTrails for points outside the lens on inactive
            // lines.
            UseHue = checkBoxSaturation.Checked;
        }

        /// <summary>
        /// Both up-downs share this handler and it always reads both values, so the two gains stay
        /// in step with the controls.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            kMouse = (float)numericUpDownPushMagnitude.Value;
            Korigine = (float)numericUpDownAttract.Value;
        }


        #endregion

        /// <summary>
        /// Writes MoleView0.png, MoleView1.png and so on to the working directory. The counter
        /// restarts at 0 each run, so files from an earlier run are overwritten.
        /// </summary>
        private void buttonSavePicture_Click(object sender, EventArgs e)
        {
            Bitmap Image = GrabScreenshot();
            // Each save writes the next number.
            Image.Save("MoleView" + IndexPictureFileName++ + ".png", System.Drawing.Imaging.ImageFormat.Png);
            Image.Dispose();
        }

        public Bitmap GrabScreenshot()
        {
            // GL BGR bytes match the in-memory layout of a 24-bit GDI bitmap. Both default to
            // 4-byte row padding, so the rows line up.
            Bitmap bmp = new Bitmap(GLControl.Width, GLControl.Height);
            System.Drawing.Imaging.BitmapData data =
                bmp.LockBits(GLControl.ClientRectangle, System.Drawing.Imaging.ImageLockMode.WriteOnly,
                             System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            GL.ReadPixels(0, 0, GLControl.Width, GLControl.Height, PixelFormat.Bgr, PixelType.UnsignedByte, data.Scan0);
            bmp.UnlockBits(data);

            // OpenGL returns rows bottom-up. Rotating 180° and then flipping on X amounts to a
            // vertical flip, which puts the image upright.
            bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
            return bmp;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // The swatch and the static background both change. Render uses the new colour from
            // the next frame's clear.
            if(colorDialog1.ShowDialog()==DialogResult.OK)
            {
                pictureBox1.BackColor = colorDialog1.Color;
                BackGroundColor = colorDialog1.Color;
            }
        }

        private void checkBoxShowMap_CheckedChanged(object sender, EventArgs e)
        {
            ShowMap=checkBoxShowMap.Checked;
        }

        private void comboBoxImageFilter_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (comboBoxImageFilter.SelectedItem != null)
            {
                // Parses the chosen name back to the enum. If an image is loaded, its shapes are
                // rebuilt at once, which also resets the drawing style to image and hides the map.
                TheImageFiltering = (ImageFiltering)Enum.Parse(typeof(ImageFiltering), (string)comboBoxImageFilter.SelectedItem);
                if (TheImageReader != null)
                    CreateImageShape(TheImageFiltering);
            }
        }

        private void checkBoxInvertRightClick_CheckedChanged(object sender, EventArgs e)
        {
            // Read on the next right-button press or release, where it swaps the sense of the
            // right-button flag.
            InvertRightClick = checkBoxInvertRightClick.Checked;
        }
    }
}
