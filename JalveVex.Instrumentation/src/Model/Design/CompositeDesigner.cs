/*
 * Designer for composite elements whose naming and painting reach into their children. Both
 * members look up the designer host as a service and do nothing for the children when it is
 * absent.
 */
using JalveVex.Framework;
using JalveVex.Framework.Localization;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Model.Serialization.Source;
using JalveVex.Framework.Model.Viewing;
using JalveVex.Framework.Drawing;

namespace JalveVex.Instrumentation.Model.Design
{
	[ExcludeDocumentation]
	public class CompositeDesigner: InstrumentationElementDesigner
	{
		public Composite Composite { get {return Element as Composite;}}

		public override void SetNewName()
		{
			// The composite gets its own new name before each child designer renames its element.
			base.SetNewName ();
			IElementDesignerHost host = GetService(typeof(IElementDesignerHost)) as IElementDesignerHost;
			if(host != null)
			{
				foreach(Element e in Composite.Elements)
				{
					InstrumentationElementDesigner d = host.GetDesigner(e) as InstrumentationElementDesigner;
					if(d != null)
					{
						d.SetNewName();
					}
				}
			}
		}

		public override void Paint(PaintArguments args, View view)
		{
			// The composite paints first and each child after it, so the children appear on top.
			base.Paint (args, view);

			IElementDesignerHost host = GetService(typeof(IElementDesignerHost)) as IElementDesignerHost;
			if(host != null)
			{
				foreach(Element e in Composite.Elements)
				{
					InstrumentationElementDesigner d = (InstrumentationElementDesigner)host.GetDesigner(e);
					d.Paint(args, view);
				}
			}
		}
	}
}
