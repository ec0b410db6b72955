using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using JalveVex.Framework;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Licensing;
using JalveVex.Instrumentation.Model.Drawing;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation
{
    /// <summary>
    /// Holds the license terms.
    /// </summary>
    [ExcludeDocumentation()]
    internal class InstrumentationWinLicenseHolder : LicenseHolder
    {
        /// <summary>
        /// Gets the license as a string.
        /// Can be overriden to provide custom string loading functionality.
        /// </summary>
        public override string LicenseAgreement
        {
            get
            {
                // An empty LicenseText means not yet loaded, so the resource is read on first
                // access only and cached for later calls.
                if (this.LicenseText == string.Empty)
                {
                    // The resource name is resolved relative to the namespace of
                    // InstrumentationWinLicenseHolder, so License.rtf must be embedded in that
                    // same namespace folder.
                    using (Stream stream = typeof(InstrumentationWinLicenseHolder).Assembly.GetManifestResourceStream(typeof(InstrumentationWinLicenseHolder), "License.rtf"))
                    {
                        // GetManifestResourceStream returns null rather than throwing when the
                        // resource is absent, so this check turns a missing resource into an
                        // explicit error.
                        if (stream == null)
                        {
                            throw new NullReferenceException("License.rtf is missing.");
                        }
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            // The RTF markup is returned as raw text, not converted to plain text.
                            this.LicenseText = reader.ReadToEnd();
                        }
                    }
                }
                // If the resource is empty, LicenseText stays empty and the stream is read again
                // on every access.
                return this.LicenseText;
            }
        }

        /// <summary>
        /// Text of the License.
        /// </summary>
        string LicenseText = string.Empty;
    }

    namespace Model
    {
        #region Interface IScale

        /// <summary>
        /// A scale maps between values, percentages of the range and points on a pointer path, so
        /// the ValueToPoint/PointToValue and PercentToValue/ValueToPercent pairs are meant to be
        /// inverses of each other.
        /// </summary>
        public interface IScale
        {
            #region Methods

            /// <summary>
            /// Interpolates the pointer position for the given value.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <param name="radius">The radius of the trajectory.</param>
            /// <returns>The position.</returns>
            Vector ValueToPoint(double value, double radius);

            /// <summary>
            /// Interpolates the value for the given pointer position.
            /// </summary>
            /// <param name="point">The point coordinates.</param>
            /// <returns>The value.</returns>
            double PointToValue(Vector point);

            /// <summary>
            /// With Minimum 0 and Maximum 200, a linear scale would map a percent of 0.25 to 50;
            /// any other shape depends on the implementation.
            /// </summary>
            double PercentToValue(double percent);

            double ValueToPercent(double value);

            #endregion

            #region Properties

            /// <summary>
            /// Gets the color map.
            /// </summary>
            Colorizer Colorizer { get; }

            /// <summary>
            /// Gets or sets the minimum allowed value.
            /// </summary>
            double Minimum { get; set; }

            /// <summary>
            /// Gets or sets the maximum allowed value.
            /// </summary>
            double Maximum { get; set; }

            #endregion
        } 
        #endregion

        #region Interface ISlider

        /// <summary>
        /// Defined the pointer for the gauge
        /// </summary>
        public interface ISlider
        {
            /// <summary>
            /// Gets the position.
            /// </summary>
            Vector GetPosition(double radius);

            double Value { get; }

            /// <summary>
            /// When UseLimits is false, MinLimit and MaxLimit are not meant to restrict the
            /// pointer.
            /// </summary>
            bool UseLimits { get; }
            double MinLimit { get; }
            double MaxLimit { get; }

        }
        #endregion

        #region Interface ITrajectory

        /// <summary>
        /// Defines the path for the pointer.
        /// </summary>
        public interface ITrajectory
        {
            /// <summary>
            /// The portion is a fraction of the path length, and the radius selects which
            /// concentric path is used, so one trajectory can serve pointers at different distances
            /// from the centre.
            /// </summary>
            Vector PercentToPoint(double portion, double radius);

            /// <summary>
            /// Implementations return the fraction along the path for the point, the inverse of
            /// PercentToPoint.
            /// </summary>
            double PointToPercent(Vector point);
        }
        #endregion

        #region Interface ILinkedSupported

        public interface ILinkedSupported
        {
            /// <summary>
            /// Gives the distance from the centre for a point, so a linked item can follow the path
            /// at that radius.
            /// </summary>
            double GetRadius(Vector point);

        }
        #endregion

        #region Enum

        /// <summary>
        /// Specified the location modes for the ticks.
        /// </summary>
        public enum SubTicksPosition
        {
            Near, Center, Far
        }

        /// <summary>
        /// Specified the location modes for the text.
        /// </summary>
        public enum TextRotationMode
        {
            Screen, Scale
        }

        /// <summary>
        /// Specified the location modes for the text.
        /// </summary>
        public enum ShowMode
        {
            ShowBoth, ShowLeft, ShowRigth
        }
        /// <summary>
        /// Bevel style of the panels
        /// </summary>
        public enum BevelStyle
        {
            /// <summary>
            /// No bevel is drawn.
            /// </summary>
            None = 0,
            /// <summary>
            /// No 3-dimensional effects applied.
            /// </summary>
            Flat = 1,
            /// <summary>
            /// Single border applied.
            /// </summary>
            Single = 2,
            /// <summary>
            /// Double border applied.
            /// </summary>
            Double = 3,
            /// <summary>
            /// Border appears 3-dimensional and raised. (Default)
            /// </summary>
            Raised = 4,
            /// <summary>
            /// Border appears 3-dimensional and lowered (that is, sunken).
            /// </summary>
            Lowered = 5,
            /// <summary>
            /// The border has a DoubleRaised outside bottom and right, a Raised outside top and left, a Lowered inside bottom and right, and a Sunken inside top and left.
            /// </summary>
            DoubleRaised = 6,
            /// <summary>
            /// The border has a DoubleLowered outside top and left, a Lowered outside bottom and right, a Raised inside bottom and right, and a Sunken inside top and left.
            /// </summary>
            DoubleLowered = 7,
            /// <summary>
            /// The border has a Raised inside top and left, a Sunken outside top and left, a Raised outside bottom and right, and a Sunken inside bottom and right.
            /// </summary>
            FrameRaised = 8,
            /// <summary>
            /// The border has a Lowered inside top and left, a Raised outside top and left, a Lowered outside bottom and right, and a Raised inside bottom and right.
            /// </summary>
            FrameLowered = 9,
        }


        /// <summary>
        /// Specified the notches style.
        /// </summary>
        public enum NotchesStyle
        {
            Raised, Lowered, Flat
        }

        /// <summary>
        /// Specified the pointer mode in LedClock.
        /// </summary>
        public enum PointMode
        {
            Move, MovePoint, SizeWE, SizeNS, SizeNWSE, SizeNESW, Rotate, RotatePoint
        }

        /// <summary>
        /// Svg and Flash are vector formats, unlike the raster formats before them.
        /// </summary>
        public enum PictureFormat { Jpeg, Png, Gif, Bmp, Svg, Flash };
        #endregion
    }

    namespace Model.Design
    {
        #region PointType (enum)
		public enum PointType
        {
            /// <summary>
            /// Free points move on their own, Linked points follow another element, and Frozen
            /// points do not move.
            /// </summary>
            Free,
            Linked,
            Frozen
        }
        #endregion
	}
}
