using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using JalveVex.Framework.Drawing;
using JalveVex.Instrumentation.Model;
using Xunit;
using Color = System.Drawing.Color;

namespace JalveVex.Tests
{
	/// <summary>
	/// Instruments saved as SVG and Flash through Instrument.SaveAsImage.
	/// </summary>
	public class ExportTests
	{
		/// <summary>
		/// Reads bit fields, most significant bit first.
		/// </summary>
		class BitReader
		{
			readonly byte[] data;
			public int Bit;

			public BitReader(byte[] data, int offset)
			{
				this.data = data;
				Bit = offset * 8;
			}

			public int U(int n)
			{
				int value = 0;
				for (; n > 0; n--, Bit++)
					value = value << 1 | data[Bit >> 3] >> (7 - (Bit & 7)) & 1;
				return value;
			}

			public int S(int n)
			{
				int value = U(n);
				return value >> (n - 1) != 0 ? value - (1 << n) : value;
			}

			public void Skip(int bits)
			{
				Bit += bits;
			}

			public int Byte()
			{
				Bit = (Bit + 7) & ~7;
				return U(8);
			}
		}

		/// <summary>
		/// A 2 x 1 inch instrument: a red circle outlined in blue, a green rectangle turned by 30 degrees, a label, a pentagon.
		/// </summary>
		static Instrument CreateInstrument()
		{
			Instrument instrument = new Instrument();
			instrument.Size = new Vector(600, 300);
			Circle circle = new Circle();
			circle.Center = new Vector(100, 100);
			circle.Radius = 50;
			circle.Fill = new SolidFill(Color.Red);
			circle.Stroke = new SimpleStroke(LineStyle.Solid, Color.Blue, 4);
			Rectangle rectangle = new Rectangle();
			rectangle.Center = new Vector(300, 100);
			rectangle.Size = new Vector(100, 60);
			rectangle.Angle = 30;
			rectangle.Fill = new SolidFill(Color.Green);
			Label label = new Label();
			label.Center = new Vector(300, 220);
			label.Size = new Vector(300, 80);
			label.Text = "Hi";
			label.Font = new FontDescriptor("Arial", 20);
			Polygon pentagon = new Polygon();
			pentagon.Center = new Vector(500, 150);
			pentagon.Radius = 60;
			pentagon.Sides = 5;
			pentagon.Stroke = new SimpleStroke(LineStyle.Solid, Color.Black, 2);
			instrument.Elements.Add(circle);
			instrument.Elements.Add(rectangle);
			instrument.Elements.Add(label);
			instrument.Elements.Add(pentagon);
			return instrument;
		}

		/// <summary>
		/// Saves through the two SaveAsImage overloads that export (the others only forward to them), at scale 1 and 2;
		/// returns each scale and output.
		/// </summary>
		static List<KeyValuePair<float, byte[]>> SaveAll(Instrument instrument, PictureFormat format)
		{
			MemoryStream one = new MemoryStream(), two = new MemoryStream();
			instrument.SaveAsImage(one, 300f, 1f, format);
			instrument.SaveAsImage(two, 10, 10, 2f, format);
			return new List<KeyValuePair<float, byte[]>> { new KeyValuePair<float, byte[]>(1, one.ToArray()), new KeyValuePair<float, byte[]>(2, two.ToArray()) };
		}

		/// <summary>
		/// Walks the tags after the SWF header: FileAttributes, SetBackgroundColor, each DefineShape3 placed by
		/// PlaceObject2 at the next depth, ShowFrame, and End at the end of the file. Returns per shape its curved and
		/// straight edges, left and right (twips), checking that its records end with the tag.
		/// </summary>
		static List<int[]> Shapes(byte[] swf)
		{
			BitReader reader = new BitReader(swf, 8);
			reader.Skip(4 * reader.U(5));
			int at = (reader.Bit + 7) / 8 + 4;
			List<int> codes = new List<int>();
			List<int[]> shapes = new List<int[]>();
			while (codes.Count == 0 || codes[codes.Count - 1] != 0)
			{
				int code = BitConverter.ToUInt16(swf, at) >> 6, length = BitConverter.ToUInt16(swf, at) & 63;
				at += 2;
				if (length == 63)
				{
					length = BitConverter.ToInt32(swf, at);
					at += 4;
				}
				codes.Add(code);
				if (code == 32)
				{
					BitReader shape = new BitReader(swf, at + 2);
					int bits = shape.U(5), left = shape.S(bits), right = shape.S(bits);
					shape.Skip(2 * bits);
					shape.Skip(shape.Byte() * 40);
					shape.Skip(shape.Byte() * 48);
					int fillBits = shape.U(4), lineBits = shape.U(4);
					int[] edges = { 0, 0, left, right };
					while (true)
					{
						if (shape.U(1) == 1)
						{
							bool straight = shape.U(1) == 1;
							int n = shape.U(4) + 2;
							edges[straight ? 1 : 0]++;
							shape.Skip(!straight ? 4 * n : shape.U(1) == 1 ? 2 * n : 1 + n);
							continue;
						}
						// Style change record: new styles, line style, fill style 1, fill style 0, move; none is the end.
						int flags = shape.U(5);
						if (flags == 0)
							break;
						if ((flags & 1) != 0)
							shape.Skip(2 * shape.U(5));
						shape.Skip((flags >> 1 & 1) * fillBits + (flags >> 2 & 1) * fillBits + (flags >> 3 & 1) * lineBits);
					}
					Assert.Equal(at + length, (shape.Bit + 7) / 8);
					shapes.Add(edges);
				}
				if (code == 26)
					Assert.Equal(shapes.Count, BitConverter.ToUInt16(swf, at + 1));
				at += length;
			}
			Assert.Equal(swf.Length, at);
			Assert.Equal("69 9 " + string.Concat(Enumerable.Repeat("32 26 ", shapes.Count)) + "1 0", string.Join(" ", codes));
			return shapes;
		}

