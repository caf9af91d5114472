/// <summary>
/// Keys that the music and sound players take: BGMKey for BGMManager.playBGM and SFXKey for
/// SFXManager.play.
/// </summary>
public enum BGMKey
{
  eMain = 0,
  ePlay1 = 1,
  ePlay2 = 2,
  eEnding = 3,
  eNone = 4,
}

public enum SFXKey
{
  eBonus = 0,
  eClick = 1,
  eFalling = 2,
  eGameClear = 3,
  eGameOver = 4,
  eGameStart = 5,
  eHookOK = 6,
  eHooking = 7,
  eItemAttacked = 8,
  eItemBlue0 = 9,
  eItemBlue1 = 10,
  eItemBlue2 = 11,
  eItemCasting = 12,
  eItemEffect = 13,
  eItemRed0 = 14,
  eItemRed1 = 15,
  eItemRed2 = 16,
  eItemRed3 = 17,
  eItemRed4 = 18,
  eJump = 19,
  eOriasRaven = 20,
  eRaven = 21,
  eRun = 22,
  eScream = 23,
  eSpeedUp = 24,
  eTumble = 25,
  /// <summary>
  /// Equals the number of keys before it, 0 to 25.
  /// </summary>
  eSFXMAX = 26,
}
