/// <summary>
/// Shared game-wide enums for scene, device tier, race phase, mode, difficulty and outcome, plus
/// two guide step constants, all outside any namespace.
/// </summary>
public enum GameScene { MainPage, CityScene, DesertScene }

public enum AndroidSysLevel { Low, High }

public enum RacingState { None, ShowTime, StartEngine, CountDown, Running, FinalPhase, Concllusion }

public enum RacingMode { None, Career, Daily, Underground, Regular }

public enum RacingDifficulty { Easy, Normal, Hard }

public enum RacingConclusion { Player, Competitor, Quit }

public static class Racing_N2OGuid
{
    public const int NtoRacingGuidStep3 = 3;
    public const int NtoRacingGuidStep4 = 4;
}
