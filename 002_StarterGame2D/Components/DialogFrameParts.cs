namespace StarterGame2D.Components
{
   /// <summary>
   /// Each part of the dialog frame image
   /// </summary>
   public enum DialogFrameParts
   {
      UL,
      UC,
      UR,
      CL,
      CC,
      CR,
      LL,
      LC,
      LR,
      /// <summary>
      /// MAX is 9, the number of frame parts listed above it.
      /// </summary>
      MAX
   }
}
