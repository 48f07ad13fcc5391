/*
 * Converts colours between sRGB, CIE XYZ, CIELAB, LCH and HSL, and measures the CIEDE2000
 * difference between two Lab colours. RGB, Lab, LCH and XYZ are value structs with public fields,
 * while HSL is a class whose setters clamp every component to 0..1. The static ColorUtil methods
 * chain: RGB_to_XYZ, then XYZ_to_Lab, then Lab_to_LCH turn 0..255 channels into lightness, chroma
 * and a hue in radians, and LCH_to_Lab, then Lab_to_XYZ, then XYZ_to_RGB run back. Every XYZ step
 * reads the shared static reference white in XYZ.ref_X, ref_Y and ref_Z, so changing those fields
 * moves every Lab result.
 */
using System;
using System.Drawing;

namespace OpenTkMoleView.Images
{
		/// <summary>
		/// Channels are doubles on a 0..255 scale; the constructors assign by name, so the R, B, G
		/// declaration order has no effect.
		/// </summary>
		public struct RGB
		{
			public double R;
			public double B;
			public double G;

			public RGB(RGB rgb)
			{
				R = rgb.R;
				G = rgb.G;
				B = rgb.B;

			}

			public RGB(double r, double g, double b)
			{
				R = r;
				B = b;
				G = g;
			}

			public override string ToString()
			{
				return "R : " + R + " G : " + G + " B : " + B;
			}

			/// <summary>
			/// Pulls each channel into 0..255 in place and returns true if any channel was moved,
			/// e.g. (300, -5, 10) becomes (255, 0, 10) and returns true.
			/// </summary>
			static internal bool Clamp(ref RGB col)
			{
				bool clamped = false;
				if (col.R > 255.0)
				{
					col.R = 255.0;
					clamped = true;
				}
				if (col.G > 255.0)
				{
					col.G = 255.0;
					clamped = true;
				}
				if (col.B > 255.0)
				{
					col.B = 255.0;
					clamped = true;
				}
				if (col.R < 0.0)
				{
					col.R = 0.0;
					clamped = true;
				}
				if (col.G < 0.0)
				{
					col.G = 0.0;
					clamped = true;
				}
				if (col.B < 0.0)
				{
					col.B = 0.0;
					clamped = true;
				}
				return clamped;
			}
		}

		public struct Lab
		{
			public double L;
			public double a;
			public double b;

			public override string ToString()
			{
				return "L : " + L + " a : "+ a + " b : " + b;
			}
		}

		public struct LCH
		{
			public double L;
			public double C;
			public double H;

			public override string ToString()
			{
				return "L : " + L + " C : "+ C + " H : " + H;
			}
		}

		public struct XYZ
		{
			public double X;
			public double Y;
			public double Z;

			public override string ToString()
			{
				return "X: " + X + " Y: "+ Y + " Z: " + Z;
			}

			/// <summary>
			/// Reference white used to normalise XYZ in both Lab directions; with these values,
			/// RGB_to_XYZ(255, 255, 255) gives X of about 95.047, and XYZ_to_Lab turns that into L
			/// = 100, a = 0, b = 0.
			/// </summary>
			public static double ref_X = 95.047;
			public static double ref_Y = 100.000;
			public static double ref_Z = 108.883;
		}

		public class HSL
		{
			private double _h;
			private double _s;
			private double _l;

			public HSL()
			{
				_h = 0;
				_s = 0;
				_l = 0;
			}

			// H, S and L are clamped ( > 1.0 => 1.0, < 0.0 => 0.0)

			public double H
			{
				get 
				{
					return _h;
				}
				set
				{
					_h = value;
					_h = (_h>1.0)?1.0:((_h<0.0)?0.0:_h);
				}
			}
			public double S
			{
				get 
				{
					return _s;
				}
				set
				{
					_s = value;
					_s = (_s>1.0)?1.0:((_s<0.0)?0.0:_s);
				}
			}
			public double L
			{
				get 
				{
					return _l;
				}
				set
				{
					_l = value;
					_l = (_l>1.0)?1.0:((_l<0.0)?0.0:_l);
				}
			}
		}

