/*
 * What a button stream sends: Pressed at each press or repeat, Release on letting go.
 */
namespace Stores {

    public enum InputTriggerState {
        Pressed,
        Release
    }
}
