/*
 * Keeps the shown score, the high score, the pause flag and the level. The level is a
 * BehaviorSubject, so a new subscriber gets the current level at once. High scores live in
 * PlayerPrefs under "HighScore" plus the game's code, for example HighScoreRacing.
 * InitScoreAndHighScore loads that value, and CommitHighScore writes it only when the score beats
 * it.
 */
using System.Reactive.Subjects;
using UnityEngine;

public class MenuPresenter : Singleton<MenuPresenter> {

    // the level control sets it
    public BehaviorSubject<int> LevelStream = new BehaviorSubject<int>( 0 );

    public bool IsPauseShown { get; private set; }

    private int score;
    private int highScore;

    static string HighScoreKey( GameCode code ) {
        return "HighScore" + code;
    }

    public void InitScoreAndHighScore( GameCode code ) {
        score = 0;
        highScore = PlayerPrefs.GetInt( HighScoreKey( code ) );
    }

    public void CommitHighScore( GameCode code ) {
        if( score > highScore ) {
            highScore = score;
            PlayerPrefs.SetInt( HighScoreKey( code ), score );
        }
    }

    public int GetScore() {
        return score;
    }

    public int GetHighScore() {
        return highScore;
    }

    public void ResetScore() {
        score = 0;
    }

    public void ResetLevel() {
        LevelStream.OnNext( 0 );
    }

    public void SetPauseState( bool paused ) {
        IsPauseShown = paused;
    }
}
