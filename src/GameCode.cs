/// <summary>
/// Names a game, and MenuPresenter builds each game's high-score key from it.
/// </summary>
public enum GameCode {
    BrickShooter,
    Racing
}
