/*
 * Draws the shared parts of a round gauge: the tick scale, the value labels and the pointer that
 * marks the current Value. Scale drawing runs from DrawStatic and the pointer from DrawDynamic, so
 * a derived class that overrides either one must call the base version to keep that layer. Every
 * position comes from PercentToValue and ToPoint, which map a fraction of the range to a value and
 * a value plus a radius to a screen point. GetColor turns a percentage into the colour of the
 * matching section of SectionsColors, so ticks and labels take the section colour of where they
 * sit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Design;
using JalveVex.Instrumentation.Mathematics;

namespace JalveVex.Instrumentation
{
    public abstract partial class CircularControl : CircularControlBase
    {
        #region Painting

        /// <summary>
        /// Major ticks span TicksRadius out to TicksRadius + ticksLenght. Minor ticks between them
        /// are half that length. Labels are centred on labelsRadius.
        /// </summary>
        protected void DrawScale(Graphics g)
        {
            if (this.ticksVisible)
            {
                // The bound is inclusive, so both ends of the range get a tick: the defaults of 10
                // ticks and 5 subdivisions give 11 major ticks and 4 minor ticks in each of the 10
                // gaps. ticksCount is never zero here because the TicksCount setter rejects values
                // below 1.
                for (int i = 0; i <= this.ticksCount; ++i)
                {
                    decimal percent = (decimal)i / ticksCount;
                    decimal v = PercentToValue(percent);
                    Vector p = ToPoint(v, TicksRadius);
                    Vector p1 = ToPoint(v, TicksRadius + ticksLenght);
                    using (Pen pen = new Pen(GetColor(percent * 100)))
                        g.DrawLine(pen, Round(p.X), Round(p.Y), Round(p1.X), Round(p1.Y));
                    // There is no gap after the last major tick, so no minor ticks are drawn past
                    // the end of the scale.
                    if (i != ticksCount)
                    {
                        for (int k = 1; k < ticksSubDivisionsCount; ++k)
                        {
                            // Each minor tick moves forward by 1/subdivisions of one gap: with i =
                            // 2, k = 3 and the defaults, percent_k = 0.2 + 3/5/10 = 0.26. A
                            // subdivision count of 0 or 1 skips this loop, so its division never
                            // runs.
                            decimal percent_k = percent + (decimal)k / ticksSubDivisionsCount / ticksCount;
                            decimal v_k = PercentToValue(percent_k);
                            Vector p_k = ToPoint(v_k, TicksRadius);
                            Vector p1_k = ToPoint(v_k, ticksLenght / 2 + TicksRadius);
                            using (Pen pen_k = new Pen(GetColor(percent_k * 100)))
                                g.DrawLine(pen_k, Round(p_k.X), Round(p_k.Y), Round(p1_k.X), Round(p1_k.Y));
                        }
                    }
                }
            }

            if (this.labelVisible)
            {
                // Custom labels apply only if at least one entry is neither null nor empty. An
                // array of blank strings falls back to the numeric labels.
                bool fixedLabels = false;
                if (this.labels != null)
                {
                    for (int i = 0; i < labels.Length; ++i)
                    {
                        if (this.labels[i] != string.Empty && this.labels[i] != null)
                        {
                            fixedLabels = true;
                            break;
                        }
                    }
                }
                // With custom labels, one label is placed per array entry, from the start of the
                // scale to its end. Otherwise labelsCount + 1 evenly spaced labels are drawn.
                int count = fixedLabels ? (labels.Length - 1) : labelsCount;

                for (int i = 0; i <= count; ++i)
                {
                    // A count of zero means a single label, which is put in the middle of the
                    // scale (50%) so it does not divide by zero.
                    decimal percent = count != 0 ? (decimal)i / count : 0.5m;
                    decimal v = PercentToValue(percent);
                    string str = FormatValue(v);
                    // The value is still computed from the position, so a custom label sits where
                    // its numeric value would be. Only the text is swapped.
                    if (fixedLabels) str = labels[i];

                    // The measured text size is halved below to centre the string on its anchor
                    // point rather than hang it from the top-left corner.
                    Vector size = new Vector(g.MeasureString(str, this.Font).ToSize());
                    Vector p = ToPoint(v, this.labelsRadius);

                    using (SolidBrush brush = new SolidBrush(GetColor(percent * 100)))
                        g.DrawString(
                        str,
                        this.Font,
                        brush,
                        (float)(p.X - size.Width / 2),
                        (float)(p.Y - size.Height / 2));
                }
            }
        }

        protected void DrawPointer(Graphics g)
        {
            switch (pointerType)
            {
                case PointerType.Circle:
                    DrawCirclePointer(g);
                    break;
                case PointerType.Line:
                    DrawLinePointer(g);
                    break;
                case PointerType.Triangle:
                    DrawTrianglePointer(g);
                    break;
                default:
                    break;
            }
        }

        private void DrawCirclePointer(Graphics g)
        {
            // ToPoint gives the centre of the dot. Subtracting pointerSize on both axes moves it
            // to the top-left of the bounding box, which is 2 × pointerSize across: a size of 7
            // gives a 14×14 dot.
            Vector point = ToPoint(this.Value, externalPointerRadius) - new Vector(pointerSize, pointerSize);
            using (SolidBrush brush = new SolidBrush(this.pointerColor))
                g.FillEllipse(brush,
                Round(point.X),
                Round(point.Y),
                Round(2 * pointerSize),
                Round(2 * pointerSize));

        }

        private void DrawLinePointer(Graphics g)
        {
            Vector p = ToPoint(this.Value, internalPointerRadius);
            Vector p1 = ToPoint(this.Value, externalPointerRadius);

            using (Pen pen = new Pen(pointerColor))
                g.DrawLine(pen, Round(p.X), Round(p.Y), Round(p1.X), Round(p1.Y));
        }

        private void DrawTrianglePointer(Graphics g)
        {
            // The tip sits at the external radius. The two base corners are built as offsets from
            // CenterPoint and added back to it below.
            Vector p = ToPoint(this.Value, this.externalPointerRadius);
            Vector p2 = ToPoint(this.Value, this.internalPointerRadius) - CenterPoint;
            // A vector pointerSize long along the pointer direction. Turned by plus and minus π/2
            // radians, it gives the half-widths of the base, so the base is 2 × pointerSize wide
            // at the internal radius.
            Vector p3 = ToPoint(this.Value, pointerSize) - CenterPoint;
            Vector p4 = p3;
            decimal a = (decimal)Math.PI / 2;
            p3.Rotation += a;
            p4.Rotation -= a;

            Point[] points = { p.Truncate(), (p2 + p3 + CenterPoint).Truncate(), (p2 + p4 + CenterPoint).Truncate() };
            using (SolidBrush brush = new SolidBrush(pointerColor))
                g.FillPolygon(brush, points);

        }
        /// <summary>
        /// The scale belongs to the static layer, so scale properties refresh with
        /// InvalidateStatic.
        /// </summary>
        protected override void DrawStatic(Graphics g)
        {
            this.DrawScale(g);
        }
        /// <summary>
        /// The pointer moves with Value, so it belongs to the dynamic layer.
        /// </summary>
        protected override void DrawDynamic(Graphics g)
        {
            this.DrawPointer(g);
        }
        /// <summary>
        /// Takes a percentage from 0 to 100 and returns the colour of the first section whose
        /// MaximumPercent is at least that value, so sections must be in ascending order. With the
        /// defaults (60, 80, 100), 70 gives SaddleBrown. A value above every section's maximum
        /// falls back to black.
        /// </summary>
        protected Color GetColor(decimal curentValue)
        {
            foreach (ColorSection csect in this.SectionsColors)
            {
                if (csect.MaximumPercent >= curentValue)
                {
                    return csect.Color;
                }
            }
            return Color.Black;
        }
        #endregion
    }
}
