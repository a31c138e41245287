using System;
using Stores;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;

using MoreMountains.Tools;

using UnityEngine;

using UniRx;

using DG.Tweening;

using Facebook.Unity;

using Unity.Linq;



/// <summary>
/// Shared base for every game: subclasses supply the per-game hooks, while this class owns the
/// start/pause cycle, input wiring, the timed loop and the game-over sequence.
/// </summary>
public abstract class GameBase : MonoBehaviour {

    public GameObject activeGameLayer;

    protected Board m_gameBoard;
    protected int board_w, board_h;

    public bool IsGameOver{ get; set; }
    public bool IsGamePaused{ get; set; }
    private float timeUpdateIntervalModded;

    public CompositeDisposable disposables = new CompositeDisposable();
    public CompositeDisposable gameLoopDisposables = new CompositeDisposable();

    public float timeUpdateInterval = 0.5f;    // timeUpdateInterval = timeupdate interval
    private float timeToUpdate;

    public GameObject introLayer;
    public abstract void StartGameImpl();
    
    internal abstract IEnumerator AnimateGameOver();

    internal abstract void ButtonRightPressed();
    internal abstract void ButtonLeftPressed();
    internal abstract void ButtonDownPressed();
    internal abstract void ButtonUpPressed();
    internal abstract void ButtonFirePressed();

    internal abstract void GameLoopImpl();
    internal abstract void GameOverImpl();

    public abstract GameCode GetGameCode();

    public virtual string getName() {
        return "GameBase Name";
    }

    void Awake() {
        // The layer is created at runtime, so subclasses can reparent their objects under it only
        // from Start onward, never earlier.
        activeGameLayer = new GameObject();
        activeGameLayer.name = "ActiveGameLayer";
        activeGameLayer.transform.parent = gameObject.transform;

        // find intro layer from child
        introLayer = gameObject.Child("IntroLayer");
    }

    public virtual void PauseGame() {

        if( !IsGamePaused ) {
            Debug.Log( "Check for show ads here" );
            // Random.Range with ints excludes the upper bound, so it returns 1 or 2 and an ad is
            // requested on about half of the pauses.
            if( UnityEngine.Random.Range(1,3) == 1 ) {
                GameManager.Instance.ShowAd();    
            }           
        }
        // Only the transition into pause may show an ad; resuming toggles the flag back without
        // one.
        IsGamePaused = !IsGamePaused;
    }

    public virtual void Start(){ 

        Singleton<MenuPresenter>.Instance.LevelStream
            .DistinctUntilChanged()
            .Subscribe( x => {
                
                // level start change  timeUpdateIntervalModded low speed
                timeUpdateIntervalModded = Mathf.Clamp( timeUpdateInterval - x*0.05f, 0.05f,1 );
                Debug.Log( "level: "+ x );
                Debug.Log( "timeUpdateIntervalModded: "+ timeUpdateIntervalModded );
            }).AddTo( disposables );

        // full original board from gameManager
        m_gameBoard = GameManager.Instance.GetGameBoard();

        // board_w, board_h
        board_w = m_gameBoard.width;
        // The header rows are not part of the playfield, so the usable height excludes them.
        board_h = m_gameBoard.height - m_gameBoard.header;

        // init game
        IsGameOver = true;
    }

     IEnumerator ClearActiveGameLayer() {

        // Hides the layer first so the board animations that follow do not show leftover game
        // objects.
        activeGameLayer.SetActive(false);
        
        // save score to remote
        Singleton<MenuPresenter>.Instance.CommitHighScore(GetGameCode());

        // Runs after the high score is committed, so a subclass resetting its state here cannot
        // affect the saved score.
        GameOverImpl();

        yield return null;
    }

    void ShowActiveGameLayer() {
        activeGameLayer.SetActive(true);
    }
    
    public virtual void StartGame(){
        
        introLayer.SetActive(false);
        gameObject.SetActive(true);
        IsGameOver = false;
        IsGamePaused = false;
        Singleton<MenuPresenter>.Instance.SetPauseState(false);
        
        // Resets time scale in case something left the game frozen, since the loop relies on
        // Time.time advancing.
        Time.timeScale = 1;
        
        // แสดง activeGameLayer
        ShowActiveGameLayer();

        // store high score
        Singleton<MenuPresenter>.Instance.InitScoreAndHighScore(GetGameCode());

        // not affect by deactivate input
        RegisterControlButton();

        // game update
        Observable.EveryUpdate()
            .Where( _ => {
                // existing game enable this
                return GameManager.Instance.GetCurrentGameControlable( getName() );
            })
            .Subscribe( _ => {
                // Fires every frame while this game is the controllable one; GameLoop then
                // throttles it to the level interval.
                GameLoop();
            }).AddTo( gameLoopDisposables );

        // specific game start
        StartGameImpl();
        
        // fibase analytic events
        FirebaseAnalytics.LogEvent("StartGame","GameName",GetGameCode().ToString());

    }

