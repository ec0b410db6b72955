/*
 * Holds a 2-D value with decimal components that serves as both a point and a size, with polar
 * accessors, grid snapping, arithmetic and conversions to and from System.Drawing types. Rotation,
 * Lenght, FromPolar and Abs go through double math and cast back to decimal, so their results have
 * only double precision. The Direction-based constructors, indexer and GetSecondaryValue let
 * callers write code for one axis and swap X and Y with a Direction, as SwitchBase and Toggle do
 * for orientation.
 */
using System.Drawing;
using System;
namespace JalveVex.Instrumentation.Mathematics {
	public struct Vector {
		private decimal x;
		private decimal y;
		
		/// <summary>
		/// <para>Gets or sets value of X.</para>
		/// </summary>
		public decimal X {
			get { return x;}
			set { x=value;}
		}
        /// <summary>
        /// <para>Gets or sets value of Width (same as X).</para>
        /// </summary>
        public decimal Width {
            get { return x; }
            set { x = value; }
        }
        /// <summary>
        /// <para>Gets or sets value of Y.</para>
        /// </summary>
		public decimal Y {
			get { return y;}
			set { y=value;}
		}
        /// <summary>
        /// <para>Gets or sets value of Height (same as Y).</para>
        /// </summary>
        public decimal Height {
            get { return y; }
            set { y = value; }
        }
		/// <summary>
		/// <para>
		/// 	Gets or sets rotation of the vector. Returns value in the range [0...2PI).
		/// </para>
		/// </summary>
		public decimal Rotation {
			get {
				// Atan2 returns (-π, π]; adding 2π to negatives maps into [0, 2π), e.g. (0,-1)
				// gives -π/2, returned as 3π/2.
				double value=Math.Atan2((double)Y,(double)X);
				if (value<0) value+=2*Math.PI;
				return (decimal) value;
			}
			set {
				// Keeps the current length, so a zero-length vector stays at the origin whatever
				// angle is set.
				Vector vector=FromPolar(Lenght,value);
				X=vector.X;
				Y=vector.Y;
			}
		}
		/// <summary>
		///	Gets or sets lenght of the vector.
		/// </summary>
		public decimal Lenght {
			get {
				return Abs();
			}
			set {
				// Keeps the current angle; on the empty vector Atan2 gives 0, so setting length 5
				// yields (5,0).
				Vector vector=FromPolar(value,Rotation);
				X=vector.X;
				Y=vector.Y;
			}
		}
		public decimal this [Direction direction] {
			get {
				// Any Direction other than X reads or writes Y.
				if (direction==Direction.X) return X;
				else return Y;
			}
			set {
				if (direction==Direction.X) X=value;
				else Y=value;
			}
		}
		public Vector(decimal x,decimal y) {
			this.x=x;
			this.y=y;
		}
		public Vector(Point point):this(point.X,point.Y) {}
		public Vector(Size size):this(size.Width,size.Height) {}
		/// <summary>
		/// Casting a float NaN or infinity to decimal throws OverflowException.
		/// </summary>
		public Vector(SizeF size):this((decimal)size.Width,(decimal)size.Height) {}
		/// <summary>
		/// primary goes on the named axis: Direction.Y with 5 and 7 gives x=7, y=5.
		/// </summary>
		public Vector(Direction direction,decimal primary,decimal secodary) {
			if (direction==Direction.X) {
				x=primary;
				y=secodary;
			}
			else {
				y=primary;
				x=secodary;
			}
		}
		public Vector(Direction direction,Point point):this(direction,point.X,point.Y) {}
		public static Vector FromPolar(decimal Lenght,decimal angle) {
			return new Vector(Lenght*(decimal)Math.Cos((double)angle),Lenght*(decimal)Math.Sin((double)angle));
		}
		public static readonly Vector Empty=new Vector();
		public override int GetHashCode() {return 0;}
		public override bool Equals (object o) {
			return base.Equals (o);
		}
		public decimal Abs() {
			// The squares are summed in decimal first, so very large components throw
			// OverflowException before the square root.
			return (decimal) Math.Sqrt((double)(x*x+y*y));
		}
		/// <summary>
		/// Each axis snaps to the nearest multiple of its grid, and Math.Round on decimal rounds
		/// halves to even: x=12.5 with grid 5 gives 2.5→2, so 10, while 17.5 gives 20. A zero grid
		/// leaves that axis as is.
		/// </summary>
		public Vector Quant(decimal xGrid,decimal yGrid) {
			decimal resX;
			if (xGrid!=0) resX=Math.Round(x/xGrid)*xGrid;
			else resX=x;
			decimal resY;
			if (yGrid!=0) resY=Math.Round(y/yGrid)*yGrid;
			else resY=y;
			return new Vector(resX,resY);
		}
		public Vector QuantX(decimal xGrid) {
			decimal resX;
			if (xGrid!=0) resX=Math.Round(x/xGrid)*xGrid;
			else resX=x;
			return new Vector(resX,y);
		}
		public Vector QuantY(decimal yGrid) {
			decimal resY;
			if (yGrid!=0) resY=Math.Round(y/yGrid)*yGrid;
			else resY=y;
			return new Vector(x,resY);
		}
		/// <summary>
		/// Returns the axis not named by direction, the secondary slot of the Direction
		/// constructor.
		/// </summary>
		public decimal GetSecondaryValue(Direction direction) {
			if (direction==Direction.X) return Y;
			return X;
		}
		public bool IsEmpty{
			get { return x==0 && y==0;}
		}
		public static Vector operator +(Vector v) {
			return v;
		}
		public static Vector operator -(Vector v) {
			return new Vector(-v.X,-v.Y);
		}
		public static Vector operator +(Vector a,Vector b) {
			return new Vector(a.X+b.X,a.Y+b.Y);
		}
		public static Vector operator -(Vector a,Vector b) {
			return new Vector(a.X-b.X,a.Y-b.Y);
		}
		public static Vector operator *(Vector v,decimal a) {
			return new Vector(v.X*a,v.Y*a);
		}
		/// <summary>
		/// Multiplies component by component; this is not a dot product.
		/// </summary>
		public static Vector operator *(Vector a,Vector b) {
			return new Vector(a.X*b.X,a.Y*b.Y);
		}
		/// <summary>
		/// A zero divisor throws DivideByZeroException.
		/// </summary>
		public static Vector operator /(Vector v,decimal a) {
			return new Vector(v.X/a,v.Y/a);
		}
		public static bool operator ==(Vector v1,Vector v2) {
			return v1.X==v2.X && v1.Y==v2.Y;
		}
		public static bool operator !=(Vector v1,Vector v2) {
			return v1.X!=v2.X || v1.Y!=v2.Y;
		}
		public override string ToString() {
			return "{"+x.ToString()+";"+y.ToString()+"}";
		}
		public static implicit operator Vector(Point point) {
			return new Vector(point);
		}
		public static implicit operator Vector (Size size) {
			return new Vector(size);
		}
		public static implicit operator Vector (SizeF size) {
			return new Vector(size);
		}
		public static implicit operator SizeF(Vector vector) {
			return new SizeF((float) vector.X,(float) vector.Y);
		}
		/// <summary>
		/// The int casts drop the fraction toward zero, so -2.7 becomes -2; values outside int
		/// range throw OverflowException.
		/// </summary>
		public static explicit operator Point(Vector vector) {
			return new Point((int)vector.X,(int) vector.Y);
		}
		public static explicit operator Size(Vector vector) {
			return new Size((int)vector.X,(int) vector.Y);
		}
        /// <summary>
        /// <para>Truncates value to int, converts vector to new <see cref="Point"/>, and return it</para>
        /// </summary>
        /// <returns></returns>
        public Point Truncate() {
			return new Point((int) x,(int) y);
		}
        /// <summary>
        /// <para>Truncates value to int, converts vector to new <see cref="Size"/>, and return it</para>
        /// </summary>
        /// <returns></returns>
        public Size TruncateSize() {
			return new Size((int) x,(int) y);
		}
	}
}
