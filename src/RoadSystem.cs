using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The road's side walls at x = 0 and x = 9: child blocks, 3 on and 1 off, over the playfield's
/// height. Move scrolls them one row down, wrapping at the bottom.
/// </summary>
public class RoadSystem : MonoBehaviour {

    private List<GameObject> walls = new List<GameObject>();
    private int height;

    void Start() {
        var board = GameManager.Instance.GetGameBoard();
        height = board.height - board.header;

        for( int y = 0; y < height; y++ ) {
            if( y % 4 == 3 ) {
                continue;
            }
            AddWall( 0, y );
            AddWall( board.width - 1, y );
        }
    }

    void AddWall( int x, int y ) {
        var wall = new GameObject( "Wall" );
        wall.transform.parent = transform;
        wall.transform.position = new Vector3( x, y, 0 );
        walls.Add( wall );
    }

    public void Move() {
        foreach( var wall in walls ) {
            var position = wall.transform.position;
            wall.transform.position = new Vector3( position.x, ( position.y + height - 1 ) % height, position.z );
        }
    }
}
