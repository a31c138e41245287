/*
 * Each test reloads the scene, which through Engine.Reset clears objects, coroutines, time and
 * PlayerPrefs. It then plays through GameManager, MenuPresenter and InputManager and checks
 * positions, flags, sounds and analytics events. The tests share this static state, so parallel
 * runs are turned off. Press taps a button with no frame between down and up, so only Scene.Wait
 * and Drive move game time and the game loop.
 */
using System.Linq;
using Firebase.Analytics;
using Stores;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// The jobs of ../shared/JOBS.md, played in the example's scene as a player does.
public class GameTests {

    /// <summary>
    /// Each lookup searches the scene again, so it finds the objects made by the latest Scene.Load.
    /// </summary>
    static GameManager Manager => GameManager.Instance;
    static InputManager Input => Singleton<InputManager>.Instance;
    static MenuPresenter Menu => Singleton<MenuPresenter>.Instance;
    /// <summary>
    /// Recorded events and sounds survive Scene.Load, so these read the latest entry, and the ad
    /// test counts a difference.
    /// </summary>
    static string LastEvent => FirebaseAnalytics.Events.Last();
    static string LastSound => SoundManager.Played.Last().name;
    static float[] EnemyRows => Scene.EnemySpawner.GetEnemyList().Select( e => e.transform.position.y ).ToArray();

    static void StartRacing() {
        Scene.Load();
        Manager.StartGame( Scene.Racing );
    }

    static void Press( string button, int times = 1 ) {
        for( int i = 0; i < times; i++ ) {
            Input.ButtonDown( button );
            Input.ButtonUp( button );
        }
    }

    // into the first enemy car's lane, where it meets the car at row 7, or into the other one
    static void SteerTo( bool sameLane ) {
        // Enemy x 3 is the left lane. With sameLane false, that gives false == false, so the car
        // goes RIGHT.
        Press( ( Scene.EnemySpawner.GetEnemyList()[0].transform.position.x == 3 ) == sameLane ? "LEFT" : "RIGHT" );
    }

    // away from the next enemy car not yet past the car
    static void Dodge() {
        // Cars at row 0 or below are passed over; when none is left above, First throws.
        var next = Scene.EnemySpawner.GetEnemyList().Where( e => e.transform.position.y > 0 ).OrderBy( e => e.transform.position.y ).First();
        Press( next.transform.position.x == 3 ? "RIGHT" : "LEFT" );
    }

    static void Drive( float seconds ) {
        for( var end = Time.time + seconds; Time.time < end; Engine.Frame() ) {
            Dodge();
        }
    }

    [Fact]
    public void StartingAGameShowsItsLayerAndIsRefusedDuringGameOver() {
        StartRacing();
        Assert.False( Scene.Racing.introLayer.activeSelf || Scene.Racing.IsGameOver );
        Assert.True( Scene.Racing.activeGameLayer.activeSelf );
        Assert.Equal( "StartGame GameName=Racing", LastEvent );

        Manager.ForceGameOver();
        // This call is refused because the manager has left the main menu, and the never-started
        // brick shooter still reports over.
        Manager.StartGame( Scene.BrickShooter );
        Assert.True( Scene.BrickShooter.IsGameOver );
    }

    [Fact]
    public void TheLoopTicksFasterAtAHigherLevel() {
        StartRacing();
        SteerTo( false );
        Drive( 1 );
        Assert.Equal( 18, EnemyRows[0] );        // a tick at once, then every 0.5 s
        Menu.LevelStream.OnNext( 12 );          // 0.5 - 0.6, clamped to 0.05 s: each third frame
        Drive( 1 );
        // About 50 frames, with a tick every third frame, move the first car 17 rows, from 18 to
        // 1.
        Assert.Equal( 1, EnemyRows[0] );

        // a destroyed game neither ticks nor follows the level
        MonoBehaviour.Destroy( Scene.Racing.gameObject );
        MonoBehaviour.Destroy( Scene.BrickShooter.gameObject );
        Scene.Wait( 1 );
        Assert.Equal( 1, EnemyRows[0] );
        Assert.False( Menu.LevelStream.HasObservers );
    }

    [Fact]
    public void ButtonsRunTheHooksAndRepeatWhileHeld() {
        StartRacing();
        Press( "UP" );
        Assert.Equal( "move", LastSound );
        Press( "ROTATION" );
        Assert.Equal( "select", LastSound );
        Assert.Equal( 18, EnemyRows[0] );

        // racing repeats up every 0.05 s, each third frame: 11 presses and 2 ticks of the loop
        SteerTo( false );
        Input.ButtonDown( "UP" );
        Drive( 0.6f );
        Assert.Equal( 5, EnemyRows[0] );
    }

    [Fact]
    public void PauseStopsEverythingAndAsksForAnAdAboutHalfTheTime() {
        StartRacing();
        var ads = AdService.Requests;
        for( int i = 0; i < 201; i++ ) {
            Manager.PauseGame();
        }
        Assert.InRange( AdService.Requests - ads, 30, 70 );
        Assert.True( Menu.IsPauseShown );
        Scene.Wait( 1 );
        Press( "UP" );
        // Nothing moved while paused: neither the wait nor UP shifted the first car off its spawn
        // row.
        Assert.Equal( 20, EnemyRows[0] );

        Manager.PauseGame();
        Assert.False( Menu.IsPauseShown );
        Scene.Wait( 0.1f );
        // Unpaused, 0.1 s is 5 frames, enough for one tick down to 19.
        Assert.Equal( 19, EnemyRows[0] );
    }

