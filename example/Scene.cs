using Stores;
using UnityEngine;

// The scene as Unity would load it; Load runs one frame, so that every Start has run.
public static class Scene {

    public static GameRacing Racing;
    public static GameBrickShooter BrickShooter;
    public static CarController Car;
    public static EnemySpawnerManager EnemySpawner;

    public static void Load() {
        Engine.Reset();
        new GameObject( "GameManager" ).AddComponent<GameManager>();
        new GameObject( "MenuPresenter" ).AddComponent<MenuPresenter>();
        new GameObject( "InputManager" ).AddComponent<InputManager>();
        new GameObject( "GUIManager" ).AddComponent<GUIManager>().menu = new GameObject( "Menu" );

        new GameObject( "Road" ).AddComponent<RoadSystem>();
        Car = new GameObject( "Car" ).AddComponent<CarController>();
        EnemySpawner = new GameObject( "EnemySpawner" ).AddComponent<EnemySpawnerManager>();

        Racing = AddGame<GameRacing>( "GameRacing" );
        BrickShooter = AddGame<GameBrickShooter>( "GameBrickShooter" );
        Engine.Frame();
    }

    // the intro layer is there before the game's Awake looks for it
    static T AddGame<T>( string name ) where T : GameBase, new() {
        var oGame = new GameObject( name );
        new GameObject( "IntroLayer" ).transform.parent = oGame.transform;
        return oGame.AddComponent<T>();
    }

    // runs frames for that much game time
    public static void Wait( float seconds ) {
        var end = Time.time + seconds;
        while( Time.time < end ) {
            Engine.Frame();
        }
    }
}
