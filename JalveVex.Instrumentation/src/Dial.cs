/*
 * Draws a round dial control on top of the CircularControl scale and pointer. Its static layer
 * draws either a user image, placed according to ImagePosition with one colour keyed out, or a
 * drawn face. The drawn face is an outer disc and border, two short fans of radial lines, and an
 * inner disc and border. In both cases base.DrawStatic then draws the scale on top. Its dynamic
 * layer draws evenly spaced notches on the ring between the inner and outer radius. They are
 * offset by the angle of the current Value, so they turn as Value changes, and base.DrawDynamic
 * then draws the pointer over them. Face properties refresh the static layer, while notch
 * properties call Invalidate because notches belong to the dynamic layer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using JalveVex.Instrumentation.Mathematics;
using System.Drawing.Imaging;

namespace JalveVex.Instrumentation
{
    public class Dial : CircularControl
    {
        /// <summary>
        /// An image, if set, replaces the drawn face completely. The circles and radial lines are
        /// drawn only when DialImage is null.
        /// </summary>
        protected override void DrawStatic(System.Drawing.Graphics g)
        {
            if (dialImage != null)
            {
                ImageAttributes attr = new ImageAttributes();
                // Using the same colour as both the low and high bound of the key makes only
                // pixels of exactly ImageTransparentColor transparent.
                attr.SetColorKey(ImageTransparentColor, ImageTransparentColor);
                switch (this.ImagePosition)
                {
                    // The whole image is scaled to fill WorkRectangle, which may distort it if the
                    // aspect ratios differ.
                    case ImagePosition.Stretch:
                        g.DrawImage(dialImage, WorkRectangle, 0, 0, dialImage.Width, dialImage.Height, GraphicsUnit.Pixel, attr);
                        break;
                    // The source rectangle uses the same pixel coordinates as WorkRectangle. The
                    // image therefore stays unscaled and fixed to the control's origin, and only
                    // the part under the work area shows.
                    case ImagePosition.Normal:
                        g.DrawImage(dialImage,
                            WorkRectangle,
                            WorkRectangle.X, WorkRectangle.Y, WorkRectangle.Width, WorkRectangle.Height, GraphicsUnit.Pixel, attr);
                        break;
                    // The image keeps its own size and is centred in WorkRectangle. A larger image
                    // overflows the work area on all sides.
                    case ImagePosition.ControlCenter:
                        {
                            Rectangle r = new Rectangle(Round(WorkRectangle.X + WorkRectangle.Width / 2 - dialImage.Width / 2),
                                Round(WorkRectangle.Y + WorkRectangle.Height / 2 - dialImage.Height / 2),
                            dialImage.Width, dialImage.Height);
                            g.DrawImage(dialImage, r, 0, 0, dialImage.Width, dialImage.Height, GraphicsUnit.Pixel, attr);
                            break;
                        }
                    // The image keeps its own size and is centred on the dial's CenterPoint. This
                    // is the default position.
                    case ImagePosition.DialCenter:
                        {
                            Rectangle r = new Rectangle(Round(CenterPoint.X - dialImage.Width / 2),
                                Round(CenterPoint.Y - dialImage.Height / 2),
                                dialImage.Width, dialImage.Height);

                            g.DrawImage(dialImage, r, 0, 0, dialImage.Width, dialImage.Height, GraphicsUnit.Pixel, attr);
                            break;
                        }
                    default:
                        break;
                }
                attr.Dispose();
                // The scale is still drawn over the image before the early return, which skips the
                // drawn face below.
                base.DrawStatic(g);
                return;
            }
            // Отображение внешнего круга циферблата 
            if (externalCircleColor != Color.Transparent)
            {
                // Builds the bounding square of the disc from its centre and radius. Truncate
                // drops the fractional part to get whole-pixel coordinates.
                using (SolidBrush brush = new SolidBrush(externalCircleColor))
                    g.FillEllipse(brush,
                    new VectorRectangle(CenterPoint.X - externalCircleRadius, CenterPoint.Y - externalCircleRadius,
                    2 * externalCircleRadius, 2 * externalCircleRadius).Truncate());
            }
            // Отображение границы внешнего круга циферблата 
            if (externalCircleBorderColor != Color.Transparent)
            {
                using (Pen pen = new Pen(externalCircleBorderColor))
                    g.DrawEllipse(pen,
                    new VectorRectangle(CenterPoint.X - externalCircleRadius, CenterPoint.Y - externalCircleRadius,
                                2 * externalCircleRadius, 2 * externalCircleRadius).Truncate());
            }

            // Несущая часть 
            Pen p = new Pen(lightCircleColor);
            decimal angle = 120;
            decimal step = 3.0m;
            for (int i = 0; i < 10; ++i)
            {
                Vector p1 = Vector.FromPolar(InternalCircleRadius, angle * (decimal)(Math.PI / 180));
                Vector p2 = Vector.FromPolar(ExternalCircleRadius, angle * (decimal)(Math.PI / 180));
                // The polar y is subtracted from the centre because screen Y grows downward.
                // Positive angles therefore turn counter-clockwise on screen.
                p1.X += CenterPoint.X;
                p1.Y = CenterPoint.Y - p1.Y;
                p2.X += CenterPoint.X;
                p2.Y = CenterPoint.Y - p2.Y;

                g.DrawLine(p, Round(p1.X), Round(p1.Y), Round(p2.X), Round(p2.Y));

                // The mirrored line on the opposite side of the centre, at angle + 180°.
                p1 = Vector.FromPolar(InternalCircleRadius, (angle + 180) * (decimal)(Math.PI / 180));
                p2 = Vector.FromPolar(ExternalCircleRadius, (angle + 180) * (decimal)(Math.PI / 180));
                p1.X += CenterPoint.X;
                p1.Y = CenterPoint.Y - p1.Y;
                p2.X += CenterPoint.X;
                p2.Y = CenterPoint.Y - p2.Y;

                g.DrawLine(p, Round(p1.X), Round(p1.Y), Round(p2.X), Round(p2.Y));
                angle += step;
            }
            // A single pen is shared by all 20 lines, so it is disposed only after the loop.
            p.Dispose();

            // Отображение внутреннего круга циферблата 
            if (internalCircleColor != Color.Transparent)
            {
                // Drawn after the radial lines so the inner disc and its border cover their inner
                // ends.
                using (SolidBrush brush = new SolidBrush(internalCircleColor))
                    g.FillEllipse(brush,
                    new VectorRectangle(CenterPoint.X - internalCircleRadius, CenterPoint.Y - internalCircleRadius,
                    2 * internalCircleRadius, 2 * internalCircleRadius).Truncate());
            }
            // Отображение границы внутреннего круга циферблата 
            if (internalCircleBorderColor != Color.Transparent)
            {
                using (Pen pen = new Pen(internalCircleBorderColor))
                    g.DrawEllipse(pen,
                    new VectorRectangle(CenterPoint.X - internalCircleRadius, CenterPoint.Y - internalCircleRadius,
                                                        2 * internalCircleRadius, 2 * internalCircleRadius).Truncate());
            }
            // The scale is drawn last so ticks and labels sit above the drawn face.
            base.DrawStatic(g);
        }

        /// <summary>
        /// Notches are drawn only here, not in DrawStatic, because their position depends on Value.
        /// </summary>
        protected override void DrawDynamic(System.Drawing.Graphics g)
        {
            if (this.ShowNotches)
            {
                for (int i = 0; i < this.NotchesCount; ++i)
                {
                    // Spaces the notches evenly around the full circle and shifts them all by the
                    // angle of the current value: with 5 notches, the offsets are 0°, 72°, 144°,
                    // 216° and 288° plus ValueToAngle(Value). A NotchesCount of 0 or less skips
                    // the loop, so the division never runs.
                    decimal angle = 360m / NotchesCount * i + ValueToAngle(this.Value);
                    // The angle is converted back to a value because ToPoint takes a value, not an
                    // angle.
                    Vector p = ToPoint(AngleToValue(angle), internalCircleRadius);
                    Vector p1 = ToPoint(AngleToValue(angle), externalCircleRadius);
                    using (Pen pen = new Pen(NotchesColor))
                        g.DrawLine(pen, Round(p.X), Round(p.Y), Round(p1.X), Round(p1.Y));
                }
            }
            // The pointer is drawn after the notches so it stays on top of them.
            base.DrawDynamic(g);
        }
        #region DialOptionsNode
        #region Private Fields
        /// <summary>
        /// These initial values must match the DefaultValue attributes on the properties below for
        /// the designer's defaults to be correct.
        /// </summary>
        private Color externalCircleBorderColor = Color.Black;
        private Color externalCircleColor = Color.SlateGray;
        /// <summary>
        /// The outer radius of the face. It also limits the radial lines and notches. The inner
        /// radius marks where they start.
        /// </summary>
        private int externalCircleRadius = 45;
        private Color imageTransparentColor = Color.Transparent;

        private Color internalCircleBorderColor = Color.Transparent;
        private Color internalCircleColor = Color.LightGray;
        private int internalCircleRadius = 25;

        private Color lightCircleColor = Color.Gainsboro;
        /// <summary>
        /// Held by reference and not copied. A non-null image switches DrawStatic to image mode.
        /// </summary>
        private Image dialImage;
        private ImagePosition imagePosition = ImagePosition.DialCenter;
        private bool showNotches = true;
        private int notchesCount = 5;
        private Color notchesColor = Color.Black;
        #endregion

        #region Public Properties

        /// <summary>
        /// Face properties call InvalidateStatic because only DrawStatic reads them.
        /// </summary>
        [Category("Dial Options")]
        [DefaultValue(typeof(Color), "Black")]
        public Color ExternalCircleBorderColor
        {
            get { return this.externalCircleBorderColor; }
            set
            {
                if (this.externalCircleBorderColor != value)
                {
                    this.externalCircleBorderColor = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Dial Options")]
        [DefaultValue(typeof(Color), "SlateGray")]
        public Color ExternalCircleColor
        {
            get { return this.externalCircleColor; }
            set
            {
                if (this.externalCircleColor != value)
                {
                    this.externalCircleColor = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Dial Options")]
        [DefaultValue(45)]
        public int ExternalCircleRadius
        {
            get
            {
                return this.externalCircleRadius;
            }

            set
            {
                if (this.externalCircleRadius != value)
                {
                    this.externalCircleRadius = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Dial Options")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color InternalCircleBorderColor
        {
            get { return this.internalCircleBorderColor; }
            set
            {
                if (this.internalCircleBorderColor != value)
                {
                    this.internalCircleBorderColor = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Dial Options")]
        [DefaultValue(typeof(Color), "LightGray")]
        public Color InternalCircleColor
        {
            get { return this.internalCircleColor; }
            set
            {
                if (this.internalCircleColor != value)
                {
                    this.internalCircleColor = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Dial Options")]
        [DefaultValue(25)]
        public int InternalCircleRadius
        {
            get { return this.internalCircleRadius; }
            set
            {
                if (this.internalCircleRadius != value)
                {
                    this.internalCircleRadius = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Dial Options")]
        [DefaultValue(typeof(Color), "Gainsboro")]
        public Color LightCircleColor
        {
            get { return this.lightCircleColor; }
            set
            {
                if (this.lightCircleColor != value)
                {
                    this.lightCircleColor = value;
                    InvalidateStatic();
                }
            }
        }

        /// <summary>
        /// The comparison checks references, so assigning the same Image object again does not
        /// redraw, even if its pixels have changed.
        /// </summary>
        [Category("Dial Options")]
        public Image DialImage
        {
            get { return this.dialImage; }
            set
            {
                if (this.dialImage != value)
                {
                    this.dialImage = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Dial Options")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color ImageTransparentColor
        {
            get { return this.imageTransparentColor; }
            set
            {
                if (this.imageTransparentColor != value)
                {
                    this.imageTransparentColor = value;
                    InvalidateStatic();
                }
            }
        }

        /// <summary>
        /// Used only when DialImage is set. A value outside the four handled cases draws no image
        /// but still draws the scale.
        /// </summary>
        [Category("Dial Options")]
        [DefaultValue(ImagePosition.DialCenter)]
        public ImagePosition ImagePosition
        {
            get { return this.imagePosition; }
            set
            {
                if (this.imagePosition != value)
                {
                    this.imagePosition = value;
                    InvalidateStatic();
                }
            }
        }
        #endregion

        #region Notches node

        /// <summary>
        /// Notch properties call Invalidate, not InvalidateStatic, because notches are drawn in
        /// DrawDynamic.
        /// </summary>
        [Category("Notches")]
        [DefaultValue(true)]
        public bool ShowNotches
        {
            get { return this.showNotches; }
            set
            {
                if (this.showNotches != value)
                {
                    this.showNotches = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// A value of 0 or less draws no notches.
        /// </summary>
        [Category("Notches")]
        [DefaultValue(5)]
        public int NotchesCount
        {
            get { return this.notchesCount; }
            set
            {
                if (this.notchesCount != value)
                {
                    this.notchesCount = value;
                    this.Invalidate();
                }
            }
        }

        [Category("Notches")]
        [DefaultValue(typeof(Color), "Black")]
        public Color NotchesColor
        {
            get { return this.notchesColor; }
            set
            {
                if (this.notchesColor != value)
                {
                    this.notchesColor = value;
                    this.Invalidate();
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Gives the Dial a 200×200 default size in place of the base value.
        /// </summary>
        protected override Size DefaultControlSize
        {
            get
            {
                return new Size(200, 200);
            }
        }
        public Dial()
        {
        }
    }
}