		public class ColorUtil
		{
			/// <summary>
			/// Weights that divide the lightness, chroma and hue terms in deltaE2000; at 1 they
			/// leave those terms unscaled.
			/// </summary>
			private static double Kl = 1;
			private static double Kc = 1;
			private static double Kh = 1;

			private static double deg2rad(double deg)
			{
				return (deg*Math.PI)/180;
			}

			private static double rad2deg(double rad)
			{
				return (rad*180)/Math.PI;
			}

			/// <summary>
			/// Returns 0 for identical inputs, because deltaL, deltaC and deltah are then all zero.
			/// Hue angles are worked in degrees.
			/// </summary>
			public static double deltaE2000(Lab lab1, Lab lab2)
			{
				double L1 = lab1.L;
				double a1 = lab1.a;
				double b1 = lab1.b;
				double L2 = lab2.L;
				double a2 = lab2.a;
				double b2 = lab2.b;
			
				//mean of 2 L
				double Lb = (L1+L2)/2;
			
				//Cb
				double Cb = Math.Sqrt(Math.Pow(a1,2)+Math.Pow(b1,2));

				//Cstd
				double Cstd = Math.Sqrt(Math.Pow(a2,2)+Math.Pow(b2,2));

				//Cb-bar
				double CBbar = (Cb+Cstd)/2;

				//one7
				double one7 = Math.Pow(CBbar,7);

				//G
				double G = (1-Math.Sqrt((one7)/(one7+Math.Pow(25,7))))/2;

				//a`
				double a1s = (a1)*(1+G);
				// Stretches a by 1 + G before chroma and hue are taken. When the mean chroma is 0,
				// G is 0.5, so a is scaled by 1.5.
				double a2s = (a2)*(1+G);

				//CB`
				double CBs = Math.Sqrt(Math.Pow(a1s,2)+Math.Pow(b1,2));

				//C`std
				double CstdS = Math.Sqrt(Math.Pow(a2s,2)+Math.Pow(b2,2));

				//C`-bar
				double CBsbar = (CBs+CstdS)/2;

				//angle  C1p:	= arctan(b1/a1p)  --> atan2(y, x) is most common arctan(y/x)
				// C1p:
				double C1p;
				// Atan2 gives -180..180 degrees, and negative angles get 360 added, so C1p and C2p
				// lie in 0..360.
				if (rad2deg(Math.Atan2(b1,a1s)) >= 0)
				{
					C1p = rad2deg(Math.Atan2(b1,a1s));
				}
				else 
				{
					C1p = rad2deg(Math.Atan2(b1,a1s)) + 360;
				}

				//same thing for C2p:
				// C2p:
				double C2p;
				if (rad2deg(Math.Atan2(b2,a2s)) >= 0)
				{
					C2p = rad2deg(Math.Atan2(b2,a2s));
				}
				else 
				{
					C2p = rad2deg(Math.Atan2(b2,a2s)) + 360;
				}

				//Then we find Cavg which is the arithmetic mean of C1p and C2p.
				double avgC1C2;
				// If the two hues are more than half a turn apart, 360 is added before halving so
				// the mean falls on the shorter arc side.
				if (Math.Abs(C1p-C2p) > 180)
				{
					avgC1C2 = (C1p+C2p+360)/2;
				}
				else
				{
					avgC1C2 = (C1p+C2p)/2;
				}

				//        we also have T which is used to calculate SH
				//T = 1 - 0.17 cos(Cavg - 30) + 0.24 cos(2*Cavg) + 0.32 cos(3*Cavg + 6) - 0.20 cos(4*Cavg - 63)
				
				double T = 1-0.17*(Math.Cos(deg2rad(avgC1C2-30)))+0.24*(Math.Cos(deg2rad(avgC1C2*2)))+0.32*(Math.Cos(deg2rad(3*avgC1C2+6)))-0.20*(Math.Cos(deg2rad(4*avgC1C2-63)));

				//used to calculate the h(angle) difference between 2 colors
				double deltah;
				double radianh2;
				// Picks the signed hue step with magnitude of at most 180. For example, C1p = 350
				// and C2p = 10 differ by 340, and C2p <= C1p, so deltah = 10 - 350 + 360 = 20.
				if (Math.Abs(C2p-C1p)<=180)
				{
					deltah = C2p - C1p;
				}
				else if (C2p <= C1p) 
				{
					deltah = C2p - C1p + 360;
				}
				else
				{
					deltah = C2p - C1p - 360;
				}

				//calculate deltaL`, deltaC`, deltaH`
				double deltaL = L2 - L1;
				double deltaC = CstdS - CBs;
				// Turns the hue angle step into a distance scaled by the geometric mean of the two
				// chromas, so it is 0 when either colour has no chroma.
				double deltaH = 2*(Math.Sqrt(CBs*CstdS))*(Math.Sin(deg2rad(deltah/2)));

				//        this is a very long equation but basically we use all the variables given in all the calculations shown in this file to calculate the specific deltaE value.

 				double SL = 1 + ((0.015* Math.Pow( (Lb - 50) , 2))/(Math.Sqrt(20 + (Math.Pow((Lb - 50),2)))));

				double SC = 1 + 0.045*(CBsbar);
				
				double SH = 1 + 0.015*CBsbar*(T);

				radianh2 = 30*(Math.Exp(-(Math.Pow((avgC1C2-275)/(25),2))));

				//sqrt ((C`bar)^7/((C`bar)^7+(25)^7))
 				double RC = Math.Sqrt(Math.Pow(CBsbar,7)/(Math.Pow(CBsbar,7) + Math.Pow(25, 7)));
				double RT = -2*RC*(Math.Sin(deg2rad(2*radianh2)));

 				// Combines the three weighted differences with the RT cross term of chroma and hue
 				// into the final colour difference.
 				double res = Math.Sqrt(Math.Pow( (deltaL/(Kl*SL)) ,2) + Math.Pow( (deltaC / (Kc*SC)) ,2) + Math.Pow( (deltaH / (Kh*SH)) ,2) + RT * ( deltaC / (Kc * SC) ) * (deltaH / (Kh * SH)) );	

				return res;
			}

