using System;
using OpenTK.Graphics.OpenGL;

namespace OpenTkMoleView
{
    /// <summary>
    /// A GLSL program that maps image coordinates to the screen as Zoom * (image + Pan), the
    /// formula of FormOpenTk.GetScreenCoordinates. It has only a vertex stage, so the fixed
    /// fragment stage keeps drawing plain colours and textured quads alike.
    /// </summary>
    public class Shaders
    {
        const string VertexSource = @"
#version 120
uniform vec2 pan;
uniform float zoom;
void main()
{
    gl_Position = vec4(zoom * (gl_Vertex.xy + pan), 0.0, 1.0);
    gl_FrontColor = gl_Color;
    gl_TexCoord[0] = gl_MultiTexCoord0;
}";

        int ProgramID;
        int VertexShaderID;
        int PanLocation;
        int ZoomLocation;

        public Shaders()
        {
            VertexShaderID = GL.CreateShader(ShaderType.VertexShader);
            GL.ShaderSource(VertexShaderID, VertexSource);
            GL.CompileShader(VertexShaderID);
            int status;
            GL.GetShader(VertexShaderID, ShaderParameter.CompileStatus, out status);
            if (status == 0)
                throw new InvalidOperationException(GL.GetShaderInfoLog(VertexShaderID));

            ProgramID = GL.CreateProgram();
            GL.AttachShader(ProgramID, VertexShaderID);
            GL.LinkProgram(ProgramID);
            GL.GetProgram(ProgramID, ProgramParameter.LinkStatus, out status);
            if (status == 0)
                throw new InvalidOperationException(GL.GetProgramInfoLog(ProgramID));

            PanLocation = GL.GetUniformLocation(ProgramID, "pan");
            ZoomLocation = GL.GetUniformLocation(ProgramID, "zoom");
        }

        public void SetPanAndZoom(float panX, float panY, float zoom)
        {
            GL.UseProgram(ProgramID);
            GL.Uniform2(PanLocation, panX, panY);
            GL.Uniform1(ZoomLocation, zoom);
        }

        public void Release()
        {
            GL.UseProgram(0);
            GL.DetachShader(ProgramID, VertexShaderID);
            GL.DeleteShader(VertexShaderID);
            GL.DeleteProgram(ProgramID);
        }
    }
}
