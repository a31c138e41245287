/*
 * Keeps the buttons by name in a dictionary. ButtonDown marks a button held and presses it at
 * once, Update presses it again each time game time reaches its nextPress, and ButtonUp clears
 * held and sends Release, even while clicks are disabled. Each press pushes Pressed into that
 * button's Subject, and subscribers see it through the StreamEvent properties. A name that is not
 * in the dictionary throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using UnityEngine;

namespace Stores {

    /// <summary>
    /// The five buttons UP, DOWN, LEFT, RIGHT and ROTATION (fire): a held button sends Pressed again
    /// every interval.
    /// </summary>
    public class InputManager : Singleton<InputManager> {

        /// <summary>
        /// nextPress is the game time of the next repeat. For example, a press at 1.00 with the
        /// 0.25 s interval sets it to 1.25, and the first Update at or after 1.25 presses again.
        /// </summary>
        class Button {
            public Subject<InputTriggerState> stream = new Subject<InputTriggerState>();
            public float interval = 0.25f;
            public bool held;
            public float nextPress;
        }

        private Dictionary<string, Button> buttons = new Dictionary<string, Button> {
            { "UP", new Button() }, { "DOWN", new Button() }, { "LEFT", new Button() }, { "RIGHT", new Button() }, { "ROTATION", new Button() }
        };

        public IObservable<InputTriggerState> StreamEventButtonUp => buttons["UP"].stream;
        public IObservable<InputTriggerState> StreamEventButtonDown => buttons["DOWN"].stream;
        public IObservable<InputTriggerState> StreamEventButtonLeft => buttons["LEFT"].stream;
        public IObservable<InputTriggerState> StreamEventButtonRight => buttons["RIGHT"].stream;
        public IObservable<InputTriggerState> StreamEventButtonFire => buttons["ROTATION"].stream;

        public void SetInputPressedInterval( string name, float seconds ) {
            buttons[name].interval = seconds;
        }

        public void ButtonDown( string name ) {
            buttons[name].held = true;
            Press( buttons[name] );
        }

        public void ButtonUp( string name ) {
            buttons[name].held = false;
            buttons[name].stream.OnNext( InputTriggerState.Release );
        }

        void Update() {
            foreach( var button in buttons.Values ) {
                if( button.held && Time.time >= button.nextPress ) {
                    Press( button );
                }
            }
        }

        // ignored while the game-over animation disables button clicks
        void Press( Button button ) {
            // The timer moves on even when the press is swallowed below, so a held button keeps
            // its usual pace instead of firing at once when clicks return.
            button.nextPress = Time.time + button.interval;
            if( !GameManager.Instance.DisableButtonClick ) {
                button.stream.OnNext( InputTriggerState.Pressed );
            }
        }
    }
}
