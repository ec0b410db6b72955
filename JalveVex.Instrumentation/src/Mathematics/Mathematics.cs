namespace JalveVex.Instrumentation.Mathematics
{
	using System;
	using System.Drawing;
	
	/// <summary>
	/// Direction of the Widget;
	/// </summary>
	public enum Direction {X, Y}

   /// <summary>
   /// Variant of the Rectangle structure. Made for possibility of casting in constructor functions.
   /// </summary>
	public struct VectorRectangle
   {
      /// <summary>
      /// All coordinates are decimal, so sums stay exact until Round or Truncate turns them into
      /// pixels.
      /// </summary>
      public System.Decimal X { get { return x;} set{x=value;} } //The x-coordinate of the upper-left corner of this Rectangle structure.
      public System.Decimal Y { get { return y;} set{y=value;} } //The y-coordinate of the upper-left corner of this Rectangle structure.
      public System.Decimal Width { get { return width;} set{width=value;} } //The width of this Rectangle structure.
      public System.Decimal Height { get { return height;} set{height=value;} } //The height of this Rectangle structure.

      public Vector Location { get {return new Vector(x,y);} set {x=value.X; y = value.Y; } }  //The coordinates of the upper-left corner of this Rectangle structure.
      public Vector Size { get { return new Vector(width, height);} set {width = value.X; height = value.Y; }}   //The size of this Rectangle structure.
      public decimal Top { get { return y; } } //The y-coordinate of the top edge of this Rectangle structure.
      public decimal Bottom { get { return y+ height; }}  //The y-coordinate of the bottom edge of this Rectangle structure.
      public decimal Left { get { return x; }}  //The x-coordinate of the left edge of this Rectangle structure.
      public decimal Right { get { return x+ width; } } //The x-coordinate of the right edge of this Rectangle structure.
      public Vector TopLeft { get { return new Vector(Left, Top); } } //The coordinates of the top-left corner of this Rectangle structure.
      public Vector BottomLeft { get { return new Vector(Left, Bottom); } }  //The coordinates of the bottom-left corner of this Rectangle structure.
      public Vector TopRight { get { return new Vector(Right, Top); } }  //The coordinates of the top-right corner of this Rectangle structure.
      public Vector BottomRight { get { return new Vector(Right, Bottom); } }  //The coordinates of the bottom-right corner of this Rectangle structure.
      public decimal CenterX { get { return x + width / 2; } } //The x-coordinate of the horizontal center of this Rectangle structure.
      public decimal CenterY { get { return y + height / 2; }}  //The y-coordinate of the vertical center of this Rectangle structure.
      public Vector TopCenter { get { return new Vector(CenterX,Top); } }  //The coordinates of the top edge of this Rectangle structure.
      public Vector BottomCenter { get { return new Vector(CenterX, Bottom); } }  //The coordinates of the bottom edge of this Rectangle structure.
      public Vector LeftCenter { get { return new Vector(Left, CenterY); } } //The coordinates of the left edge of this Rectangle structure.
      public Vector RightCenter { get { return new Vector(Right, CenterY); } } //The coordinates of the right edge of this Rectangle structure.
      public Vector Center { get { return new Vector(CenterX, CenterY);} } //The coordinates of the center of this Rectangle structure. 

		#region constructors
		public VectorRectangle(System.Decimal x, System.Decimal y, System.Decimal width, System.Decimal height)
		{
			this.x=x; this.y=y; this.width=width; this.height=height;
		}

		public VectorRectangle(Vector location, Vector size) :this(location.X, location.Y, size.X, size.Y) {}

		public VectorRectangle(Rectangle rect):this(rect.X, rect.Y, rect.Width, rect.Height){}
		public VectorRectangle(RectangleF rect):this((decimal)rect.X, (decimal)rect.Y, (decimal)rect.Width, (decimal)rect.Height){}
		#endregion

		public override int GetHashCode() {return base.GetHashCode ();}

		public decimal Area(){return Width * Height;}
		
		public bool Contains(Vector v)
		{
			VectorRectangle r=PositiveRectangle();
			return r.Left <= v.X && v.X <= r.Right  &&  r.Top <= v.Y && v.Y <= r.Bottom;
		}

		/// <summary>
		/// Width or height may be negative when the rectangle is built from a start point and a
		/// signed length; this turns it into the same area with a non-negative size. For example,
		/// x=100, width=-30 gives x=70, width=30.
		/// </summary>
		public VectorRectangle PositiveRectangle()
		{
		   //Gets positive rectangle for any rectangle.<br/>
         // This function is appropriate either for direct vs revers scales
			decimal x= Math.Min(Left, Right), y = Math.Min(Top, Bottom), width = Math.Abs(Width), height =Math.Abs(Height);
			return new VectorRectangle(x,y,width, height);
		}

   ///<summary>
   /// Gets quanted rectangle.<br/>
   ///Correspondent coordinate&amp;point propotiey and cordinate <br/>
	///of the rectabgle-out are quant to value by following. <br/>
	///If coord&amp;point is remainder from division on grid.<br/>
	///Size of the rectangle-out is not quant to value.
   ///</summary>
   public VectorRectangle Quant(decimal xGrid, decimal yGrid)
   { 
      // Location and Size are snapped to the grid separately, so the size is rounded as a length,
      // not taken from the snapped far corner.
      Vector p=Location;
      return new  VectorRectangle(p.Quant(xGrid,yGrid), Size.Quant(xGrid, yGrid));
   }
      /// <summary>
      /// Gets quanted rectangle by X (or not by Y as by grid).<br/>
      /// Location by X and Size by X are quant; Location by Y and Size by Y conserve invariable.<br/>
      /// </summary>
      public VectorRectangle QuantX(decimal xGrid)
      { 
         // Only the X components are snapped; Y location and height pass through as they are.
         Vector p=Location;
         return new  VectorRectangle(p.QuantX(xGrid), Size.QuantX(xGrid));
      }
      /// <summary>
      /// Gets quanted rectangle by Y (or not by X as by grid).<br/>
      /// Location by Y and Size by Y are quant; Location by X and Size by X conserve invariable.<br/>
      /// </summary>
      ///<param name="yGrid">Grid by Y.</param>
      public VectorRectangle QuantY(decimal yGrid)
      { 
         // Only the Y components are snapped; X location and width pass through as they are.
         Vector p=Location;
         return new  VectorRectangle(p.QuantY(yGrid), Size.QuantY(yGrid));
      }
   
      /// <summary>
      /// Tests whether this rectangle has both a Width and a Height of zero.
      /// </summary>
      /// <value>This property will return true when the values of both the Width and Height properties of this rectangle are zero.</value>
      public bool IsEmpty { get{return  width==0 && height==0;} }
      /// <summary>
      /// Any object that is not a VectorRectangle, null included, fails the cast and yields false
      /// instead of throwing.
      /// </summary>
      public override bool Equals(object o) { try { return this == (VectorRectangle) o; }catch{return false;}  }
      
      #region operators
      /// <summary>
      /// Two rectangles are equal only when location and size both match. A negative-size rectangle
      /// and its PositiveRectangle cover the same area but are not equal.
      /// </summary>
      public static bool operator == (VectorRectangle v1, VectorRectangle v2) { return (v1.Location == v2.Location && v1.Size == v2.Size); }
      public static bool operator != (VectorRectangle v1, VectorRectangle v2) { return (v1.Location != v2.Location || v1.Size != v2.Size); }
      public override string ToString() { return "{("+ Location.ToString()+";"+Size.ToString()+"}"; }
      #endregion
      
      #region casting
      public static implicit operator VectorRectangle(Rectangle rect) { return new VectorRectangle(rect); }
      public static implicit operator VectorRectangle(RectangleF rect) { return new VectorRectangle(rect); }
      /// <summary>
      /// Decimal to Single can lose precision for large or very fine values.
      /// </summary>
      public static implicit operator RectangleF(VectorRectangle rect) { return new RectangleF((Single) rect.X, (Single) rect.Y, (Single) rect.Width , (Single) rect.Height ); }
      /// <summary>
      /// Int32 casts cut toward zero, so 2.7 becomes 2 and -2.7 becomes -2. Use Round when the
      /// nearest pixel is wanted.
      /// </summary>
      public static explicit operator Rectangle(VectorRectangle rect) { return new Rectangle((Int32)rect.X, (Int32)rect.Y, (Int32)rect.Width , (Int32)rect.Height ); }
      #endregion      

      public Rectangle Truncate(){return new Rectangle((int) x, (int) y, (int) width, (int) height);}
      /// <summary>
      /// Math.Round on decimal rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4.
      /// </summary>
      public Rectangle Round() { return new Rectangle((int)Math.Round (x,0), (int) Math.Round(y,0), (int) Math.Round(width,0), (int) Math.Round(height,0));}
      #region private fields
      private System.Decimal x;
      private System.Decimal y;
      private System.Decimal width;
      private System.Decimal height;
      #endregion
   }

   /// <summary>
   /// Extension of the <i>System.Math</i> class built for .NET framework by Microsoft.
   /// It adds some constants, Math class does not provide.
   /// </summary>
   public class Math2
   {
      #region Math constants
      ///<summary>
      ///Gradus of degrees.
      ///<remarks>ratio = PI/180.</remarks>
      ///</summary>
      public const decimal Degrees = 0.0174532925199433M;

   #endregion
   }
}
