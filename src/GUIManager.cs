/*
 * Blink toggles an object's active flag the given number of times, 0.1 s apart. BlinkMenu's even
 * count of 4 leaves the menu as it was before setting it shown or hidden.
 */
using System.Collections;
using UnityEngine;

public class GUIManager : Singleton<GUIManager> {

    // the menu object; the scene sets it
    public GameObject menu;

    public IEnumerator Blink( GameObject obj, int times ) {
        for( int i = 0; i < times; i++ ) {
            obj.SetActive( !obj.activeSelf );
            yield return new WaitForSeconds( 0.1f );
        }
    }

    public IEnumerator BlinkMenu( bool show ) {
        yield return Blink( menu, 4 );
        menu.SetActive( show );
    }
}
