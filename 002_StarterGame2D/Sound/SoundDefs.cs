/*
 * Identifies the music tracks and sound effects the game defines, music first and effects from
 * BattleStart on.
 */
namespace StarterGame2D.Sound
{
   /// <summary>
   /// The various Sound and Music assets defined currently
   /// </summary>
   public enum SoundDefs
   {
      /// <summary>
      /// Zero value, so an unset SoundDefs field reads as None.
      /// </summary>
      None,
      TitleMusic,
      WorldMusic,
      BattleMusic,
      BossBattleMusic,
      FijiFieldMusic,
      DenaliFieldMusic,
      CyprusFieldMusic,
      ScenarioClearMusic,
      BattleStart,
      DialogChoose,
      DialogSelect,
      DialogCancel,
      WaterAttack,
      FireAttack,
      EarthAttack,
      NormalAttack,
      HealSound,
      MissSound,
      MorphSound
   }
}
