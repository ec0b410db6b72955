/*
 * Two instrument widgets. Thermometer draws its gray tank and liquid-colored bulb into the static
 * layer, and its liquid bar into the dynamic layer, running from StartPoint to the point for the
 * current Value. DigitalLED paints its Text through a DigitsDisplay. The color setters only redraw
 * the static layer when the color actually changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using JalveVex.Instrumentation.Mathematics;

namespace JalveVex.Instrumentation
{
   /// <summary>
   /// Thermometer-like widget.
   /// </summary>
   public class Thermometer:LinearControl
   {
      private Color tankColor = Color.Gray;
      private Color liquidColor = Color.Red;
      
      protected override void DrawDynamic(Graphics g)
      {
         DrawActiveBar(g);
         // The bar is painted before the base class draws, so whatever the base draws on the
         // dynamic layer lands on top of the liquid.
         base.DrawDynamic(g);
      }

      private void DrawActiveBar(Graphics g)
      {
         // The bar is BarWidth thick and centered on CenterLine. Its length along Direction is the
         // scale point of Value minus StartPoint, for example 80 - 20 = 60. On a reverse scale
         // this length is negative, and PositiveRectangle flips it so FillRectangle gets a
         // positive width.
         Vector loc=new Vector(Direction, StartPoint[Direction],CenterLine - BarWidth / 2);
         Vector sz = new Vector(Direction, ToPoint(Value)[Direction] - StartPoint[Direction], BarWidth);
         VectorRectangle rl = new VectorRectangle(loc, sz);
         using (SolidBrush brush = new SolidBrush(LiquidColor))
            g.FillRectangle(brush, rl.PositiveRectangle().Round());
      }

      private void DrawInactiveBar(Graphics g)
      {
         // First draw the tank as a rectangle
         Vector loc=new Vector(Direction, StartPoint[Direction],CenterLine - BarWidth / 2);
         Vector sz = new Vector(Direction, EndPoint[Direction] - StartPoint[Direction], BarWidth);
         VectorRectangle rl = new VectorRectangle(loc, sz);
         using (SolidBrush brush = new SolidBrush(TankColor))
            g.FillRectangle(brush, rl.PositiveRectangle().Round()); 
        // use PositiveRectangle to get correct rectangle on either reverse or direct scale
         
         // Then draw the circles at both ends of the tank, depending on the scale direction
         decimal sin60 = ReverseScale ? -(decimal) (Math.Sqrt(3) / 2) : (decimal) (Math.Sqrt(3) / 2);
         // The bulb's diameter is 2 * BarWidth. It is shifted back past StartPoint by BarWidth *
         // (1 + sin60), and sin60 changes sign on a reverse scale. With BarWidth 10 the shift is
         // about 18.66.
         Vector loc1 = new Vector(Direction, StartPoint[Direction] - BarWidth * (1 + sin60), StartPoint.GetSecondaryValue(Direction) - BarWidth);
         // A circle of BarWidth - 1 sits at the far end and is filled in the tank color.
         Vector loc2 = new Vector(Direction, EndPoint[Direction] - BarWidth / 2, CenterLine - BarWidth / 2);

         using (SolidBrush brush = new SolidBrush(LiquidColor))
            g.FillEllipse(brush, new VectorRectangle(loc1, new Size(Round(2 * BarWidth), Round(2 * BarWidth))).PositiveRectangle().Round());
         using (SolidBrush brush = new SolidBrush(TankColor))
            g.FillEllipse(brush, new VectorRectangle(loc2, new Size(BarWidth - 1, BarWidth - 1)).PositiveRectangle().Round());  
      }

      protected override void DrawStatic(Graphics g)
      {
        DrawInactiveBar(g);

		// The tank is drawn first, so whatever the base class draws on the static layer is painted
		// over it.
		base.DrawStatic(g);
         
      }
      /// <summary>
      /// Tank color 
      /// </summary>
      public Color TankColor
      {
          get
          {
              return tankColor;
          }
          set
          {
              if(tankColor != value)
              {
                  tankColor = value;
                  InvalidateStatic();
              }              
          }
      }


      /// <summary>
      /// Liquid color
      /// </summary>
      public Color LiquidColor
      {
          get
          {
              return liquidColor;
          }
          set
          {
              if(liquidColor != value)
              {
                  liquidColor = value;
                  // The bulb is drawn in LiquidColor on the static layer, so a new liquid color
                  // needs a static redraw.
                  InvalidateStatic(); 
              }              
          }
      }   

      protected override Size DefaultControlSize { get { return new Size(224, 112);}}

   }

   /// <summary>
   /// Display widget
   /// </summary>
   public class DigitalLED:Widget
   {
      private DigitsDisplay digits=new DigitsDisplay();

      public DigitalLED()
      {
         BackColor=Color.Black;
         Text=@"0123456789";
      }

      protected override void OnTextChanged(EventArgs e)
      {
         Invalidate();
         base.OnTextChanged (e);
      }

      protected override void DrawDynamic(Graphics g)
      {
         Rectangle r=WorkRectangle;
         base.DrawDynamic (g);
         // The digits are inset 5 pixels from the left and centered vertically in WorkRectangle,
         // using DigitHeight.
         Point position=new Point(r.Left+5, r.Top+r.Height/2-digits.DigitHeight/2);
         digits.PaintString(g, position, Text);
      }

      public DigitsDisplay Digits
      {
         get{return digits;}
         // This setter always invalidates, even when the same display is assigned again.
         set{digits=value;InvalidateStatic();}
      }

      protected override Size DefaultControlSize{get{return new Size(200, 40);}}
   }
}
