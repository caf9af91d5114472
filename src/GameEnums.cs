/// <summary>
/// Shared game enums for characters, their states, costumes, item slots and their positions, stages
/// and lobby views, each member given an explicit number. Where a Count member appears it equals
/// the number of members before it; for example eCharacter has five characters at 0 to 4 and Count
/// = 5.
/// </summary>
public enum eCharacter
{
  Astaroth = 0,
  Devi = 1,
  Floris = 2,
  Kerberos = 3,
  Orias = 4,
  Count = 5,
}

public enum eCharacterState
{
  Run = 0,
  Jump = 1,
  HookFail = 2,
  Hooking = 3,
  Die = 4,
  Fall = 5,
  Tumble = 6,
  GameOver = 7,
  Clear = 8,
  NewLife = 9,
  NewLifeEventWait = 10,
  NewLifeFall = 11,
}

/// <summary>
/// Type of SubAchievement.eValueCondition_, which that class stores next to its iValue_ threshold.
/// </summary>
public enum eCondition
{
  lt = 0,
  gt = 1,
  lte = 2,
  gte = 3,
  eq = 4,
  neq = 5,
}

public enum eCostume
{
  Normal = 0,
  Halloween = 1,
  ChristmasA = 2,
  ChristmasB = 3,
  Cozubu = 4,
  Easter = 5,
  Count = 6,
}

public enum eCrowState
{
  Up = 0,
  Go = 1,
}

/// <summary>
/// Same names and numbers as eDieState below, so a value of one can be cast to the other without
/// remapping.
/// </summary>
public enum eDieAni
{
  First = 0,
  Down = 1,
  Up = 2,
  Final = 3,
}

public enum eDieState
{
  First = 0,
  Down = 1,
  Up = 2,
  Final = 3,
}

public enum eHandState
{
  Normal = 0,
  Throw = 1,
  Hook = 2,
}

public enum eHookerState
{
  Normal = 0,
  Throw = 1,
  Attach = 2,
  Detach = 3,
}

public enum eItemSlot
{
  Life = 0,
  SpeedBooster = 1,
  SlowSpeed = 2,
  LightWeight = 3,
  HeavyWeight = 4,
  OtherSpeedBooster = 5,
  OtherSlowSpeed = 6,
  OtherLightWeight = 7,
  OtherHeavyWeight = 8,
  Blind = 9,
  InvisibleSpell = 10,
  ReverseFlip = 11,
  Shield = 12,
  MirrorReflection = 13,
  Count = 14,
  /// <summary>
  /// Empty and Lock sit above Count, so they fall outside the 0 to Count-1 range of real items.
  /// </summary>
  Empty = 15,
  Lock = 16,
}

public enum eItemSlotPos
{
  Left = 0,
  Bottom = 1,
  Right = 2,
}

public enum ePlayerState
{
  Run = 0,
  Jump = 1,
  Fall = 2,
  Hook = 3,
  Tumble = 4,
  Skill = 5,
  Die = 6,
  Clear = 7,
  Crow = 8,
  CrowFall = 9,
  GameOver = 10,
}

public enum eSoulCostume
{
  Normal = 0,
  Pumpkin = 1,
  Socks = 2,
  Cane = 3,
  Bell = 4,
  Snow = 5,
  Egg = 6,
  Count = 7,
}

public enum eStage
{
  Tutorial = 0,
  ValleyOfSouls = 1,
  ValleyOfDespair = 2,
  ValleyOfBones = 3,
  RoadOfPerseverance = 4,
  RoadOfDistress = 5,
  RoadOfTrick = 6,
  Count = 7,
}

/// <summary>
/// Index into UIManager_Lobby's view animators: the common view and the item view.
/// </summary>
public enum eUI
{
  View = 0,
  ItemView = 1,
}

/// <summary>
/// View numbers that UIManager_Lobby.OpenView switches on.
/// </summary>
public enum eView
{
  ItemType = 7,
  EmptySlot = 8,
}
