/*
 * Reads standard input to its end and runs each line as a command. Run starts or pauses games
 * through GameManager, forces a game over, moves game time with Scene.Wait, sets the level on
 * MenuPresenter's stream, or has Hold keep an InputManager button down while frames run. Status
 * then prints the time, the game state, the car and enemy positions and the scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stores;

// The start: loads the scene, then runs one typed command a line and prints the status after each.
public static class Program {

    const string Usage = "commands: racing | brick | pause | over | left | right | up | down | fire | hold BUTTON SECONDS | wait SECONDS | level N";

    public static void Main() {
        Scene.Load();
        string line;
        while( ( line = Console.ReadLine() ) != null ) {
            try {
                // Repeated spaces give no empty words. A blank line gives no words at all, so
                // words[0] throws and the usage branch prints.
                Run( line.Split( ' ', StringSplitOptions.RemoveEmptyEntries ) );
                Console.WriteLine( Status() );
            } catch( Exception e ) when( e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException ) {
                Console.WriteLine( Usage );
            }
        }
    }

    static void Run( string[] words ) {
        switch( words[0] ) {
            case "racing": GameManager.Instance.StartGame( Scene.Racing ); break;
            case "brick": GameManager.Instance.StartGame( Scene.BrickShooter ); break;
            case "pause": GameManager.Instance.PauseGame(); break;
            case "over": GameManager.Instance.ForceGameOver(); break;
            case "wait": Scene.Wait( float.Parse( words[1] ) ); break;
            case "level": Singleton<MenuPresenter>.Instance.LevelStream.OnNext( int.Parse( words[1] ) ); break;
            case "hold": Hold( words[1], float.Parse( words[2] ) ); break;
            // Any other word is a button tapped with no time passing: Scene.Wait(0) runs no frame,
            // so "up" sends Pressed and then Release at once.
            default: Hold( words[0], 0 ); break;
        }
    }

    // an unknown button's name is not found
    static void Hold( string word, float seconds ) {
        var button = word == "fire" ? "ROTATION" : word.ToUpper();
        Singleton<InputManager>.Instance.ButtonDown( button );
        Scene.Wait( seconds );
        Singleton<InputManager>.Instance.ButtonUp( button );
    }

    static string Status() {
        var game = GameManager.Instance.currentGame;
        var menu = Singleton<MenuPresenter>.Instance;
        var enemies = Scene.EnemySpawner.GetEnemyList().Select( Position );
        // In the main menu the name reads menu even while a finished game is still current, and
        // over stays false until a game has been started.
        return string.Format( "[{0:0.00}s] game={1} over={2} paused={3} car={4} enemies=[{5}] score={6} high={7}",
            UnityEngine.Time.time, GameManager.Instance.InMainMenu ? "menu" : game.getName(), game != null && game.IsGameOver,
            menu.IsPauseShown, Position( Scene.Car ), string.Join( " ", enemies ), menu.GetScore(), menu.GetHighScore() );
    }

    static string Position( CarController car ) {
        return "(" + car.transform.position.x + "," + car.transform.position.y + ")";
    }
}
