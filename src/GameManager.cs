/*
 * Holds the shared board and the running game, and gates the menu actions. StartGame works only
 * from the main menu, and PauseGame only inside a game; neither works while DisableButtonClick is
 * set. ForceGameOver runs the current game's GameOver as a coroutine on this manager.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager> {

    // 10 x 20 playfield with 2 header rows above it
    private Board gameBoard = new Board( 10, 22, 2 );

    public bool InMainMenu = true;
    public bool DisableButtonClick;
    public GameBase currentGame;

    public Board GetGameBoard() {
        return gameBoard;
    }

    public bool GetCurrentGameControlable( string name ) {
        return !InMainMenu && currentGame != null && currentGame.getName() == name && !currentGame.IsGamePaused;
    }

    public void StartGame( GameBase game ) {
        if( !InMainMenu || DisableButtonClick ) {
            return;
        }
        currentGame = game;
        InMainMenu = false;
        game.StartGame();
    }

    public void PauseGame() {
        if( InMainMenu || DisableButtonClick ) {
            return;
        }
        currentGame.PauseGame();
        // Reads the game's flag after its PauseGame has run, so the menu shows the state the game
        // ended in.
        Singleton<MenuPresenter>.Instance.SetPauseState( currentGame.IsGamePaused );
    }

    // a second call before the game starts again does nothing
    public void ForceGameOver() {
        if( currentGame == null || currentGame.IsGameOver ) {
            return;
        }
        StartCoroutine( currentGame.GameOver() );
    }

    public void ShowAd() {
        AdService.Show();
    }
}
