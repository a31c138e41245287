using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemy cars, under the spawner so that they hide with the active game layer. One comes in
/// every 8 rows, which leaves room to change lanes between two cars.
/// </summary>
public class EnemySpawnerManager : MonoBehaviour {

    const int SpawnRows = 8;
    const int CarHeight = 4;

    private List<CarController> enemyList = new List<CarController>();
    private int rowsSinceSpawn;

    public void InitEnemyList() {
        ClearEnemyList();
        SpawnEnemy();
    }

    public void MoveDownEnemyList() {
        foreach( var enemy in enemyList ) {
            var position = enemy.transform.position;
            enemy.transform.position = new Vector3( position.x, position.y - 1, position.z );
        }

        // remove the cars wholly below the board
        foreach( var enemy in enemyList.FindAll( e => e.transform.position.y <= -CarHeight ) ) {
            enemyList.Remove( enemy );
            Destroy( enemy.gameObject );
        }

        rowsSinceSpawn++;
        if( rowsSinceSpawn >= SpawnRows ) {
            SpawnEnemy();
        }
    }

    public List<CarController> GetEnemyList() {
        return enemyList;
    }

    public void ClearEnemyList() {
        foreach( var enemy in enemyList ) {
            Destroy( enemy.gameObject );
        }
        enemyList.Clear();
    }

    // a new car at the top of the playfield, in a random lane
    void SpawnEnemy() {
        var board = GameManager.Instance.GetGameBoard();
        var oEnemy = new GameObject( "Enemy" );
        oEnemy.transform.parent = transform;
        oEnemy.transform.position = new Vector3( 0, board.height - board.header, 0 );

        var enemy = oEnemy.AddComponent<CarController>();
        enemy.SetLane( Random.Range( 0, 2 ) == 1 );
        enemyList.Add( enemy );
        rowsSinceSpawn = 0;
    }
}
