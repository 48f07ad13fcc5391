/*
 * Opens a real FormOpenTk window for tests and drives it as a user would. It moves the real
 * cursor, raises the GL control's input handlers through reflection, and calls the form's private
 * Render to produce frames. Tests read private fields and controls by name through the same
 * reflection. The assembly attribute runs tests one at a time, because every window shares the
 * screen cursor and the static BackGroundColor.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OpenTkMoleView;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MoleView.Tests
{
    /// <summary>
    /// A real FormOpenTk, shown and driven through its controls, its GLControl's events and its frames.
    /// </summary>
    public sealed class FormDriver : IDisposable
    {
        /// <summary>
        /// Binding flags that let the reflection helpers reach private members as well as public
        /// ones.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public readonly FormOpenTk Form;
        public readonly OpenTK.GLControl GL;

        public FormDriver()
        {
            // Makes relative file names, such as the pictures the form saves, resolve in the test
            // binaries' folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // BackGroundColor is static, so it is reset here before each window; a test that
            // changes it would otherwise affect the next one.
            FormOpenTk.BackGroundColor = Color.Black;
            // The lens follows the real pointer: park it off the view until a test moves it.
            Cursor.Position = new Point(Screen.PrimaryScreen.Bounds.Width - 1, Screen.PrimaryScreen.Bounds.Height - 1);
            // The form is created only after the cursor is parked, so no frame sees it over the
            // view.
            Form = new FormOpenTk();
            // A fixed window position makes GL.PointToScreen, and therefore cursor placement,
            // predictable.
            Form.StartPosition = FormStartPosition.Manual;
            Form.Location = new Point(0, 0);
            // Show followed by DoEvents creates the window handles, including the GL control,
            // before any test calls Render.
            Form.Show();
            Application.DoEvents();
            // Single throws unless the form has exactly one GLControl among its direct controls.
            GL = Form.Controls.OfType<OpenTK.GLControl>().Single();
        }

        public T Control<T>(string name) where T : Control
        {
            // Searches nested controls too. Single throws if the name matches no control or more
            // than one.
            return (T)Form.Controls.Find(name, true).Single();
        }

        public string Info { get { return Control<TextBox>("textBoxInfo").Text; } }

        public object Field(string name) { return typeof(FormOpenTk).GetField(name, Any).GetValue(Form); }

        public object Call(string name, params object[] args)
        {
            // Picks the method by name and argument count. Single throws if no overload matches or
            // several do, and Invoke wraps any exception thrown inside the method.
            return typeof(FormOpenTk).GetMethods(Any).Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(Form, args);
        }

        /// <summary>Renders frames as the idle loop does, with the cursor at a GL control pixel.</summary>
        public void Frames(int count, Point? cursor = null)
        {
            // The lens reads the real pointer, so the cursor is moved to the screen position of
            // that GL pixel.
            if (cursor.HasValue)
                Cursor.Position = GL.PointToScreen(cursor.Value);
            // Lets the form process pending messages, such as the cursor move, before rendering.
            Application.DoEvents();
            // Each Render call draws one frame and advances the shapes one step.
            for (int i = 0; i < count; i++)
                Call("Render");
        }

        void Raise(string onEvent, EventArgs e)
        {
            // Calls the protected OnXxx method of Control on the GL control, which raises its
            // event so the form's handlers run with no real input.
            typeof(Control).GetMethod(onEvent, Any).Invoke(GL, new object[] { e });
        }

        public void KeyDown(Keys k) { Raise("OnKeyDown", new KeyEventArgs(k)); }
        public void KeyUp(Keys k) { Raise("OnKeyUp", new KeyEventArgs(k)); }
        /// <summary>
        /// A full key press: down, then up.
        /// </summary>
        public void Key(Keys k) { KeyDown(k); KeyUp(k); }
        public void MouseDown(MouseButtons b, Point p) { Raise("OnMouseDown", new MouseEventArgs(b, 1, p.X, p.Y, 0)); }
        public void MouseMove(MouseButtons b, Point p) { Raise("OnMouseMove", new MouseEventArgs(b, 0, p.X, p.Y, 0)); }
        public void MouseUp(MouseButtons b, Point p) { Raise("OnMouseUp", new MouseEventArgs(b, 1, p.X, p.Y, 0)); }
        /// <summary>
        /// Each wheel notch is a delta of 120.
        /// </summary>
        public void Wheel(int delta, Point p) { Raise("OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, delta)); }

        /// <summary>The GL control pixel of a point in image coordinates (zoom 1, no pan).</summary>
        public Point Pixel(float x, float y)
        {
            // Maps [-1,1] Y-up coordinates onto pixels 0 to Width-1 and 0 to Height-1. For
            // example, on a 401x301 control, (0, 0) gives (200, 150) and (-1, 1) gives (0, 0).
            return new Point((int)Math.Round((x + 1) / 2 * (GL.Width - 1)), (int)Math.Round((1 - (y + 1) / 2) * (GL.Height - 1)));
        }

        public void Dispose()
        {
            // Close runs the form's closing code, Dispose frees it, and DoEvents flushes the
            // messages these post.
            Form.Close();
            Form.Dispose();
            Application.DoEvents();
        }
    }
}
