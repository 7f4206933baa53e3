using System;

namespace StarterGame2D.Combat
{
   /// <summary>
   /// The basic actions a Hero may choose from in the Action Selection Menu
   /// </summary>
   internal enum HeroActionChoice
   {
      Attack,
      Magic,
      Defend,
      Run,
      /// <summary>
      /// MAX is 4, the count of choices; a new choice goes before it.
      /// </summary>
      MAX
   }
}
