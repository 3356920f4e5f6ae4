/// <summary>
/// The game's enums. Resource files are named after SceneType, PanelType, SwordType, BGMType and
/// SoundType members, and Orientation prefabs after OrientationType's numbers.
/// </summary>
public enum SceneType
{
    Scene001
}

public enum PanelType
{
    Panel_GameHome,
    Panel_GameMain,
    Panel_GameStop,
    Panel_ScroeRaning
}

public enum SwordType
{
    SwordPai,
    SwordBang
}

public enum BGMType
{
    BGMSound,
    BGMResult
}

public enum SoundType
{
    AudioHit,
    AudioHitMiss,
    AudioHitWrong,
    AudioAddScore,
    AudioSplash
}

/// <summary>
/// The Orientation ids of Module.json: 0 has no direction; 1 to 8 go round the centre in the order
/// of DynamicModule.GetPointPos.
/// </summary>
public enum OrientationType
{
    None = 0,
    Up = 1,
    UpLeft = 2,
    Left = 3,
    DownLeft = 4,
    Down = 5,
    DownRight = 6,
    Right = 7,
    UpRight = 8
}

public enum ModelType
{
    Bomb,
    ResourceBox
}

public enum PrefabType
{
    HandSword,
    Models,
    Effects,
    Scenes,
    UIPanel
}

/// <summary>
/// Round state. The default is not Playing: GameMusicWork.Update counts a round down only while
/// Playing.
/// </summary>
public enum GamePanState
{
    Pasue,
    Playing,
    Score
}

/// <summary>
/// Layers of the objects a note meets: the miss object behind the player and the sword blades.
/// </summary>
public enum RealModueLayer
{
    ModuleBomb = 8,
    Shpere = 9
}

/// <summary>
/// Which local plane a hit is measured in: SectionOne is the plane facing the player (axis 0).
/// </summary>
public enum SectionType
{
    SectionOne = 0
}

/// <summary>
/// The width of one direction's sector in degrees.
/// </summary>
public enum AllowableAngleType
{
    Angle_45 = 45
}
