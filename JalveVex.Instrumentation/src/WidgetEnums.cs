namespace JalveVex.Instrumentation
{
   using System;
   using JalveVex.Instrumentation.Mathematics;

   /// <summary>
   /// Vertical or Horizontal Orientation of the Widget
   /// </summary>
   public  enum  Orientation { Vertical, Horizontal}
   
   /// <summary>
   /// Bevel style of the Widget
   /// </summary>
   public enum BevelStyle {None, Flat, Single, Double, Raised, Lowered, DoubleRaised, DoubleLowered, FrameRaised, FrameLowered}
   
   /// <summary>
   /// FaceStyle for the actual valued area of the Widget.
   /// </summary>
   public enum FaceStyle {Smooth, RaisedNotch, LoweredNotch}

   /// <summary>
   /// The position of a static image.
   /// </summary>
   public enum ImagePosition {Stretch, Normal, ControlCenter, DialCenter}
   
   /// <summary>
   /// The Widget pointer type.
   /// </summary>
   public  enum  PointerType {Circle, Line, Triangle}
   
   /// <summary>
   /// Position of the slider elements.
   /// </summary>
   public enum SliderElementsPosition { None, TopLeft, BottomRight, Both, Internal}
}
