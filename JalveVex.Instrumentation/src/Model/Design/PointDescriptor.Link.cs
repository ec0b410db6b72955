using System.Text.RegularExpressions;
using JalveVex.Framework.Model.Design;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// The select tool drags the point as an IAdornment.
    /// </summary>
    public partial class PointDescriptor : IAdornment {
        /// <summary>
        /// The form that SetLink writes: r(number unit), for example r(12.35cm) or r(-10.86px).
        /// </summary>
        private static readonly Regex linkExpression = new Regex(@"^\s*r\(\s*-?\d+(\.\d+)?\s*[A-Za-z]*\s*\)\s*$");

        /// <summary>
        /// True when the expression is a link that SetLink wrote, so it may be rewritten or removed.
        /// </summary>
        private bool CanModified(string expression) {
            return expression != null && linkExpression.IsMatch(expression);
        }
    }
}
