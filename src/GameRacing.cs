/*
 * Racing game: Start moves the scene objects Road, Car and EnemySpawner under activeGameLayer
 * before base.Start, so hiding that layer at game over hides them. Each timed loop tick, and each
 * up or fire press, moves the road and enemies down and then tests each enemy rectangle against
 * the cached player rectangle. A lane change refreshes that rectangle and runs the same test.
 * StartGameImpl shortens the input repeat interval to 0.05 and starts a looping engine sound;
 * GameOverImpl stops the sound, restores 0.25 and clears the enemies.
 */
using System.Collections;
using Stores;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class GameRacing : GameBase
{
    private RoadSystem roadSystem;
    private EnemySpawnerManager spawnerEnemy;
    private CarController player;
    
    private GameObject oCar;
    /// <summary>
    /// Cached player bounds, refreshed only in StartGameImpl and after a lane move that succeeds;
    /// collision checks read this value rather than the car itself.
    /// </summary>
    private Rect playerRect;

    private SMSound soundBrrm;

    public override string getName(){
        return "D";
    }

    public override void Start() {
        // road
        var oRoad = GameObject.Find("Road");
        roadSystem = oRoad.GetComponent<RoadSystem>();
        oRoad.transform.parent = activeGameLayer.transform;

        // Car
        oCar = GameObject.Find("Car");
        player = oCar.GetComponent<CarController>();
        oCar.transform.parent = activeGameLayer.transform;

        // Spawner Enemy
        var oEnemy = GameObject.Find("EnemySpawner");
        spawnerEnemy = oEnemy.GetComponent<EnemySpawnerManager>();
        oEnemy.transform.parent = activeGameLayer.transform;

        // init game
        base.Start();
    }

    void MoveUp() {
        // move song road
        if( IsGameOver || IsGamePaused ) {
            // The base loop keeps ticking during a pause, so this guard is what stops the road and
            // enemies while paused or after game over.
            return;
        }
        
        // move road
        roadSystem.Move();

        // move enemy
        spawnerEnemy.MoveDownEnemyList();
        
        CheckGameOver();
    }

    void CheckGameOver() {
        
        if( IsGameOver ) {
            return;
        }

        // get enemy rect
        foreach( var enemy in spawnerEnemy.GetEnemyList() ) {
            if( Util.Intersecting( enemy.GetBoundRect(), playerRect ) ) {
                // The loop does not break after a hit, so several overlapping enemies call
                // ForceGameOver more than once in one pass.
                GameManager.Instance.ForceGameOver();
            }
        }
        
    }

    public override void StartGameImpl() {

        // button input
        Singleton<InputManager>.Instance.SetInputPressedInterval("UP",0.05f);
        Singleton<InputManager>.Instance.SetInputPressedInterval("ROTATION",0.05f);

        // init player position
        player.gameObject.transform.position = new Vector3( 6, 4, 0);

        // set player left
        player.SetLane(false);

        // get player rect
        playerRect = player.GetBoundRect();

        // enemy spawn init
        spawnerEnemy.InitEnemyList();

        // play sound brrm
        soundBrrm = SoundManager.PlaySound("brmm");
        soundBrrm.SetLooped(true);
        soundBrrm.SetVolume(0.5f);
    }

    internal override void GameOverImpl() {
        
        // stop sound brmm
        soundBrrm.Stop();
        // set start button interval
        Singleton<InputManager>.Instance.SetInputPressedInterval("UP",0.25f);
        Singleton<InputManager>.Instance.SetInputPressedInterval("ROTATION",0.25f);     

        // enemy remove
        spawnerEnemy.ClearEnemyList(); 
    }

    public override GameCode GetGameCode() {
        return GameCode.Racing;
    }

    internal override void GameLoopImpl() {
        MoveUp();
    }

    internal override void ButtonRightPressed() {
        // A true result means the car changed lane, so only then is the cached rectangle refreshed
        // and the collision checked again.
        if( player.MoveRight() ){
            playerRect = player.GetBoundRect();
            CheckGameOver();
        }
    }

    internal override void ButtonLeftPressed() {
        if( player.MoveLeft() ) {
            playerRect = player.GetBoundRect();
            CheckGameOver();
        }
    }

    internal override void ButtonDownPressed() {
        
    }

    internal override void ButtonUpPressed() {
        MoveUp();
    }

    internal override void ButtonFirePressed() {
        MoveUp();
    }

    internal override IEnumerator AnimateGameOver() {
        yield return Singleton<GUIManager>.Instance.Blink( oCar, 8 );
    }
}
