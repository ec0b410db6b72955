/*
 * Extends the framework designer service with two instrumentation services: a selection designer
 * built on InstrumentationSelectionDesigner, and a measure-unit service whose unit is exposed as a
 * property. Requests for those two service types are answered from fields, and every other type
 * goes to the base lookup.
 */
namespace JalveVex.Instrumentation.Windows.Forms.Design
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using JalveVex.Framework;
	using JalveVex.Framework.Model;
	using JalveVex.Framework.Model.Design;
	using JalveVex.Framework.Drawing;
	using JalveVex.Framework.Drawing.Design;
	using JalveVex.Instrumentation.Model;
	using JalveVex.Instrumentation.Model.Design;
	
	[ExcludeDocumentation]
	[ToolboxItem(false)]
	public class InstrumentationDesignerService : JalveVex.Framework.Model.Design.DesignerService
	{
		ISelectionDesignerService selectionDesigner;
		/// <summary>
		/// Created with the service and kept for its lifetime, so MeasureUnit reads and writes the
		/// same object that GetService hands out.
		/// </summary>
		MeasureUnitService measureUnitService = new MeasureUnitService();
		
		public InstrumentationDesignerService(IContainer container) : base(container)
		{
			// Both constructors build the selection designer the same way, passing this service
			// in, so it exists whichever constructor the host calls.
			this.selectionDesigner = new SelectionDesignerService(this, typeof(InstrumentationSelectionDesigner));
		}
		
		public InstrumentationDesignerService() : base()
		{
			this.selectionDesigner = new SelectionDesignerService(this, typeof(InstrumentationSelectionDesigner));
		}
		
		public JalveVex.Framework.Drawing.Unit MeasureUnit
		{
			get{return this.measureUnitService.MeasureUnit;}
			set{this.measureUnitService.MeasureUnit = value;}
		}
		
		/// <summary>
		/// Types are compared exactly, so a request for any other type, even a related interface,
		/// is not matched here and falls through to the base lookup.
		/// </summary>
		protected override object GetService(Type service)
		{
			if(service == typeof(ISelectionDesignerService))
			{
				return this.selectionDesigner;
			}
			else if(service == typeof(IMeasureUnitService))
			{
				return this.measureUnitService;
			}
			return base.GetService(service);
		}
	}
}
