namespace StarterGame2D.Dialog
{
   /// <summary>
   /// The different kinds of dialogs supported
   /// </summary>
   public enum DialogTypes
   {
      StandardText,
      TextMenu,
      CurrentUser,
      StatusCharacterHeader,
      StatusCharacterLevel,
      StatusCharacterStats,
      StatusSpellHeader,
      StatusSpellList,
      StatusSpiceHeader,
      StatusSpiceList,
      ButtonGuide,
      /// <summary>
      /// MAX is 11, the count of dialog kinds from StandardText to ButtonGuide.
      /// </summary>
      MAX
   }
}
