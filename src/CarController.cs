using UnityEngine;

/// <summary>
/// A car on the two-lane road, the player's or an enemy's: 3 cells wide and 4 high, its position
/// the centre column of its lane and its bottom row.
/// </summary>
public class CarController : MonoBehaviour {

    const float LeftLaneX = 3;
    const float RightLaneX = 6;

    public void SetLane( bool right ) {
        var position = transform.position;
        transform.position = new Vector3( right ? RightLaneX : LeftLaneX, position.y, position.z );
    }

    public bool MoveLeft() {
        return MoveTo( false );
    }

    public bool MoveRight() {
        return MoveTo( true );
    }

    // returns false when the car is already in that lane
    bool MoveTo( bool right ) {
        if( transform.position.x == ( right ? RightLaneX : LeftLaneX ) ) {
            return false;
        }
        SetLane( right );
        return true;
    }

    public Rect GetBoundRect() {
        return new Rect( transform.position.x - 1, transform.position.y, 3, 4 );
    }
}
