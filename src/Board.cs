using System.Collections;

// The handheld's dot board: the playfield and the header rows above it, row 0 at the bottom.
public class Board {

    public int width, height, header;
    public bool[,] lit;

    public Board( int width, int height, int header ) {
        this.width = width;
        this.height = height;
        this.header = header;
        lit = new bool[width, height];
    }

    void SetRow( int y, bool on ) {
        for( int x = 0; x < width; x++ ) {
            lit[x, y] = on;
        }
    }

    // lights the rows from the bottom up, a frame each
    public IEnumerator AnimateGameStartGoUp() {
        for( int y = 0; y < height; y++ ) {
            SetRow( y, true );
            yield return null;
        }
    }

    // clears the rows from the top down, a frame each
    public IEnumerator AnimateGameStartGoDown() {
        for( int y = height - 1; y >= 0; y-- ) {
            SetRow( y, false );
            yield return null;
        }
    }
}
