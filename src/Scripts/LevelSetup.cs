/*
 * Loads a mission's enemy waves and launches them one at a time whenever no enemies are active. In
 * campaign mode, Start gathers the WaveOfEnemies children of the current mission's wave folder,
 * totals their enemy count and combined HP, and sorts them by name. Survival mode does the same
 * without linking the level-specific counters. Versus and ball modes skip wave setup entirely.
 * Update runs WaveTimer only after the game has started and while no enemies are active. Each
 * launched wave clears NoEnemiesActive until SetNoEnemiesActive sets it again.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class LevelSetup : MonoBehaviour {

	/// <summary>
	/// NoEnemiesActive gates spawning, and starting it as true lets the first wave launch as soon
	/// as the game starts.
	/// </summary>
	private bool NoEnemiesActive = true, FinalWaveDefeated = false;
	private float TimeBetweenWaves = 0.1f, TimeSinceLastWave;
	private ActivateTheRightLevel ActivateTheRightLevelScript;
	public int[] SkullsAmountsInMissions;
	private GameObject WavesFolder;
	public EnemiesLauncher EnemyLauncher;
	private int NextWaveIndex;
	private bool FinalWaveActivated = false;
	private WaveOfEnemies[] WavesArray;
	private List<WaveOfEnemies> WavesList;
	private int AmountOfEnemiesInMission;
	private float CombinedHPOfEnemiesInLevel;

	// Use this for initialization
	void Start () {
		if(GameMaster.GM.GetGameMode() != "vs" && !GameMaster.GM.GetBallGameModeOn()){
			if(GameMaster.GM.GetSurvivalModeOn()){
				SetSurvivalLevel();
			} else {
				SetStartVars();
			}
		}
		
	}
	
	public int GetAmountOfSkullsInMission(int mission){
		// Mission numbers are 1-based, so mission 1 reads the first entry.
		return SkullsAmountsInMissions[mission-1];
	}

	// Update is called once per frame
	void Update () {
		// spawn new wave
		if(GameMaster.GM && GameMaster.GM.GetGameMode() != "vs" && !GameMaster.GM.GetBallGameModeOn() && NoEnemiesActive && !FinalWaveDefeated && GameMaster.GM.GetGameStarted()){
			// Once the final wave has been launched, the next frame with no enemies active marks
			// it defeated, and spawning stops for good.
			if(!FinalWaveActivated){
				WaveTimer();
			} else {
				FinalWaveDefeated = true;
			}
			
		}
	}

	public void SetNoEnemiesActive(bool noEnemiesActive){
		NoEnemiesActive = noEnemiesActive;
	}

	private void SetSurvivalLevel(){
		EnemyLauncher.SetLevelSetupScript (this);
		// get wave types
		WavesFolder = transform.FindChild("WavesInLevel"+ GameMaster.GM.GetCurrentMission()).gameObject;
		WavesArray = new WaveOfEnemies[WavesFolder.transform.childCount];

		int cnt = 0;
		foreach(WaveOfEnemies w in WavesFolder.GetComponentsInChildren<WaveOfEnemies>()){
			WavesArray[cnt] = w;
			// calculate amount of enemies
			AmountOfEnemiesInMission += WavesArray[cnt].GetAmountOfEnemiesInWave();

			// calculate the amount of HP of the enemies
			EnemyType[] h = WavesArray[cnt].GetEnemyTypesInWave();
			for(int i = 0; i < h.Length; i ++){
				// Enemy HP scales with the square of Size and is raised for generals (x2.2) or
				// officers (x1.4). With skeleton HP 10 and Size 2, a general adds 88 and an
				// officer adds 56.
				float HP = Properties.PR.GetSkeletonHP() * h[i].Size * h[i].Size;
				if(h[i].IsGeneral){
					HP *= 2.2f;
				} else if(h[i].IsOfficer){ 
					HP *= 1.4f;
				}
				CombinedHPOfEnemiesInLevel += HP;

			}
			cnt ++;
		}

		List<WaveOfEnemies> initialList = WavesArray.ToList();
		// sort array based on names
		WavesList = initialList.OrderBy(go=>go.name).ToList();	
		WavesArray = WavesList.ToArray();
	}

	private void SetStartVars(){
		EnemyLauncher.SetLevelSetupScript (this);
		// get wave types
		WavesFolder = transform.FindChild("WavesInLevel"+ GameMaster.GM.GetCurrentMission()).gameObject;
		WavesArray = new WaveOfEnemies[WavesFolder.transform.childCount];

		int cnt = 0;
		foreach(WaveOfEnemies w in WavesFolder.GetComponentsInChildren<WaveOfEnemies>()){
			WavesArray[cnt] = w;
			// calculate amount of enemies
			AmountOfEnemiesInMission += WavesArray[cnt].GetAmountOfEnemiesInWave();

			// calculate the amount of HP of the enemies
			EnemyType[] h = WavesArray[cnt].GetEnemyTypesInWave();
			for(int i = 0; i < h.Length; i ++){
				float HP = Properties.PR.GetSkeletonHP() * h[i].Size * h[i].Size;
				if(h[i].IsGeneral){
					HP *= 2.2f;
				} else if(h[i].IsOfficer){ 
					HP *= 1.4f;
				}
				CombinedHPOfEnemiesInLevel += HP;

			}
			cnt ++;
		}

		List<WaveOfEnemies> initialList = WavesArray.ToList();
		// sort array based on names
		WavesList = initialList.OrderBy(go=>go.name).ToList();	
		WavesArray = WavesList.ToArray();

		// Unlike survival mode, this links the LevelSpecificObjects object's death-match and skull
		// counters to this script.
		ActivateTheRightLevelScript = GameObject.Find ("LevelSpecificObjects").GetComponent<ActivateTheRightLevel> ();
		ActivateTheRightLevelScript.SetDeathMatchCounter (this);
		ActivateTheRightLevelScript.SetSkullsAmountCounter (this);
	}

	private void WaveTimer(){
		// The delay builds up only while Update calls this, which is only while no enemies are
		// active.
		if(TimeSinceLastWave < TimeBetweenWaves){
			TimeSinceLastWave += Time.deltaTime;
		} else {
			StartWave();
			TimeSinceLastWave = 0;
			NoEnemiesActive = false;
			NextWaveIndex ++;

			// After the last wave, mission types 1 and 2 end the waves. Type 5 repeats the last
			// three (with six waves, index 6 becomes 3), and any other type restarts from the
			// first wave.
			if(NextWaveIndex >= WavesArray.Length){
				if(GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2){
					FinalWaveActivated = true;
				} else if(GameMaster.GM.GetMissionType() == 5){
					NextWaveIndex -= 3;
				} else {
					NextWaveIndex = 0;
				}

			}
		}
	}

	private void StartWave(){
		EnemyType[] ets = WavesArray[NextWaveIndex].Wave;
		for(int i = 0; i < ets.Length; i ++){
			// Each enemy type in the wave is passed to the launcher with Vector3.zero and true,
			// all in the same frame.
			EnemyLauncher.LaunchSpecifiedEnemy(Vector3.zero, ets[i], true);
		}
	}

	public int GetAmountOfEnemiesInMission(){
		return AmountOfEnemiesInMission;
	}
}