			/// <summary>
			/// Undoes XYZ_to_Lab. Each scaled value is cubed when its cube is above 0.008856, and
			/// otherwise mapped back through the linear segment.
			/// </summary>
			public static XYZ Lab_to_XYZ(Lab lab)
			{
				XYZ xyz;
				double v1, v2, v3;
				v2 = (lab.L + 16)/116;
				v1 = (lab.a/500) + v2;
				v3 = v2 - (lab.b/200);
				if (Math.Pow(v2, 3) > 0.008856) 
				{
					v2 = Math.Pow(v2, 3);
				}
				else
				{
					v2 = (v2 - 16.0/116.0)/7.787;
				}
				if (Math.Pow(v1, 3) > 0.008856) 
				{
					v1 = Math.Pow(v1, 3);
				}
				else
				{
					v1 = (v1 - 16.0/116.0)/7.787;
				}
				if (Math.Pow(v3, 3) > 0.008856) 
				{
					v3 = Math.Pow(v3, 3);
				}
				else
				{
					v3 = (v3 - 16.0/116.0)/7.787;
				}

				xyz.X = XYZ.ref_X * v1;
				xyz.Y = XYZ.ref_Y * v2;
				xyz.Z = XYZ.ref_Z * v3;
					
				return xyz;
			}

			/// <summary>
			/// Each ratio above 0.008856 takes a cube root; smaller ratios use the linear segment
			/// ((24389/27)·v + 16)/116, which keeps dark colours from collapsing to a steep curve
			/// near zero.
			/// </summary>
			public static Lab XYZ_to_Lab(XYZ xyz)
			{
				Lab lab;
				double v1 = xyz.X/XYZ.ref_X;
				double v2 = xyz.Y/XYZ.ref_Y;
				double v3 = xyz.Z/XYZ.ref_Z;
				if (v1 > 0.008856)
				{
					v1 = Math.Pow(v1, 1.0/3.0);
				}
				else
				{
					v1 = ((24389.0/27.0)*v1+16)/116;
				}
				if (v2 > 0.008856)
				{
					v2 = Math.Pow(v2, 1.0/3.0);
				}
				else 
				{
					v2 = ((24389.0/27.0)*v2+16)/116;
				}
				if (v3 > 0.008856)
				{
					v3 = Math.Pow(v3, 1.0/3.0);
				}
				else 
				{
					v3 = ((24389.0/27.0)*v3+16)/116;
				}

				lab.L = 116*v2 -16;
				lab.a = 500*(v1-v2);
				lab.b = 200*(v2-v3);

				return lab;
			}

