namespace StarterGame2D.Entities
{
   /// <summary>
   /// The various items player holds.  
   /// </summary>
   public enum QuestItemTypes
   {
      FirstEventClear,
      SecondEventClear,
      ThirdEventClear,
      FourthEventClear,
      GoblinPoetry,
      GoblinPicture,
      /// <summary>
      /// MAX is 6, the count of quest items; keep it last.
      /// </summary>
      MAX
   }
}
