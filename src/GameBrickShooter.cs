/*
 * Plugs into GameBase's start, timed loop and game-over sequence: the name "C" decides whether the
 * base's loop and input subscriptions fire, GetGameCode keys the high score and analytics, and the
 * game-over step blinks the whole active layer.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class GameBrickShooter : GameBase
{
    public override string getName(){
        return "C";
    }

    public override void Start(){
        base.Start();

    }

    public override void StartGameImpl() {
        
    }

    internal override void GameOverImpl() {
               
    }

    public override GameCode GetGameCode() {
        return GameCode.BrickShooter;
    }

    void Update(){
        
    }

    internal override void GameLoopImpl() {
    }

    internal override void ButtonRightPressed() {
    }

    internal override void ButtonLeftPressed() {
    }

    internal override void ButtonDownPressed() {
    }

    internal override void ButtonUpPressed() {
    }

    internal override void ButtonFirePressed() {
    }

    internal override IEnumerator AnimateGameOver() {
        // Runs before the base lifts the board and hides activeGameLayer, so the blink is seen on
        // the final board.
        yield return Singleton<GUIManager>.Instance.Blink( activeGameLayer, 8 );
    }
}
