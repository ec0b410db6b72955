/*
 * Property-grid editor for expression text. It opens a modal dialog to edit the text and paints a
 * small icon that shows whether the text parses.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using JalveVex.Framework.Expressions;

namespace JalveVex.Instrumentation.Model.Design
{
	internal class ExpressionBindingEditor : UITypeEditor
	{
		/// <summary>
		/// Editor service taken from the provider on each EditValue call.
		/// </summary>
		IWindowsFormsEditorService edSvc = null;
		/// <summary>
		/// Icons load on first use and are then reused by this editor instance.
		/// </summary>
		Image syntaxWrongImage = null;
		Image syntaxOKImage = null;

		/// <summary>
		/// Returns the dialog's text only when the dialog closes with OK. Otherwise, or when the
		/// context, instance, provider or service is missing, the incoming value is returned
		/// unchanged.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(context != null && context.Instance != null && provider != null)   
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(
					typeof(IWindowsFormsEditorService));

				if(edSvc != null)
				{
					using (ExpressionBindingEditorForm dlg = new ExpressionBindingEditorForm())
					{
						dlg.Expression = (string) value;							  
						if (edSvc.ShowDialog(dlg) == DialogResult.OK)   
						{
							value = dlg.Expression;
						}       
					}
				}
			}
			return value;
		}

		/// <summary>
		/// The modal style is offered only when there is an object being edited, which matches the
		/// checks in EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if(context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			else
			{
				return base.GetEditStyle (context);
			}
		}
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		/// <summary>
		/// No text (as for a selection whose expressions differ), blank or whitespace-only text
		/// draws nothing. Otherwise a parse returning ErrorExp selects the error icon.
		/// </summary>
		public override void PaintValue(PaintValueEventArgs e)
		{
			string expression = (string) e.Value;
			if(expression != null && expression.Trim().Length > 0)
			{
				Parser parser = new Parser();
				ErrorExp error = parser.Parse(expression) as ErrorExp;
				Image img = LoadImage(error == null);
				e.Graphics.DrawImage(img, e.Bounds);
			}
		}

		/// <summary>
		/// Reads the bitmap from a manifest resource scoped to the namespace of
		/// ExpressionPropertyTab, on the first request for each of the two images.
		/// </summary>
		Image LoadImage(bool syntaxOK)
		{
			if(syntaxOK)
			{
				if(syntaxOKImage == null)
				{
					Stream s = typeof(ExpressionPropertyTab).Assembly.
						GetManifestResourceStream(typeof(ExpressionPropertyTab),"SyntaxOK.bmp");
					syntaxOKImage = Image.FromStream(s);
				}
				return syntaxOKImage;
			}
			else
			{
				if(syntaxWrongImage == null)
				{
					Stream s = typeof(ExpressionPropertyTab).Assembly.
						GetManifestResourceStream(typeof(ExpressionPropertyTab),"SyntaxWrong.bmp");
					syntaxWrongImage = Image.FromStream(s);
				}
				return syntaxWrongImage;
			}
		}
	}
}