			/// <summary>
			/// Scales XYZ down by 100, applies the linear matrix, then the sRGB gamma curve (linear
			/// below 0.0031308).
			/// </summary>
			public static RGB XYZ_to_RGB(XYZ xyz)
			{
				RGB col;

				// Alternate RGB with M = [ 3.24071  -1.53726  -0.498571; -0.969258  1.87599  0.0415557; 0.0556352  -0.203996  1.05707;]
				double x = xyz.X/100;
				double y = xyz.Y/100;
				double z = xyz.Z/100;

				double R = x *  3.24071 + y * -1.53726 + z * -0.498571;
				double G = x * -0.969258 + y * 1.87599 + z *  0.0415557;
				double B = x *  0.0556352 + y * -0.203996 + z * 1.05707;

				if ( R > 0.0031308 )
					R = 1.055 * ( Math.Pow(R, ( 1 / 2.4 ))) - 0.055;
				else
					R = 12.92 * R;
				if ( G > 0.0031308 )
					G = 1.055 * ( Math.Pow(G, ( 1/ 2.4 ))) - 0.055;
				else
					G = 12.92 * G;
				if ( B > 0.0031308 )
					B = 1.055 * ( Math.Pow(B, ( 1 / 2.4 )))- 0.055;
				else
					B = 12.92 * B;

				// Convert.ToInt32 rounds to the nearest integer rather than truncating. Results
				// are not limited to 0..255; RGB.Clamp can pull them into range.
				col.R = Convert.ToInt32(R * 255);
				col.G = Convert.ToInt32(G * 255);
				col.B = Convert.ToInt32(B * 255);

				return col;
			}

			/// <summary>
			/// Takes 0..255 channels, undoes the sRGB gamma (linear below 0.04045), and scales to
			/// 0..100 before the matrix, so white lands near the reference white.
			/// </summary>
			public static XYZ RGB_to_XYZ(double r, double g, double b)
			{
				XYZ xyz;

				double R = r/255;
				double G = g/255;
				double B = b/255;

				if ( R > 0.04045 )
					R =  Math.Pow((( R + 0.055 ) / 1.055 ), 2.4);
				else
					R = R / 12.92;

				if ( G > 0.04045 )
					G =  Math.Pow((( G + 0.055 ) / 1.055 ), 2.4);
				else
					G = G / 12.92;

				if ( B > 0.04045 )
					B = Math.Pow((( B + 0.055 ) / 1.055 ), 2.4);
				else
					B = B / 12.92;

				R*=100;
				G*=100;
				B*=100;

				// Alternate RGB
				// Observer. = 2°, Illuminant = D65
				xyz.X = R * 0.412424 + G * 0.357579 + B * 0.180464;
				// Y carries the luminance weights, so pure green (0, 255, 0) gives Y of about
				// 71.5.
				xyz.Y = R * 0.212656 + G * 0.715158 + B * 0.0721856;
				xyz.Z = R * 0.0193324 + G * 0.119193 + B * 0.950444;

				return xyz;
			}

