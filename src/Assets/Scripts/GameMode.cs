/// <summary>
/// Tells a solo round from a challenge round, which UnityadsManager checks.
/// </summary>
public enum GameMode
{
    SingleMode,
    ChallengeMode
}
