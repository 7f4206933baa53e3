namespace StarterGame2D.Entities
{
   /// <summary>
   /// The default list of elements.
   /// </summary>
   public enum ElementalAffinity
   {
      /// <summary>
      /// None is 0, so an unassigned affinity field holds None.
      /// </summary>
      None,
      Fire,
      Water,
      Stone,
      MAX
   }
}
