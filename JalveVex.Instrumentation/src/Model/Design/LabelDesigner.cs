/*
 * When a new label is created, it first gets the base initialization and is then given a black
 * solid fill and the placeholder text "Label".
 */
using System.Drawing;
using JalveVex.Framework.Drawing;
using JalveVex.Framework;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Designer for <see cref="Label"/> element.
    /// </summary>
    [ExcludeDocumentation]
    public class LabelDesigner : RectangleElementDesigner {
        public override void InitNew() {
            base.InitNew();

            Label label = Element as Label;
            label.Fill = new SolidFill(Color.Black);
            label.Text = "Label";
        }
    }
}
