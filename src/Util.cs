using UnityEngine;

public static class Util {

    // true when the rects share a cell; rects that only touch at an edge don't
    public static bool Intersecting( Rect a, Rect b ) {
        return a.x < b.x + b.width && b.x < a.x + a.width
            && a.y < b.y + b.height && b.y < a.y + a.height;
    }
}