    [Fact]
    public void DrivingScrollsTheWallsAndBringsEnemyCarsDown() {
        StartRacing();
        var wall = GameObject.Find( "Wall" ).transform;
        Press( "UP", 8 );
        // Each row steps through (y + 19) % 20, so 0 goes to 19, and eight steps end at 12.
        Assert.Equal( 12, wall.position.y );     // from row 0, wrapped
        // The first car fell from 20 to 12, and the eighth row spawned another at the top, at row
        // 20.
        Assert.Equal( new float[] { 12, 20 }, EnemyRows );
        for( int i = 0; i < 16; i++ ) {
            Dodge();
            Press( "UP" );
        }
        // Sixteen more rows take the first car to -4, where it is removed, and the second to 4.
        // They also spawn two more cars, now at 12 and 20.
        Assert.Equal( new float[] { 4, 12, 20 }, EnemyRows );
    }

    [Fact]
    public void SteeringChangesLaneAndChecksForACrashAtOnce() {
        StartRacing();
        Press( "LEFT" );
        Assert.Equal( 3, Scene.Car.transform.position.x );
        // The second RIGHT finds the car already in that lane, so MoveTo changes nothing.
        Press( "RIGHT", 2 );
        Assert.Equal( 6, Scene.Car.transform.position.x );

        SteerTo( false );
        Press( "UP", 13 );
        Assert.False( Scene.Racing.IsGameOver );
        SteerTo( true );
        Assert.True( Scene.Racing.IsGameOver );
    }

    [Fact]
    public void AnEnemyCarThatMeetsTheCarEndsTheGame() {
        StartRacing();
        SteerTo( true );
        Press( "UP", 12 );
        Assert.False( Scene.Racing.IsGameOver );    // touching only
        Press( "UP" );
        // Thirteen rows take the enemy from 20 to 7, one row into the car's rect; at 12 rows, on
        // row 8, it only touched.
        Assert.True( Scene.Racing.IsGameOver );
    }

    [Theory]
    [InlineData( 2, 7, true )]
    [InlineData( 2, 8, false )]
    [InlineData( 5, 4, false )]
    [InlineData( -1, 4, false )]
    public void RectsIntersectOnlyWhenTheyShareACell( float x, float y, bool expected ) {
        // The fixed rect spans columns 2 to 4 and rows 4 to 7. (2,7) shares row 7, (2,8) starts on
        // its top edge, (5,4) starts on its right edge and (-1,4) ends on its left edge, so only
        // the first one intersects.
        Assert.Equal( expected, Util.Intersecting( new Rect( 2, 4, 3, 4 ), new Rect( x, y, 3, 4 ) ) );
    }

    [Fact]
    public void RacingGameOverRunsTheWholeSequence() {
        StartRacing();
        Menu.LevelStream.OnNext( 3 );
        SteerTo( true );
        Press( "UP", 13 );
        Assert.Equal( "gameover", LastSound );
        Assert.True( Manager.DisableButtonClick );
        Assert.False( Scene.Car.gameObject.activeSelf );
        Scene.Wait( 1.1f );
        // Dot [0,0] is the first of the bottom row, the first row AnimateGameStartGoUp lights.
        Assert.True( Manager.GetGameBoard().lit[0, 0] );

        Scene.Wait( 3 );
        Assert.True( Manager.InMainMenu && Scene.Racing.introLayer.activeSelf && Singleton<GUIManager>.Instance.menu.activeSelf );
        Assert.False( Manager.DisableButtonClick || Scene.Racing.activeGameLayer.activeSelf || Manager.GetGameBoard().lit[0, 0] );
        Assert.Empty( EnemyRows );
        Assert.True( SoundManager.Played.Last( s => s.name == "brmm" ).stopped );
        Assert.Equal( 0, Menu.LevelStream.Value );
        Assert.Equal( "GameOver GameName=Racing Score=0 HighScore=0", LastEvent );
    }

    [Fact]
    public void HighScoreIsKeptPerGameAndReplacedWhenBeaten() {
        Scene.Load();
        PlayerPrefs.SetInt( "HighScoreRacing", 5 );
        Manager.StartGame( Scene.Racing );
        Manager.ForceGameOver();
        Scene.Wait( 4 );
        // A score of 0 does not beat the stored 5, so the 5 stays.
        Assert.Equal( 5, PlayerPrefs.GetInt( "HighScoreRacing" ) );
        Assert.EndsWith( "Score=0 HighScore=5", LastEvent );

        // A stored -1 is beaten by a score of 0, so CommitHighScore writes 0.
        PlayerPrefs.SetInt( "HighScoreRacing", -1 );
        Manager.StartGame( Scene.Racing );
        Manager.ForceGameOver();
        Scene.Wait( 4 );
        Assert.Equal( 0, PlayerPrefs.GetInt( "HighScoreRacing" ) );
    }

    [Fact]
    public void BrickShooterStartsAndItsForcedGameOverBlinksItsLayer() {
        Scene.Load();
        PlayerPrefs.SetInt( "HighScoreRacing", 5 );     // not the brick shooter's
        Manager.StartGame( Scene.BrickShooter );
        Assert.Equal( "StartGame GameName=BrickShooter", LastEvent );
        Scene.Wait( 1 );
        Press( "ROTATION" );
        Assert.Equal( "select", LastSound );

        Manager.ForceGameOver();
        var layer = Scene.BrickShooter.activeGameLayer;
        // StartCoroutine runs GameOver to its first wait within the call, so the layer is already
        // hidden; after one 0.1 s wait it is shown again.
        Assert.False( layer.activeSelf );
        Scene.Wait( 0.15f );
        Assert.True( layer.activeSelf );
        Scene.Wait( 4 );
        Assert.True( Manager.InMainMenu && Scene.BrickShooter.introLayer.activeSelf );
        Assert.False( layer.activeSelf );
        Assert.Equal( "GameOver GameName=BrickShooter Score=0 HighScore=0", LastEvent );
    }
}
