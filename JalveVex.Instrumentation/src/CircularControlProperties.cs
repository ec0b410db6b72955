/*
 * Holds the settings for the scale and pointer, with the defaults that show in the designer. Each
 * value setter stores the new value and triggers a redraw only if it changed. Pointer settings
 * call Invalidate, while scale settings call InvalidateStatic because DrawScale uses them. Three
 * setters also adjust their input: TicksCount ignores values below 1, a null Labels becomes an
 * empty array, and a null or empty SectionsColors becomes one black section covering 0–100%.
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Instrumentation.Mathematics;

namespace JalveVex.Instrumentation
{
    public abstract partial class CircularControl
    {
        #region Private Fields

        /// <summary>
        /// An empty array means DrawScale uses the numeric labels from FormatValue.
        /// </summary>
        private string[] labels = new string[0];
        private Color pointerColor = Color.Red;
        private PointerType pointerType = PointerType.Triangle;
        /// <summary>
        /// Half the base width of the triangle pointer and the radius of the circle pointer. It is
        /// a decimal so it combines with Vector maths without casts.
        /// </summary>
        private decimal pointerSize = 7;
        private int internalPointerRadius = 25;
        private int externalPointerRadius = 45;
        private int ticksCount = 10;
        private int ticksSubDivisionsCount = 5;
        private int ticksLenght = 8;
        private bool ticksVisible = true;
        private bool labelVisible = true;
        private int labelsCount = 5;
        private int labelsRadius = 72;
        /// <summary>
        /// Upper bounds are percentages of the scale, in ascending order as GetColor expects: up to
        /// 60% black, up to 80% SaddleBrown, then red up to 100%.
        /// </summary>
        private ColorSection[] sectionsColors = new ColorSection[] 
        { 
            new ColorSection(Color.Black, 60),
            new ColorSection(Color.SaddleBrown, 80),
            new ColorSection(Color.Red, 100)
        };
        /// <summary>
        /// Backs TicksRadius, which is the radius where ticks start.
        /// </summary>
        private int radiusTicks = 50;

        #endregion

        #region Public Properties

        /// <summary>
        /// Each DefaultValue attribute must match its field initializer. The WinForms designer
        /// treats a value equal to the attribute as the default, so a mismatch changes what the
        /// designer shows as the default and what it writes out.
        /// </summary>
        [Category("Pointer Options")]
        [DefaultValue(typeof(Color), "Red")]
        public Color PointerColor
        {
            get { return this.pointerColor; }
            set
            {
                if (value != this.pointerColor)
                {
                    this.pointerColor = value;
                    Invalidate();
                }
            }
        }

        [Category("Pointer Options")]
        [DefaultValue(typeof(PointerType), "Triangle")]
        public PointerType PointerType
        {
            get { return this.pointerType; }
            set
            {
                if (this.pointerType != value)
                {
                    this.pointerType = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Pointer properties call Invalidate rather than InvalidateStatic because the pointer is
        /// drawn only in DrawDynamic.
        /// </summary>
        [Category("Pointer Options")]
        [DefaultValue(7)]
        public decimal PointerSize
        {
            get { return this.pointerSize; }
            set
            {
                if (value != this.pointerSize)
                {
                    this.pointerSize = value;
                    Invalidate();
                }
            }
        }

        [Category("Pointer Options")]
        [DefaultValue(25)]
        public int InternalPointerRadius
        {
            get { return this.internalPointerRadius; }
            set
            {
                if (this.internalPointerRadius != value)
                {
                    this.internalPointerRadius = value;
                    Invalidate();
                }
            }
        }

        [Category("Pointer Options")]
        [DefaultValue(45)]
        public int ExternalPointerRadius
        {
            get { return this.externalPointerRadius; }
            set
            {
                if (this.externalPointerRadius != value)
                {
                    this.externalPointerRadius = value;
                    Invalidate();
                }
            }
        }

        [Category("Scale Options")]
        [DefaultValue(10)]
        public int TicksCount
        {
            get { return this.ticksCount; }
            set
            {
                // Values of 0 or less are silently ignored, which keeps DrawScale from dividing by
                // zero when it spaces the major ticks.
                if (this.ticksCount != value && value > 0)
                {
                    this.ticksCount = value;
                    InvalidateStatic();
                }
            }
        }

        /// <summary>
        /// No range check is needed here: values of 1 or less just produce no minor ticks, because
        /// DrawScale's inner loop never runs.
        /// </summary>
        [Category("Scale Options")]
        [DefaultValue(5)]
        public int TicksSubDivisionsCount
        {
            get { return this.ticksSubDivisionsCount; }
            set
            {
                if (value != this.ticksSubDivisionsCount)
                {
                    this.ticksSubDivisionsCount = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Scale Options")]
        [DefaultValue(8)]
        public int TicksLenght
        {
            get { return this.ticksLenght; }
            set
            {
                if (value != this.ticksLenght)
                {
                    this.ticksLenght = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Scale Options")]
        [DefaultValue(true)]
        public bool TicksVisible
        {
            get { return this.ticksVisible; }
            set
            {
                if (value != this.ticksVisible)
                {
                    this.ticksVisible = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Scale Options")]
        [DefaultValue(true)]
        public bool LabelsVisible
        {
            get { return this.labelVisible; }
            set
            {
                if (value != this.labelVisible)
                {
                    this.labelVisible = value;
                    InvalidateStatic();
                }
            }
        }

        /// <summary>
        /// A value of 0 draws one label at mid-scale. A negative value draws none.
        /// </summary>
        [Category("Scale Options")]
        [DefaultValue(5)]
        public int LabelsCount
        {
            get { return this.labelsCount; }
            set
            {
                if (value != this.labelsCount)
                {
                    this.labelsCount = value;
                    InvalidateStatic();
                }
            }
        }

        [Category("Scale Options")]
        [DefaultValue(72)]
        public int LabelsRadius
        {
            get { return this.labelsRadius; }
            set
            {
                if (this.labelsRadius != value)
                {
                    this.labelsRadius = value;
                    InvalidateStatic();
                }
            }
        }

        /// <summary>
        /// No DefaultValue is given, and the setter redraws even if the same array is assigned
        /// again. The array is kept by reference, so editing its elements afterwards does not
        /// trigger a redraw by itself.
        /// </summary>
        [Category("Scale Options")]
        public string[] Labels
        {
            get { return this.labels; }
            set
            {
                // Null becomes an empty array so DrawScale can read Length without a null check.
                if (value == null) value = new string[0];
                this.labels = value;
                InvalidateStatic();
            }
        }

        /// <summary>
        /// The Editor attribute names the designer's collection editor by type and assembly name,
        /// so that string must follow any rename of the editor type.
        /// </summary>
        [Category("Scale Options")]
        [Editor("JalveVex.Instrumentation.ColorSectionsCollectionEditor,JalveVex.Instrumentation", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public ColorSection[] SectionsColors
        {
            get { return this.sectionsColors; }
            set
            {
                // GetColor needs at least one section. A null or empty assignment therefore
                // becomes a single black section that covers the whole scale.
                if (value == null || value.Length == 0)
                {
                    value = new ColorSection[] { new ColorSection(Color.Black, 100) };
                }
                sectionsColors = value;
                InvalidateStatic();
            }
        }

        /// <summary>
        /// The inner end of each tick. Major ticks extend ticksLenght beyond it and minor ticks
        /// half that.
        /// </summary>
        [Category("Scale Options")]
        [DefaultValue(50)]
        public int TicksRadius
        {
            get
            {
                return this.radiusTicks;
            }

            set
            {
                if (value != this.radiusTicks)
                {
                    this.radiusTicks = value;
                    InvalidateStatic();
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The class is abstract, so only derived controls such as Dial construct it.
        /// </summary>
        protected CircularControl()
        {
        }
        #endregion
    }
}