			/// <summary>
			/// Expects H, S and L as fractions in 0..1, with H a fraction of a full turn. L of 0
			/// gives black and S of 0 gives grey at level L.
			/// </summary>
			public static Color HSL_to_RGB(HSL hsl)
			{
				double r = 0, g = 0, b = 0;
				if (hsl.L != 0)
				{
					if (hsl.S == 0)
						r = g = b = hsl.L;
					else
					{
						double temp2;
						if (hsl.L < 0.5)
							temp2=hsl.L*(1.0+hsl.S);
						else
							temp2=hsl.L+hsl.S-(hsl.L*hsl.S);
						double temp1=2.0*hsl.L-temp2;
						double[] temp3 = new double[3] 
						{hsl.H + 1.0/3.0,
						 hsl.H,
						 hsl.H - 1.0/3.0};
						double[] clr = new double[3] {0,0,0};
						// Each channel samples the hue offset by +1/3, 0 and -1/3 of a turn,
						// wrapped into 0..1, along a piecewise ramp between temp1 and temp2.
						for (int i=0;i<3;i++)
						{
							if (temp3[i] < 0)
								temp3[i] += 1.0;
							if (temp3[i] > 1)
								temp3[i] -= 1.0;										
							if (6.0*temp3[i] < 1)
								clr[i]=temp1+(temp2-temp1)*temp3[i]*6.0;
							else if (2.0*temp3[i] < 1)
								clr[i]=temp2;
							else if (3.0*temp3[i] < 2.0)
								clr[i]=(temp1+(temp2-temp1)*((2.0/3.0)-temp3[i])*6.0);
							else
								clr[i]=temp1;
						}
						r = clr[0];
						g = clr[1];
						b = clr[2];
					}
				}
				// Casting to int truncates, so 0.999 * 255 becomes 254.
				return Color.FromArgb((int)(255*r),(int)(255*g),(int)(255*b));
			}

			public static float Min3(float a, float b, float c) 
			{ 
				float r = a;
				if (b < r) r = b;
				if (c < r) r = c;
				return r;
			}

			public static float Max3(float a, float b, float c) 
			{ 
				float r = a;
				if (b > r) r = b;
				if (c > r) r = c;
				return r;
			}

			/// <summary>
			/// Returns H as a fraction of a turn in 0..1. For pure red, delta is 1 and l is 0.5, so
			/// s = 1/(2 - 1 - 0) = 1; deltaB and deltaG are both 2/3, so h = 0.
			/// </summary>
			public static HSL RGB_to_HSL(Color c)
			{	
				float h = 0, s = 0; 

				float r = c.R / 255f, g = c.G / 255f, b = c.B / 255f;

				float min = Min3(r, g, b);
				float max = Max3(r, g, b);
				float delta = max - min;
				float l = (max + min) / 2;
        
				if (delta == 0)
				{
						h = 0;
						s = 0.0f;
				}
				else
				{
					// Saturation
					if (l < 0.5)
						s = delta / (max + min);
					else
						s = delta / (2f - max - min);

					// Hue
					float deltaR = (((max - r) / 6f) + (delta / 2f)) / delta;
					float deltaG = (((max - g) / 6f) + (delta / 2f)) / delta;
					float deltaB = (((max - b) / 6f) + (delta / 2f)) / delta;

					// The first channel equal to max wins when two channels tie.
					if (r == max)
					{
						h = deltaB - deltaG;
					}
					else if (g == max)
					{
						h = (1f / 3f) + deltaR - deltaB;
					}
					else if (b == max)
					{
						h = (2f / 3f) + deltaG - deltaR;
					}
					if (h < 0)
						h += 1f;
					if (h > 1)
						h -= 1f;
				}

				HSL hsl = new HSL();
				hsl.H = h;
				hsl.S = s;
				hsl.L = l;
				return hsl;
			}
		
			/// <summary>
			/// Adding 2π before the modulo moves Atan2's -π..π range into 0..2π. For example, a = 0
			/// and b = -1 give 3π/2.
			/// </summary>
			public static LCH Lab_to_LCH(Lab lab)
			{
				return new LCH() {L = lab.L, C = Math.Sqrt(lab.a * lab.a + lab.b * lab.b), H = (Math.Atan2(lab.b, lab.a) + 2 * Math.PI) % (2 * Math.PI)};
			}

			/// <summary>
			/// Expects H in radians, as produced by Lab_to_LCH.
			/// </summary>
			public static Lab LCH_to_Lab(LCH lch)
			{
				return new Lab() {L = lch.L, a = lch.C * Math.Cos(lch.H), b = lch.C * Math.Sin(lch.H) }; 
			}
		}

		
	}