    /// <summary>
    /// Every subscription goes into gameLoopDisposables, so GameOver clearing that set also drops
    /// input; a new StartGame must re-register.
    /// </summary>
    void RegisterControlButton() {

        // input event buttonFire
        Singleton<InputManager>.Instance.StreamEventButtonFire
            .Where( _ => {
                // existing game enable this
                return GameManager.Instance.GetCurrentGameControlable( getName() );
            })
            .Subscribe( state => { 

                // determind event from type eg. swipe left,swipe right,press ...
                if( state == InputTriggerState.Release ) {
                    // Release only plays a sound; the game action happens on Pressed, so holding a
                    // button triggers one action per press event.
                    SoundManager.PlaySound("select");

                }else if( state == InputTriggerState.Pressed ) {
                    ButtonFirePressed();
                }
                
            }).AddTo( gameLoopDisposables );

        // input event buttonup
        Singleton<InputManager>.Instance.StreamEventButtonUp
            .Where( _ => {
                // existing game enable this
                return GameManager.Instance.GetCurrentGameControlable( getName() );
            })
            .Subscribe( state => { 

                // determind event from type eg. swipe left,swipe right,press ...
                if( state == InputTriggerState.Release ) {
                    SoundManager.PlaySound("move");

                }else if( state == InputTriggerState.Pressed ) {
                    ButtonUpPressed();
                }
                
            }).AddTo( gameLoopDisposables );

        // input event buttondown
        Singleton<InputManager>.Instance.StreamEventButtonDown
            .Where( _ => {
                // existing game enable this
                return GameManager.Instance.GetCurrentGameControlable( getName() );
            })
            .Subscribe( state => { 

                // determind event from type eg. swipe left,swipe right,press ...
                if( state == InputTriggerState.Release ) {
                    SoundManager.PlaySound("move");

                }else if( state == InputTriggerState.Pressed ) {
                    ButtonDownPressed();
                }
                
            }).AddTo( gameLoopDisposables );

        // input event buttonleft
        Singleton<InputManager>.Instance.StreamEventButtonLeft
            .Where( _ => {
                // existing game enable this
                return GameManager.Instance.GetCurrentGameControlable( getName() );
            })
            .Subscribe( state => { 
                // determind event from type eg. swipe left,swipe right,press ...
                if( state == InputTriggerState.Release ) {
                    SoundManager.PlaySound("move");

                }else if( state == InputTriggerState.Pressed ) {
                    ButtonLeftPressed();
                }
                
            }).AddTo( gameLoopDisposables );

        // input event buttonright
        Singleton<InputManager>.Instance.StreamEventButtonRight
            .Where( _ => {
                // existing game enable this
                return GameManager.Instance.GetCurrentGameControlable( getName() );
            })
            .Subscribe( state => { 
                // determind event from type eg. swipe left,swipe right,press ...
                if( state == InputTriggerState.Release ) {
                    SoundManager.PlaySound("move");
                }else if( state == InputTriggerState.Pressed ) {
                    ButtonRightPressed();
                }
                
            }).AddTo( gameLoopDisposables );
    }

    void GameLoop() {        
        
        // Time update for each level
        if (Time.time > timeToUpdate) {
            // Scheduling from the current time rather than the previous deadline means a late
            // frame delays later ticks instead of firing catch-up ticks.
            timeToUpdate = Time.time + timeUpdateIntervalModded;           
            GameLoopImpl();
        }
    }

    
    //======== Game Over section ======== 


    public IEnumerator GameOver(){
        
        // stop game loop
        gameLoopDisposables.Clear();

        // game over sound
        SoundManager.PlaySound("gameover");

        // Pause is cleared so the game-over animation and the next start do not inherit a paused
        // state.
        IsGamePaused = false;
        IsGameOver = true;
        
        // เรียก GameOver ของ Section นี้
        yield return AnimateGameOverBase();

        // Game Data Prepare for this game  Score
        var score = Singleton<MenuPresenter>.Instance.GetScore();

        // reset score = 0
        Singleton<MenuPresenter>.Instance.ResetScore();
        
        // reset level = 0
        Singleton<MenuPresenter>.Instance.ResetLevel();
        Singleton<MenuPresenter>.Instance.SetPauseState(false);

        // fibase analytic events
        var GameOverParameters = new Parameter[] {
            new Parameter("GameName",GetGameCode().ToString()),
            new Parameter("Score",score),
            new Parameter("HighScore", Singleton<MenuPresenter>.Instance.GetHighScore() )
        };
        // Score is read before ResetScore so the analytics event reports the finished run, not
        // zero.
        FirebaseAnalytics.LogEvent("GameOver",GameOverParameters);

    }

    /// <summary>
    /// Input is blocked for the whole animation and only re-enabled at the end, so an exception
    /// midway would leave buttons disabled.
    /// </summary>
    private IEnumerator AnimateGameOverBase() {

        // disable button click
        GameManager.Instance.DisableButtonClick = true;

        // เรียก GameOver ของ gamebase instances เช่น BrickShooter
        yield return AnimateGameOver();

        // up
        yield return m_gameBoard.AnimateGameStartGoUp();

        // ล้าง actitve game layer child 
        yield return ClearActiveGameLayer();
        
        // down
        yield return m_gameBoard.AnimateGameStartGoDown();
        // The intro is shown only after the board has come back down, so it appears on a settled
        // board.
        introLayer.SetActive(true);

        // Flash Menu
        yield return Singleton<GUIManager>.Instance.BlinkMenu(true);
        
        GameManager.Instance.DisableButtonClick = false;
        GameManager.Instance.InMainMenu = true;
    }

    protected virtual void OnDestroy() {
        // Both sets are disposed here, so a destroyed game leaves no loop or input behind.
        disposables.Dispose();
        gameLoopDisposables.Dispose();
    }     
}