		/// <summary>
		/// SVG: a document of the instrument's size times the scale (pixels at 96 dpi) holding the painted elements.
		/// </summary>
		[Fact]
		public void SvgHoldsThePaintedElementsAtSizeTimesScale()
		{
			List<KeyValuePair<float, byte[]>> saved = SaveAll(CreateInstrument(), PictureFormat.Svg);
			foreach (KeyValuePair<float, byte[]> svg in saved)
			{
				XmlDocument document = new XmlDocument();
				document.Load(new MemoryStream(svg.Value));
				Assert.Equal((192 * svg.Key).ToString(), document.DocumentElement.GetAttribute("width"));
				Assert.Equal((96 * svg.Key).ToString(), document.DocumentElement.GetAttribute("height"));
			}
			XmlDocument picture = new XmlDocument();
			picture.Load(new MemoryStream(saved[0].Value));
			XmlNamespaceManager names = new XmlNamespaceManager(picture.NameTable);
			names.AddNamespace("s", "http://www.w3.org/2000/svg");
			Assert.NotNull(picture.SelectSingleNode("//s:circle[@r='50' and @fill='#ff0000']", names));
			Assert.NotNull(picture.SelectSingleNode("//s:circle[@r='50' and @stroke='#0000ff' and @stroke-width='4']", names));
			Assert.NotNull(picture.SelectSingleNode("//s:g[starts-with(@transform, 'matrix(0.866 0.5 ')]/s:rect[@width='100' and @fill='#008000']", names));
			Assert.Equal("Hi", picture.SelectSingleNode("//s:text", names).InnerText);
			Assert.Equal(5, picture.SelectSingleNode("//s:polygon", names).Attributes["points"].Value.Split(' ').Length);
		}

		/// <summary>
		/// Flash: an uncompressed SWF 8 file of its own length, a frame of the instrument's size times the scale in twips
		/// (20 a pixel at 96 dpi), 12 frames a second, one frame, and a shape for each painted figure: the circle's fill
		/// and outline of curves, the turned rectangle, the label's outline and the pentagon of straight edges.
		/// </summary>
		[Fact]
		public void FlashHoldsAShapeForEachPaintedFigure()
		{
			List<KeyValuePair<float, byte[]>> saved = SaveAll(CreateInstrument(), PictureFormat.Flash);
			foreach (KeyValuePair<float, byte[]> file in saved)
			{
				byte[] swf = file.Value;
				Assert.Equal(new byte[] { (byte)'F', (byte)'W', (byte)'S', 8 }, swf.Take(4));
				Assert.Equal(swf.Length, BitConverter.ToInt32(swf, 4));
				BitReader frame = new BitReader(swf, 8);
				int bits = frame.U(5);
				Assert.Equal(new int[] { 0, (int)(3840 * file.Key), 0, (int)(1920 * file.Key) }, new int[] { frame.S(bits), frame.S(bits), frame.S(bits), frame.S(bits) });
				Assert.Equal(new byte[] { 0, 12, 1, 0 }, swf.Skip((frame.Bit + 7) / 8).Take(4));
				// Curved and straight edges; the label's outline has straight edges only.
				List<string> edges = Shapes(swf).ConvertAll(s => s[0] + " " + s[1]);
				Assert.Matches("^0 [1-9][0-9]+$", edges[3]);
				edges.RemoveAt(3);
				Assert.Equal(new string[] { "8 0", "8 0", "0 4", "0 5" }, edges);
			}
			// At scale 1: the circle, its outline widened by the 4-unit line, the rectangle turned about its centre, the
			// pentagon after it (the text's bounds depend on the font).
			List<string> bounds = Shapes(saved[0].Value).ConvertAll(s => s[2] + ".." + s[3]);
			bounds.RemoveAt(3);
			Assert.Equal(new string[] { "320..960", "307..973", "1547..2293", "2829..3571" }, bounds);
			// At scale 2 the drawing is scaled with the frame.
			List<int[]> doubled = Shapes(saved[1].Value);
			Assert.InRange(doubled[0][2], 639, 641);
			Assert.InRange(doubled[4][3], 7141, 7143);
		}
	}
}
