/*
 * Sets a level's mood by fading two sprite groups and four particle systems: positive sprites and
 * peaceful particles fade out as progress rises, while ominous sprites, smoke, ash and fire fade
 * in. Awake caches the authored alphas, then picks a level from PlayerPrefs (0 in survival, a
 * random unlocked level in vs mode) and applies level thresholds. In survival mode Update raises a
 * percentage over time and reapplies the same scheme through AdvanceSurvivalLevel with percentage
 * thresholds.
 */
using UnityEngine;

public class FireLevelObjects : MonoBehaviour {
	
	//ominous
	public tk2dSprite[] OminousSprites;
	public tk2dSprite[] PositiveSprites;
	
	/// <summary>
	/// Filled in Awake with each sprite's authored alpha, so every later fade is a fraction of that
	/// value rather than of an already faded one.
	/// </summary>
	public float[] OminousSpriteOriginalAlphas;
	public float[] PositiveSpriteOriginalAlphas;
	
	//particles
	
	public ParticleSystem SmokeParticles;
	public ParticleSystem FireParticles;
	public ParticleSystem AshParticles;
	
	public ParticleSystem PeacefulParticles;
	
	private float SmokeOriginalAlpha;
	private float FireOriginalAlpha;
	private float AshOriginalAlpha;
	
	private float PeacefulOriginalAlpha;
	
	/// <summary>
	/// Multipliers for the cached alphas; they are not clamped and can exceed 1, e.g. 1.5 for the
	/// positive set at level 0.
	/// </summary>
	private float OminousAlphaPercentage;
	
	private float PositiveAlphaPercentage;
	
	//survival variables
	float SurvivalLastTimeAdvanced = 0.0f;
	
	/// <summary>
	/// Survival progress from 0 to 100, raised by 1 each SurvivalAdvancementIntervalSeconds, so
	/// reaching 100 takes about 275 seconds.
	/// </summary>
	float SurvivalPercentageNow = 0.0f;
	
	float SurvivalAdvancementIntervalSeconds = 2.75f;
	
	void Awake()
	{
		OminousSpriteOriginalAlphas = new float[OminousSprites.Length];
		PositiveSpriteOriginalAlphas = new float[PositiveSprites.Length];
		
		SmokeOriginalAlpha = SmokeParticles.startColor.a;
		FireOriginalAlpha = FireParticles.startColor.a;
		AshOriginalAlpha = AshParticles.startColor.a;
		
		PeacefulOriginalAlpha = PeacefulParticles.startColor.a;
		
		for(int i = 0; i < OminousSprites.Length; i++)
		{
			OminousSpriteOriginalAlphas[i] = OminousSprites[i].color.a;
		}
		
		for(int i = 0; i < PositiveSprites.Length; i++)
		{
			PositiveSpriteOriginalAlphas[i] = PositiveSprites[i].color.a;
		}
		
		int CurrentLevel = PlayerPrefs.GetInt("CurrentLevelIndex");
		
		// Survival starts from level 0, which shows only the positive look until
		// AdvanceSurvivalLevel changes it.
		if(PlayerPrefsX.GetBool("Survival") == true)
		{
			CurrentLevel = 0;
		}
		
		if(PlayerPrefs.GetString("GameMode") == "vs")
		{
			if(PlayerPrefs.HasKey("LastLevelUnlocked"))
			{
				// Random.Range with ints excludes the upper bound, so this picks 0 to
				// LastLevelUnlocked minus 1.
				CurrentLevel = Random.Range(0, PlayerPrefs.GetInt("LastLevelUnlocked"));
			}
			else
			{
				CurrentLevel = 0;																									   
			}
		}
		
		// Levels 0 to 19 leave the ominous sprites' active state alone and only zero their alpha
		// in the else branch.
		if(CurrentLevel > 19)
		{
			for(int i = 0; i < OminousSprites.Length; i++)
			{
				OminousSprites[i].gameObject.SetActive(true);
			}
			
			// Level 20 gives 1/40 = 0.025, level 39 gives 0.5 and level 59 reaches 1.
			OminousAlphaPercentage = (CurrentLevel - 19.0f) / 40.0f;
			
			for(int i = 0; i < OminousSprites.Length; i++)
			{
				OminousSprites[i].color = new Color(OminousSprites[i].color.r,OminousSprites[i].color.g,OminousSprites[i].color.b, 
													OminousAlphaPercentage * OminousSpriteOriginalAlphas[i]);
			}
			
			// Smoke and ash get a 0.1 alpha floor at low fractions; with a smoke alpha of 1 the
			// floor applies up to level 22.
			if(OminousAlphaPercentage * SmokeOriginalAlpha < 0.1f)
			{
				SmokeParticles.startColor = new Color(SmokeParticles.startColor.r, SmokeParticles.startColor.g, SmokeParticles.startColor.b, 0.1f);
				AshParticles.startColor = new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, 0.1f);
			}
			else
			{
				SmokeParticles.startColor = new Color(SmokeParticles.startColor.r, SmokeParticles.startColor.g, SmokeParticles.startColor.b, OminousAlphaPercentage * SmokeOriginalAlpha);
				AshParticles.startColor = new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, OminousAlphaPercentage * AshOriginalAlpha);
			}				
			
