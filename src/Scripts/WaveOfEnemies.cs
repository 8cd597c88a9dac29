using UnityEngine;

public class WaveOfEnemies : MonoBehaviour {
	// one wave of a mission: the enemies launched together, each by its EnemyType
	public EnemyType[] Wave;

	public int GetAmountOfEnemiesInWave(){
		return Wave.Length;
	}

	public EnemyType[] GetEnemyTypesInWave(){
		return Wave;
	}
}
