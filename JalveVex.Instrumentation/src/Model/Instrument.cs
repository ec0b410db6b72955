/*
 * Represents a whole drawing as a root element that holds a style collection, an overall size and
 * grid settings, with hit testing and painting delegated to the inherited composite behaviour.
 * Invalidation is batched: BeginUpdate and EndUpdate keep a nesting counter, and while it is above
 * zero each invalidation only sets a flag, which EndUpdate turns into one repaint of the full
 * bounds. The drawing renders itself to a GDI+ bitmap through the inherited Paint, or to SVG or
 * Flash through an exporter. File and stream overloads of SaveAsImage funnel into a few stream
 * methods. Write and Read persist the drawing through XSerializationManager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;
using JalveVex.Instrumentation.Styles;
using JalveVex.Framework.Export;
using System.Runtime.CompilerServices;
using System.IO;

namespace JalveVex.Instrumentation.Model
{
	[Designer(typeof(InstrumentDesigner), typeof(ElementDesigner))]
	public class Instrument : Composite, IRootElement
	{
		#region Members
		private bool enabled;
		private bool focused;
		private JalveVex.Instrumentation.Styles.StyleCollection styles;
		private JalveVex.Framework.Drawing.Vector size;
		private double gridStep;
		private bool snapToGrid;
		private bool showGrid;
		private JalveVex.Framework.Drawing.Unit measureUnit;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; invalidation is deferred whenever this is above
		/// zero.
		/// </summary>
		private int updateCount;
		/// <summary>
		/// Set when an invalidation was deferred during an update block; InvalidateCore clears it.
		/// </summary>
		private bool needUpdate;
		#endregion
		#region Operations

		/// <summary>
		/// Handler for the style collection's Added event; gives a nameless style the name "Style"
		/// followed by the collection count at the moment the event fires, so with three styles
		/// reported the new one becomes Style3.
		/// </summary>
		private void StyleCollectionAdded(Style style)
		{
			if(style.Name.Length == 0)
			{
				style.Name = "Style" + Styles.Count.ToString();
			}

		}

		#endregion
		#region Properties

		/// <summary>
		/// Returns empty instrument
		/// </summary>
		public static Instrument EmptyInstrument
		{
			get
			{
				// Each read of this property builds a new instance, so callers never share one;
				// the constructor already sets the same name.
				Instrument instrument = new Instrument();
				instrument.Name = "Instrument";
				
				return instrument;
			}
		}

		#region Behaviour
		/// <summary>
		/// Indicates whether instrument element is enabled
		/// </summary>
		[XSerializable]
		[DefaultValue(true), Category("Behaviour")]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				// The change guard skips recalculation and repainting when the same value is
				// assigned again.
				if(enabled != value)
				{
					enabled = value;
				
					// State is recalculated before invalidating, so the repaint reflects the new
					// value.
					Recalculate();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Indicates that instrument are focused
		/// </summary>
		[XSerializable]
		[DefaultValue(false)]
		[Category("Behaviour")]
		public bool Focused
		{
			get
			{
				return focused;
			}
			set
			{
				if(focused != value)
				{
					focused = value;
					
					Recalculate();
					Invalidate();
				}
			}
		}
		#endregion
		#region Appearance
		/// <summary>
		/// Returns collection of styles
		/// </summary>
		[XSerializable]
		[Category("Appearance")]
		public StyleCollection Styles 
		{
			get 
			{
				return styles;
			}
		}
		#endregion
		#region Geometry

		/// <summary>
		/// Returns or sets geometry size
		/// </summary>
		[XSerializable]
		[Category("Geometry")]
		public Vector Size
		{
			get
			{
				return size;
			}
			set
			{
				// Bounds and GetBoundedBox derive from Size, so the Invalidate below already
				// covers the new extent.
				if(size != value)
				{
					size = value;
					
					Recalculate();
					Invalidate();
				}
			}
		}
		#endregion
		#region Bounds
		/// <summary>
		/// Gets the dimensions of instrument
		/// </summary>
		[Browsable(false)]
		public VectorRectangle Bounds
		{
			get
			{
				// The origin is always Vector.Empty; only Size defines the extent.
				return new VectorRectangle(Vector.Empty, Size);
			}
		}
		/// <summary>
		/// Gets the distance between grid lines
		/// </summary>
		[XSerializable]
		[Category("Design")]
		[TypeConverter(typeof(MeasuredDoubleConverter))]
		[DefaultValue(50)]
		public double GridStep
		{
			get 
			{
				return gridStep;
			}
			set
			{
				// Zero and negative values are ignored and the previous step stays, so gridStep is
				// always positive, starting at 50 from the constructor.
				if(value > 0)
				{
					gridStep = value;
				}
			}
		}
		/// <summary>
		/// Indicates that algorithms should snap points to grid
		/// </summary>
		[XSerializable]
		[Category("Design")]
        [DefaultValue(true)]
		public bool SnapToGrid 
		{
			get 
			{
				return snapToGrid;
			}
			set 
			{
				snapToGrid = value;
			}
		}
		/// <summary>
		/// Indicates that instrument should show grid lines
		/// </summary>
		[XSerializable]
		[Category("Design")]
        [DefaultValue(true)]
		public bool ShowGrid 
		{
			get 
			{
				return showGrid;
			}
			set 
			{
				showGrid = value;
			}
		}
		/// <summary>
		/// Returns or sets measured unit
		/// </summary>
		[XSerializable]
		[Category("Design")]
		public Unit MeasureUnit 
		{
			get 
			{
				return measureUnit;
			}
			set 
			{
				measureUnit = value;
			}
		}
		#endregion
		#endregion
		#region Methods

		#region IElement Members
		public override void Invalidate()
		{
			Invalidate(GetBoundedBox());
		}
		/// <summary>
		/// Outside an update block the rectangle is repainted at once; inside one only the flag is
		/// set and the rectangle is dropped, because EndUpdate repaints the whole bounding box
		/// instead.
		/// </summary>
		public override void Invalidate(VectorRectangle rectangle)
		{
			if(updateCount == 0)
			{
				InvalidateCore(rectangle);
				return;
			}

			needUpdate = true;
		}
		#endregion
		#region Invalidate
		private InvalidateEventHandler invalidated;
		public event InvalidateEventHandler Invalidated
		{
			// Synchronized accessors lock the instance while the delegate is combined or removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				invalidated = (InvalidateEventHandler)Delegate.Combine(invalidated, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				invalidated = (InvalidateEventHandler)Delegate.Remove(invalidated, value);
			}
		}
		/// <summary>
		/// The base invalidates the requested rectangle, but subscribers always receive the full
		/// bounding box, whatever rectangle was passed.
		/// </summary>
		private void InvalidateCore(VectorRectangle rectangle)
		{
			base.Invalidate(rectangle);

			if(invalidated != null)
				invalidated(this, new InvalidateEventArgs(GetBoundedBox()));

			// Clearing the flag here means a later EndUpdate will not repaint again for work
			// already flushed.
			needUpdate = false;
		}
		#endregion
		#region BeginUpdate & EndUpdate

		public void BeginUpdate()
		{
			updateCount++;
		}
		/// <summary>
		/// Calls must pair with BeginUpdate; an unmatched call throws before the counter can go
		/// negative. For Begin, Begin, set Size, End, End: the first End leaves the count at 1 and
		/// does nothing, and the second reaches 0, sees needUpdate and issues one repaint of the
		/// full bounds.
		/// </summary>
		public void EndUpdate()
		{
			if(updateCount <= 0)
				throw new InvalidOperationException("The EndUpdate operation should correspond to BeginUpdate");
			updateCount --;

			if(updateCount == 0 && needUpdate)
				InvalidateCore(GetBoundedBox());
		}
		#endregion
		#region GetElementAt
		public override IElement GetElementAt(Vector point)
		{
			// When no child is hit, the instrument itself is returned, so this override never
			// yields null.
			IElement result = base.GetElementAt(point);
			if(result == null)
				return this;
			return result;
		}
		#endregion

		/// <summary>
		/// Searches and returns Style with specified name
		/// </summary>
		/// <param name="name">Style name to search</param>
		/// <returns>finded Style or null if not found</returns>
		public override Style GetStyle(string name)
		{
			// Linear search with ordinal, case-sensitive string equality; the first style with
			// that name wins and null means no match.
			foreach(Style style in styles)
				if(style.Name == name)
					return style;

			return null;
		}

		public override VectorRectangle GetBoundedBox()
		{
			return Bounds;
		}

		#region GetObject
		public override object GetObject(string name)
		{
			// Lookup by name is delegated to the inherited GetByName.
			return GetByName(name);
		}
		#endregion

		#region CreateImage
		/// <summary>
		/// Creates image of InstrumentElement
		/// </summary>
		/// <param name="width">Width of image</param>
		/// <param name="height">Height o f image</param>
		/// <returns></returns>
		public Image CreateImage(int width, int height)
		{
			return CreateImage(width, height, 1);
		}

		public Image CreateImage(int width, int height, float scale)
		{
			
			// Pixel size is the requested size times scale, truncated: 400 by 200 at scale 1.5
			// gives a 600 by 300 bitmap. The caller owns the returned bitmap and must dispose it.
			Bitmap bitmap = new Bitmap( (int)(width * scale), (int)(height * scale));
			
			// With 300 dpi and PageUnit Document, which is 1/300 inch, one page unit maps to one
			// pixel.
			bitmap.SetResolution(300,300);
			using(System.Drawing.Graphics target = System.Drawing.Graphics.FromImage(bitmap))
			{
				GraphicStream graphic = new GDIPlusStream(target);

				target.PageUnit = GraphicsUnit.Document;
				target.TextRenderingHint = TextRenderingHint.AntiAlias;
				target.InterpolationMode = InterpolationMode.High;
				
				// These factors map instrument coordinates onto the bitmap: Size 200 by 100 with
				// width 400, height 200 and scale 1 gives sX = sY = 2.
				float sX = (float)(width * scale/Size.Width);
				float sY = (float)(height * scale/Size.Height);
				target.ScaleTransform(sX, sY);
				
				// White background is filled before the inherited Paint draws the elements over
				// it.
				target.FillRectangle(Brushes.White, 0, 0, (float)Size.Width*scale, (float)Size.Height*scale);
				
				Paint(new PaintArguments(graphic, VectorRectangle.Empty));
			}
			return bitmap;
		}

		public Image CreateImage(float resolution, float scale)
		{
	
			// Pixel dimensions are Size times scale times resolution divided by Unit.Inch.K,
			// truncated to int, then rendered with scale 1, so scale is applied only once, through
			// the size.
			return CreateImage((int)(this.Size.Width*scale*resolution/Unit.Inch.K), (int)(this.Size.Height*scale*resolution/Unit.Inch.K));

		}
		/// <summary>
		/// Crate image by resolution
		/// </summary>
		/// <param name="resolution">resolution in dpi - dot per inch</param>
		/// <returns>image</returns>
		public Image CreateImage(float resolution)
		{
			return CreateImage(resolution, 1);
		}
		/// <summary>
		/// Creates image with default resolution - 96 dpi
		/// </summary>
		/// <returns>image</returns>
		public Image CreateImage()
		{
			// 96 dpi is the default resolution used by the parameterless overloads.
			return CreateImage(96);
		}
		/// <summary>
		/// Saves InstrumentElement as image.
		/// Image format specified by file extension
		/// </summary>
		/// <param name="filename">File name of image</param>
		/// <param name="width">Width of image</param>
		/// <param name="height">Height of image</param>
		/// <param name="jpegQuality">Jpeg quality</param>
		public void SaveAsImage(string filename, int width, int height, int jpegQuality)
		{
			// FileMode.Create overwrites an existing file, and the using block closes the file
			// after saving; the other file overloads below follow the same pattern.
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, width, height, jpegQuality);
			}
		}

		public void SaveAsImage(string filename, int width, int height, float scale, int jpegQuality)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, width, height, scale, jpegQuality);
			}
		}

		public void SaveAsImage(string filename, int jpegQuality)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, jpegQuality);
			}
		}

		public void SaveAsImage(string filename, float resolution, int jpegQuality)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, resolution, jpegQuality);
			}
		}

		public void SaveAsImage(string filename, float resolution, float scale, int jpegQuality)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, resolution, scale, jpegQuality);
			}
		}

		public void SaveAsImage(string filename, int width, int height, PictureFormat format)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, width, height, format);
			}
		}

		public void SaveAsImage(string filename, int width, int height, float scale, PictureFormat format)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, width, height, scale, format);
			}
		}

		public void SaveAsImage(string filename, PictureFormat format)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, format);
			}
		}

		public void SaveAsImage(string filename, float resolution, PictureFormat format)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, resolution, format);
			}
		}

		public void SaveAsImage(string filename, float resolution, float scale, PictureFormat format)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				SaveAsImage(stream, resolution, scale, format);
			}
		}

		public void SaveAsImage(Stream stream, int width, int height, int jpegQuality)
		{

			SaveAsImage(stream, width, height, 1, jpegQuality);
		}

		public void SaveAsImage(Stream stream, int width, int height, float scale, int jpegQuality)
		{

			// The image is disposed once it has been encoded to the stream.
			using(Image image = CreateImage(width, height, scale))
			{
				SaveImage(stream, image, jpegQuality);
			}
		}
    
		public void SaveAsImage(Stream stream, int jpegQuality)
		{
			SaveAsImage(stream, 96, jpegQuality);
		}

		public void SaveAsImage(Stream stream, float resolution, int jpegQuality)
		{
			SaveAsImage(stream, resolution, 1, jpegQuality);
		}

		public void SaveAsImage(Stream stream, float resolution, float scale, int jpegQuality)
		{
			using(Image image = CreateImage(resolution, scale))
			{
				SaveImage(stream, image, jpegQuality);
			}
		}

		/// <summary>
		/// Always encodes as JPEG with the given quality, whatever the target file name's extension
		/// is.
		/// </summary>
		private void SaveImage(Stream stream, Image image, int jpegQuality)
		{
			// setup jpeg compression info
			ImageCodecInfo codec = GetEncoderInfo("image/jpeg");
			EncoderParameter parameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, jpegQuality);
			EncoderParameters ecodecParameters = new EncoderParameters(1);
			ecodecParameters.Param[0] = parameter;
				
			image.Save(stream, codec, ecodecParameters);
		}

		/// <summary>
		/// Returns image encoding parameters
		/// </summary>
		/// <param name="mimeType"></param>
		/// <returns></returns>
		private ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			// Linear scan of installed GDI+ encoders by MIME type; returns null when none matches.
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; j++)
			{
				if(encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}

		public void SaveAsImage(Stream stream, int width, int height, PictureFormat format)
		{
			SaveAsImage(stream, width, height, 1, format);
		}

		public void SaveAsImage(Stream stream, int width, int height, float scale, PictureFormat format)
		{
			// Vector formats bypass the bitmap entirely: width and height are ignored and only
			// scale sizes the output.
			if(format == PictureFormat.Svg)
			{
				Export(SVGExport.Instance, stream, scale);
				return;
			} 
			if(format == PictureFormat.Flash)
			{
				Export(FlashExport.Instance, stream, scale);
				return;
			}
			
			// For raster formats the bitmap is created before the switch, so an unknown format
			// throws only after rendering, and the using block still disposes the image.
			using(Image image = CreateImage(width, height, scale))
			{
				switch(format)
				{
					case PictureFormat.Bmp:
						image.Save(stream, ImageFormat.Bmp);
						break;
					case PictureFormat.Gif:
						image.Save(stream, ImageFormat.Gif);
						break;
					case PictureFormat.Jpeg:
						image.Save(stream, ImageFormat.Jpeg);
						break;
					case PictureFormat.Png:
						image.Save(stream, ImageFormat.Png);
						break;
					default:
						throw new NotImplementedException("Unknown format");
				}
			}
		}

		public void SaveAsImage(Stream stream, PictureFormat format)
		{
			SaveAsImage(stream, 96, format);
		}

		public void SaveAsImage(Stream stream, float resolution, PictureFormat format)
		{
			SaveAsImage(stream, resolution, 1, format);
		}

		public void SaveAsImage(Stream stream, float resolution, float scale, PictureFormat format)
		{
			// As with the width and height overload, SVG and Flash ignore resolution and use only
			// scale.
			if(format == PictureFormat.Svg)
			{
				Export(SVGExport.Instance, stream, scale);
				return;
			} 
			if(format == PictureFormat.Flash)
			{
				Export(FlashExport.Instance, stream, scale);
				return;
			}
			
			using(Image image = CreateImage(resolution, scale))
			{
				SaveImage(stream, format, image);
			}
		}


		/// <summary>
		/// Maps the raster formats to GDI+ image formats; any other value throws
		/// NotImplementedException.
		/// </summary>
		private void SaveImage(Stream stream, PictureFormat format, Image image)
		{

			switch( format )
			{
				case PictureFormat.Bmp:
					image.Save(stream, ImageFormat.Bmp);
					break;
				case PictureFormat.Gif:
					image.Save(stream, ImageFormat.Gif);
					break;
				case PictureFormat.Jpeg:
					image.Save(stream, ImageFormat.Jpeg);
					break;
				case PictureFormat.Png:
					image.Save(stream, ImageFormat.Png);
					break;
				default:
					throw new NotImplementedException("Unknown format");
			}
		}

		private void Export(Export export, Stream stream, float scale)
		{
			// Output is sized to Size times scale, and the uniform matrix below maps instrument
			// coordinates onto it.
			GraphicStream graphicStream = export.GetGraphicStream(stream, Size*scale);
			graphicStream.Transform(new Matrix(scale, 0, 0, scale, 0, 0));
			Paint(new PaintArguments(graphicStream, VectorRectangle.Empty));
			// The graphic stream is flushed before the exporter, so drawn content is handed over
			// before the exporter completes its output.
			graphicStream.Flush();
			export.Flush();
		}
		#endregion
		#region Read/Write
		/// <summary>
		/// Writes instrument to specified file
		/// </summary>
		/// <param name="filename">File name</param>
		public void Write(string filename)
		{
			using(FileStream stream = new FileStream(filename, FileMode.Create))
			{
				Write(stream);
			}
		}
		/// <summary>
		/// Writes instrument to specified stream
		/// </summary>
		/// <param name="stream">Stream to write</param>
		public void Write(Stream stream)
		{
			// Only members marked XSerializable, such as Size, GridStep and Styles, are expected
			// to be persisted.
			XSerializationManager.Write(this, stream);
		}
	
		/// <summary>
		/// Reads instrument from specified file
		/// </summary>
		/// <param name="filename">File name</param>
		public static new Instrument Read(string filename)
		{
			// The as cast yields null when the file deserializes to something other than an
			// Instrument; new hides the inherited Read.
			return XSerializationManager.Read(filename) as Instrument;
		}
	
		/// <summary>
		/// Reads instrument from specified stream
		/// </summary>
		/// <param name="stream">Stream to read</param>
		public static new Instrument Read(Stream stream)
		{
			return XSerializationManager.Read(stream) as Instrument;
		}

		#endregion
		#endregion

		/// <summary>
		/// Creates an empty instrument named "Instrument" with a "Default" style
		/// </summary>
		public Instrument()
		{
			// Subscribing before adding Default keeps the naming handler active for every added
			// style; Default already has a name, so the handler leaves it unchanged.
			styles = new StyleCollection();
			styles.Added += new StyleEventHandler(StyleCollectionAdded);
			// These values match the DefaultValue attributes on the properties; focused stays
			// false, and Size is not assigned here.
			enabled = snapToGrid = showGrid = true;
			gridStep = 50;
			measureUnit = Unit.Pixel;
			Name = "Instrument";
			styles.Add(new Style("Default", new SimpleStroke(LineStyle.Solid, Color.Black, 1), new SolidFill(Color.White)));
		}
	}
}