			AshParticles.startColor = new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, OminousAlphaPercentage * AshOriginalAlpha);
			
			// Fire colour only gets alpha from level 30; between levels 20 and 29 it is fully
			// transparent.
			if(CurrentLevel > 29)
			{
				FireParticles.startColor = new Color(FireParticles.startColor.r, FireParticles.startColor.g, FireParticles.startColor.b, OminousAlphaPercentage * FireOriginalAlpha);
			}
			else
			{
				FireParticles.startColor = new Color(FireParticles.startColor.r, FireParticles.startColor.g, FireParticles.startColor.b, 0.0f);
			}
		}
		else
		{
			for(int i = 0; i < OminousSprites.Length; i++)
			{
				OminousSprites[i].color = new Color(OminousSprites[i].color.r,OminousSprites[i].color.g,OminousSprites[i].color.b, 0.0f);
			}
			// Ash colour is set to black with zero alpha when the ominous look is absent.
			AshParticles.startColor = new Color(0,0,0, 0.0f);
		}
		
		if(CurrentLevel <= 29)
		{
			for(int i = 0; i < PositiveSprites.Length; i++)
			{
				PositiveSprites[i].gameObject.SetActive(true);
			}
			
			// The fraction falls by 1/30 per level from 1.0 at level 15: level 0 gives 1.5 and
			// level 29 about 0.53.
			PositiveAlphaPercentage = 1.0f - (CurrentLevel - 15.0f) / 30.0f;
			
			for(int i = 0; i < PositiveSprites.Length; i++)
			{
				PositiveSprites[i].color = new Color(PositiveSprites[i].color.r,PositiveSprites[i].color.g,PositiveSprites[i].color.b, 
													PositiveAlphaPercentage * PositiveSpriteOriginalAlphas[i]);
			}
			
			// Same 0.1 floor for the peaceful particles.
			if(PositiveAlphaPercentage * PeacefulOriginalAlpha < 0.1f)
			{
				PeacefulParticles.startColor = new Color(PeacefulParticles.startColor.r, PeacefulParticles.startColor.g, PeacefulParticles.startColor.b, 0.1f);
			}
			else
			{
				PeacefulParticles.startColor = new Color(PeacefulParticles.startColor.r, PeacefulParticles.startColor.g, PeacefulParticles.startColor.b,
														PositiveAlphaPercentage * PeacefulOriginalAlpha);
			}
				
		}
		else
		{
			for(int i = 0; i < PositiveSprites.Length; i++)
			{
				PositiveSprites[i].color = new Color(PositiveSprites[i].color.r,PositiveSprites[i].color.g,PositiveSprites[i].color.b, 0.0f);
			}
			PeacefulParticles.startColor = new Color(0,0,0, 0.0f);
		}
		
		// Emission follows its own thresholds: smoke and ash replace the peaceful particles from
		// level 30, and fire starts from level 40, while the alphas above already change from
		// level 20.
		if(CurrentLevel > 29)
		{
			SmokeParticles.enableEmission = true;
			AshParticles.enableEmission = true;
			PeacefulParticles.enableEmission = false;
		}
		else
		{
			SmokeParticles.enableEmission = false;
			AshParticles.enableEmission = false;
			PeacefulParticles.enableEmission = true;
		}
		if(CurrentLevel > 39)
		{
			FireParticles.enableEmission = true;
		}
		else
		{
			FireParticles.enableEmission = false;
		}
	}
	
	/// <summary>
	/// Runs only when GameMaster reports survival mode; each step waits at least the interval after
	/// the last one, and progress stops at 100.
	/// </summary>
	void Update()
	{		
		if(GameMaster.GM.GetSurvivalModeOn() == true)
		{
			if(Time.timeSinceLevelLoad > SurvivalAdvancementIntervalSeconds + SurvivalLastTimeAdvanced && SurvivalPercentageNow < 100)
			{
				SurvivalLastTimeAdvanced = Time.timeSinceLevelLoad;
				
				SurvivalPercentageNow+= 1.0f;
				
				AdvanceSurvivalLevel(SurvivalPercentageNow);
			}
		}
	}
	
	/// <summary>
	/// Survival counterpart of the level logic in Awake, using progress thresholds 33, 50 and 66
	/// where Awake uses levels 19, 29 and 39; it relies on the alphas Awake cached.
	/// </summary>
	public void AdvanceSurvivalLevel(float percentage)
	{
		if(percentage > 33)
		{
			for(int i = 0; i < OminousSprites.Length; i++)
			{
				OminousSprites[i].gameObject.SetActive(true);
			}
			
			// Rises from 1/67 at 34% to exactly 1 at 100%, about 0.51 at 67%.
			OminousAlphaPercentage = (percentage - 33.0f) / 67.0f;
			
			for(int i = 0; i < OminousSprites.Length; i++)
			{
				OminousSprites[i].color = new Color(OminousSprites[i].color.r,OminousSprites[i].color.g,OminousSprites[i].color.b, 
													OminousAlphaPercentage * OminousSpriteOriginalAlphas[i]);
			}
			
			if(OminousAlphaPercentage * SmokeOriginalAlpha < 0.1f)
			{
				SmokeParticles.startColor = new Color(SmokeParticles.startColor.r, SmokeParticles.startColor.g, SmokeParticles.startColor.b, 0.1f);
				AshParticles.startColor = new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, 0.1f);
			}
			else
			{
				SmokeParticles.startColor = new Color(SmokeParticles.startColor.r, SmokeParticles.startColor.g, SmokeParticles.startColor.b, OminousAlphaPercentage * SmokeOriginalAlpha);
				AshParticles.startColor = new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, OminousAlphaPercentage * AshOriginalAlpha);
			}				
			
			AshParticles.startColor = new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, OminousAlphaPercentage * AshOriginalAlpha);
			
			if(percentage > 50)
			{
				FireParticles.startColor = new Color(FireParticles.startColor.r, FireParticles.startColor.g, FireParticles.startColor.b, OminousAlphaPercentage * FireOriginalAlpha);
			}
			else
			{
				FireParticles.startColor = new Color(FireParticles.startColor.r, FireParticles.startColor.g, FireParticles.startColor.b, 0.0f);
			}
		}
		else
		{
			for(int i = 0; i < OminousSprites.Length; i++)
			{
				OminousSprites[i].color = new Color(OminousSprites[i].color.r,OminousSprites[i].color.g,OminousSprites[i].color.b, 0.0f);
			}
			AshParticles.startColor = new Color(0,0,0, 0.0f);
		}
		
		if(percentage <= 50)
		{
			for(int i = 0; i < PositiveSprites.Length; i++)
			{
				PositiveSprites[i].gameObject.SetActive(true);
			}
			
			// Gives 1.5 at 0%, 1.0 at 25% and 0.5 at 50%, the last value before the else branch
			// zeroes it.
			PositiveAlphaPercentage = 1.0f - (percentage - 25.0f) / 50.0f;
			
			for(int i = 0; i < PositiveSprites.Length; i++)
			{
				PositiveSprites[i].color = new Color(PositiveSprites[i].color.r,PositiveSprites[i].color.g,PositiveSprites[i].color.b, 
													PositiveAlphaPercentage * PositiveSpriteOriginalAlphas[i]);
			}
			
			if(PositiveAlphaPercentage * PeacefulOriginalAlpha < 0.1f)
			{
				PeacefulParticles.startColor = new Color(PeacefulParticles.startColor.r, PeacefulParticles.startColor.g, PeacefulParticles.startColor.b, 0.1f);
			}
			else
			{
				PeacefulParticles.startColor = new Color(PeacefulParticles.startColor.r, PeacefulParticles.startColor.g, PeacefulParticles.startColor.b,
														PositiveAlphaPercentage * PeacefulOriginalAlpha);
			}
				
		}
		else
		{
			for(int i = 0; i < PositiveSprites.Length; i++)
			{
				PositiveSprites[i].color = new Color(PositiveSprites[i].color.r,PositiveSprites[i].color.g,PositiveSprites[i].color.b, 0.0f);
			}
			PeacefulParticles.startColor = new Color(0,0,0, 0.0f);
		}
		
		// Smoke, ash and peaceful emission switch at 50%, fire emission at 66%.
		if(percentage > 50)
		{
			SmokeParticles.enableEmission = true;
			AshParticles.enableEmission = true;
			PeacefulParticles.enableEmission = false;
		}
		else
		{
			SmokeParticles.enableEmission = false;
			AshParticles.enableEmission = false;
			PeacefulParticles.enableEmission = true;
		}
		if(percentage > 66)
		{
			FireParticles.enableEmission = true;
		}
		else
		{
			FireParticles.enableEmission = false;
		}
	}
}
